/*
 * Placement kinds a random object can have: ground, air, diamond air.
 */
using UnityEngine;

[System.Serializable]
public enum RandomObjectType{

	Ground,
	Air,
	DiamondAir
}
