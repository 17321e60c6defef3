/*
 * Serializable save state, written and read as JSON: player and Dustin positions, scene number,
 * difficulty and boss flags.
 */
using UnityEngine;

[System.Serializable]
public class BalthazarData {

	public int difficulty;
	public float bposx;
	public float bposy;
	public float bposz;
	public int sceneNum;
	public float dx;
	public float dy;
	public float dz;
	public bool bossDefeated = false;
	public bool bossInitialized = false;
}
