/*
 * Lists the five weapon kinds, from cudgel to torch.
 */
using UnityEngine;

[System.Serializable]
public enum Weapons{
	
	Cudgel,
	Tomahawk,
	Spear,
	Bow,
	Torch
	
}
