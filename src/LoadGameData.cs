/*
 * Holds one BalthazarData record and saves or loads it as JSON in the file "balthazar.s", relative
 * to the working directory.
 */
using UnityEngine;
using System.IO;

public class LoadGameData : MonoBehaviour {
	public BalthazarData b;

	public void Awake () {
		b = new BalthazarData ();
	}

	public void load () {
		string s = File.ReadAllText ("balthazar.s");
		b = JsonUtility.FromJson<BalthazarData> (s);
	}

	public void save () {
		string s = JsonUtility.ToJson (b);
		File.WriteAllText ("balthazar.s", s);
	}
}
