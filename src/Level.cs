/*
 * Enumerations for a level's depth tier and its current state.
 */
using UnityEngine;

[System.Serializable]
public enum LevelDepth{
	L1,
	L2,
	L3
}

[System.Serializable]
public enum LevelState{
	Normal,
	NoProps,
	NoHoles,
	ShowTransition
}
