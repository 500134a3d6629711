using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class SpaceScript : NetworkBehaviour {
    /// <summary>
    /// The key standing on this space, or null when it is empty.
    /// </summary>
    [SyncVar]
    public GameObject key;
    public GameObject Networkkey
    {
        get
        {
            return key;
        }
        [param: In]
        set { SetSyncVar(value, ref key, 1u); }
    }

    public void nullKey() {
        Networkkey = null;
    }
}
