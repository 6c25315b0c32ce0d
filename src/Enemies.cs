/*
 * Enemy kinds; Missions parses key suffixes such as "Bat" into them.
 */
using UnityEngine;

[System.Serializable]
public enum Enemies{
	Bat,
	BrownBear,
	CarnivorousPlant,
	CaveWorm,
	IceWorm,
	LavaWorm,
	PolarBear,
	Sabretooth
}
