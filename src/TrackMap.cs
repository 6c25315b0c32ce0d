/*
 * Holds prefab references for track tiles, obstacles and the cave, ice and lava pieces, set in the
 * Inspector. The class has no behaviour of its own.
 */
using UnityEngine;

public class TrackMap : MonoBehaviour {
	public GameObject beginningTile;
	public GameObject finishTile;
	public GameObject jumpBlock;
	public GameObject trexTile;
	public GameObject knarly;
	public GameObject invadersTile;
	public GameObject stalactiteTile;
	public GameObject icicleTile;
	public GameObject maceTile;
	public GameObject bridgeTile;
	public GameObject lavaBomb;
	public GameObject cave, ice, lava;
	
}
