/*
 * Fills the board on the server: each goal gets random traits and a key with the same traits on a
 * randomly chosen key space, then every key space still free gets a key with random traits. Keys
 * and spaces are linked both ways, keySpaces is used up and ends empty, and keys collects every
 * created key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class BoardScript : NetworkBehaviour {

	float timer;

	public List<GameObject> goals = new List<GameObject> ();
	public List<GameObject> keySpaces = new List<GameObject> ();
	public List<GameObject> keys = new List<GameObject> ();
	public GameObject tempKey;
	public GameObject keyPrefab;

	/// <summary>
	/// Runs on the server only, so the goal and key traits are rolled once and reach clients with
	/// the spawned keys as SyncVar values.
	/// </summary>
	public void RpcGenerateKeys() {
		foreach (GameObject goal in goals) {
			GoalScript goalScript = goal.GetComponent<GoalScript> ();
			// Random.Range with int arguments excludes the upper bound, so each trait gets an
			// underlying value from 0 to 3.
			goalScript.Networkshape = (UtilityScript.shapeEnum)Random.Range (0, 4);
			goalScript.Networkletter = (UtilityScript.letterEnum)Random.Range (0, 4);
			goalScript.Networkcolor = (UtilityScript.colorEnum)Random.Range (0, 4);
			goalScript.Networksound = (UtilityScript.soundEnum)Random.Range (0, 4);

			// keySpaces must hold at least as many entries as goals; removing the chosen space
			// keeps two goals' keys off one space.
			int index = Random.Range (0, keySpaces.Count);
			tempKey = makeKey (goalScript.shape, goalScript.letter, goalScript.color, goalScript.sound, keySpaces [index]); 
            tempKey.GetComponent<KeyScript>().Networkspace = keySpaces[index];
            keySpaces [index].GetComponent<SpaceScript>().Networkkey = tempKey;
			keySpaces.Remove (keySpaces [index]);
			keys.Add (tempKey);
		} 

		// Always takes index 0, since each pass removes that entry.
		while(keySpaces.Count > 0) {
			GameObject keySpace = keySpaces [0];
			SpaceScript keySpaceScript = keySpace.GetComponent <SpaceScript> ();

			tempKey = makeKey (
				(UtilityScript.shapeEnum)Random.Range (0, 4), 
				(UtilityScript.letterEnum)Random.Range (0, 4), 
				(UtilityScript.colorEnum)Random.Range (0, 4), 
				(UtilityScript.soundEnum)Random.Range (0, 4), 
				keySpace);

            tempKey.GetComponent<KeyScript>().Networkspace = keySpace;
            keySpaceScript.Networkkey = tempKey;
			keySpaces.Remove (keySpace);
			keys.Add (tempKey);
		}
	}

	void Update () {
		
	}


    public GameObject makeKey(UtilityScript.shapeEnum nShape, UtilityScript.letterEnum nLetter,
        UtilityScript.colorEnum nColor, UtilityScript.soundEnum nSound, GameObject space) {

        // NetworkServer.Spawn means makeKey is meant for the server side.
        GameObject CreatedKey = Instantiate(keyPrefab, space.transform.position, space.transform.rotation);
        KeyScript CreatedKeyScript = CreatedKey.GetComponent<KeyScript>();
        NetworkServer.Spawn(CreatedKey);

        CreatedKeyScript.Networkshape = nShape;
        CreatedKeyScript.Networkletter = nLetter;
        CreatedKeyScript.Networkcolor = nColor;
        CreatedKeyScript.Networksound = nSound;

        return CreatedKey;

    }
}
