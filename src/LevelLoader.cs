/*
 * Only on the server, Start generates the board's goals and keys once per scene load.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class LevelLoader : NetworkBehaviour {
	public GameObject board;

	void Start () {
        if(isServer){
            board.GetComponent<BoardScript> ().RpcGenerateKeys ();    
        }
	}
}
