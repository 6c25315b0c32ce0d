/*
 * Player states; GameStats.state holds the current one.
 */
using UnityEngine;

[System.Serializable]
public enum PlayerState{
	Run,
	RunFast,
	RunFaster,
	Jump,
	DoubleJump,
	FallDown,
	Fire,
	Turbo,
	InWell,
	InGeyser,
	Die,
	Dying,
	Fly,
	Fly2,
	Fly3,
	Hole,
	Start
}
