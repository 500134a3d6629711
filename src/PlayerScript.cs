/*
 * Lets the local player drag keys between spaces with mouse raycasts and sends each move as a
 * command, and applies the player's SyncVar type to the keys and goal. A press picks a key on
 * layer 8 and a release picks a space on layer 9. The key is then moved there, swapping with any
 * key already on that space, through KeyScript's moving flag and SpaceScript's key link.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class PlayerScript : NetworkBehaviour {
    [SyncVar]
    public UtilityScript.playerType type;
    public UtilityScript.playerType Networktype
    {
        get
        {
            return type;
        }
        [param: In]
        set { SetSyncVar(value, ref type, 1u); }
    }

    public GameObject key;
    public GameObject space;
    public GameObject key2;
    public GameObject[] keys;

    Camera myCamera;
    /// <summary>
    /// Layer masks for layers 8 (keys) and 9 (spaces); the rays reach 15 units.
    /// </summary>
    int keyMask = 1 << 8; int spaceMask = 1 << 9;
    void Start() {
        // The camera must sit on the same object as this script.
        myCamera = GetComponent<Camera>();
    }


    void Update() {
        if (isLocalPlayer) {
            if (Input.GetButtonDown("Press")) {
                Ray getTarget = myCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if(Physics.Raycast(getTarget, out hit, 15f, keyMask)) {
                    if (hit.collider.gameObject.GetComponent<KeyScript>()) {
                        key = hit.collider.gameObject;
                    }
                }
            }

            if (Input.GetButtonUp("Press")) {
                Ray getTarget = myCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(getTarget, out hit, 15f, spaceMask)) {
                    if (hit.collider.gameObject.GetComponent<SpaceScript>()) {
                        space = hit.collider.gameObject;
                        if (key) {
                            if (space.GetComponent<SpaceScript>().key) {
                                // Swap: the target space's key goes to the dragged key's old
                                // space; e.g. K1 on S1 dropped on S2 holding K2 sends K2 to S1 and
                                // K1 to S2.
                                CallCmdMoveKey(space.GetComponent<SpaceScript>().key, key.GetComponent<KeyScript>().space);
                            } else {
                                // With no key on the target, the old space's link is cleared
                                // before the dragged key leaves.
                                CallCmdNullKey(key.GetComponent<KeyScript>().space);
                            }
                            CallCmdMoveKey(key, space);
                        }
                    }
                } if (type == UtilityScript.playerType.Sound) {
                    if (Physics.Raycast(getTarget, out hit, 15f, keyMask)) {
                        key2 = hit.collider.gameObject;
                        if (key == key2) {
                            key.GetComponent<KeyScript>().audioPlayer.Play();
                        }
                    }
                }
                // Clearing both stops a later release from acting on a stale key.
                key = null; space = null;
            }
        }
    }

    // The game runs as the host, so each command and RPC runs here directly, as UNet does on a host.
    public void CallCmdMoveKey(GameObject key, GameObject target) {
        CmdMoveKey(key, target);
    }

    public void CallCmdNullKey(GameObject space) {
        CmdNullKey(space);
    }

    public void CallRpcApplyAbility() {
        RpcApplyAbility();
    }

    [Command]
    public void CmdMoveKey(GameObject key, GameObject target) {
        // Only starts the move; KeyScript.Update moves the key and updates the space links on
        // arrival.
        key.GetComponent<KeyScript>().NetworknextSpace = target;      
        key.GetComponent<KeyScript>().NetworkisMoving = true;
	}

    [Command]
    public void CmdNullKey (GameObject space) {
        space.GetComponent<SpaceScript>().nullKey();
	}

	[ClientRpc]
    public void RpcApplyAbility() {
        if (isLocalPlayer) {
			// Only the local player's copy acts, so each client applies just its own type.
			keys = GameObject.FindGameObjectsWithTag("Keys");
			foreach (GameObject key in keys) {
				if (type == UtilityScript.playerType.Shape) {
                    key.GetComponent<KeyScript>().changeShape();
                } else if (type == UtilityScript.playerType.Letter) {
                    key.GetComponent<KeyScript>().changeLetter();
                } else if (type == UtilityScript.playerType.Color) {
                    key.GetComponent<KeyScript>().changeColor();
                } else if (type == UtilityScript.playerType.Sound) {
                    key.GetComponent<KeyScript>().changeSound();
                }
            }
            // Only the first child of the object named Goal is changed.
            GameObject goal = GameObject.Find("Goal").transform.GetChild(0).gameObject;
            if (type == UtilityScript.playerType.Shape) {
                goal.GetComponent<GoalScript>().changeShape();
            } else if (type == UtilityScript.playerType.Letter) {
                goal.GetComponent<GoalScript>().changeLetter();
            } else if (type == UtilityScript.playerType.Color) {
                goal.GetComponent<GoalScript>().changeColor();
            } else if (type == UtilityScript.playerType.Sound) {
                goal.GetComponent<GoalScript>().changeSound();
            }
		}
	}
}
