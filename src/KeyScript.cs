/*
 * Holds a key's traits, its current and target space and a moving flag as SyncVars, shows each
 * trait through a shape child, a label, a material or a clip, and animates moves between spaces. A
 * move starts when NetworknextSpace and NetworkisMoving are set; Update then slides the key for
 * about one second and, on arrival, makes the target its space and registers itself as that
 * space's key. The change methods read only local field values and are called per player type by
 * PlayerScript.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class KeyScript : NetworkBehaviour {

    [SyncVar]
    public UtilityScript.shapeEnum shape;
    public UtilityScript.shapeEnum Networkshape
    {
        get
        {
            return shape;
        }
        [param: In]
        set { SetSyncVar(value, ref shape, 2u); }
    }
    [SyncVar]
    public UtilityScript.letterEnum letter;
    public UtilityScript.letterEnum Networkletter
    {
        get
        {
            return letter;
        }
        [param: In]
        set { SetSyncVar(value, ref letter, 4u); }

    }
    [SyncVar]
    public UtilityScript.colorEnum color;

    public UtilityScript.colorEnum Networkcolor
    {
        get
        {
            return color;
        }
        [param: In]
        set { SetSyncVar(value, ref color, 8u); }
    }
    [SyncVar]
    public UtilityScript.soundEnum sound;

    public UtilityScript.soundEnum Networksound
    {
        get
        {
            return sound;
        }
        [param: In]
        set { SetSyncVar(value, ref sound, 16u); }
    }

    [SyncVar]
    public bool isMoving = false;

    public bool NetworkisMoving
    {
        get
        {
            return isMoving;
        }
        [param: In]
        set { SetSyncVar(value, ref isMoving, 32u); }
    }
   
    [SyncVar]
    public GameObject space;
    public GameObject Networkspace
    {
        get
        {
            return space;
        }
        [param: In]
        set { SetSyncVar(value, ref space, 1u); }
    }
    [SyncVar]
    public GameObject nextSpace;
    public GameObject NetworknextSpace
    {
        get
        {
            return nextSpace;
        }
        [param: In]
        set { SetSyncVar(value, ref nextSpace, 64u); }
    }

    public GameObject triangle;
    public GameObject pentagon;
    public GameObject cylinder;
    public GameObject square;
    /// <summary>
    /// The shape child now shown; changeShape hides it when switching.
    /// </summary>
    public GameObject currentShape;

    public string a;
    public string b;
    public string c;
    public string d;

    public Text letterBox;

    public Material blue;
    public Material green;
    public Material red;
    public Material yellow;
    public MeshRenderer objRenderer;

    public AudioClip sound1;
    public AudioClip sound2;
    public AudioClip sound3;
    public AudioClip sound4;
    public AudioSource audioPlayer;

    /// <summary>
    /// Move progress, used as the Lerp fraction and counted in seconds since the move began.
    /// </summary>
    private float i = 0.00f;


    void Awake () {
        // Square is taken as the shape shown at start, so the first changeShape has a child to
        // hide.
        currentShape = square;
    }

	// Update is called once per frame
	void Update () {
        if (isMoving)
        {
            // Both space and nextSpace must be set while moving; Lerp clamps the fraction at 1, so
            // the key rests on the target until the frame where i passes 1.
            i += Time.deltaTime;
            transform.position = Vector3.Lerp(space.transform.position,nextSpace.transform.position, i);
            if(i > 1)
            {
                // Assigning space first makes the next line register this key on the destination,
                // not on the old space.
                Networkspace = nextSpace;
                space.GetComponent<SpaceScript>().Networkkey = this.gameObject;
                i = 0;
                // Resetting i readies the next move.
                NetworkisMoving = false;
            }
        }
	}
    #region changingStats
    public void changeShape() {
        // Showing the new child again after hiding currentShape matters when both are the same
        // object, as when the shape is unchanged; otherwise the shape would vanish.
        if (shape == UtilityScript.shapeEnum.Triange) {
            triangle.SetActive(true);
            currentShape.SetActive(false);
            triangle.SetActive(true);
            currentShape = triangle;
        } else if (shape == UtilityScript.shapeEnum.Pentagon) {
			pentagon.SetActive (true);
			currentShape.SetActive (false);
            pentagon.SetActive(true);
            currentShape = pentagon;
		} else if (shape == UtilityScript.shapeEnum.Cylinder) {
			cylinder.SetActive (true);
			currentShape.SetActive (false);
            cylinder.SetActive(true);
            currentShape = cylinder;
        } else if (shape == UtilityScript.shapeEnum.Square) {
			square.SetActive (true);
			currentShape.SetActive (false);
            square.SetActive(true);
            currentShape = square;
        }     
    }

    /// <summary>
    /// Letters outside A to D leave the label unchanged.
    /// </summary>
    public void changeLetter() {
        if(letter == UtilityScript.letterEnum.A) {
            letterBox.text = a;
        } else if (letter == UtilityScript.letterEnum.B) {
            letterBox.text = b;
        } else if (letter == UtilityScript.letterEnum.C) {
            letterBox.text = c;
        } else if (letter == UtilityScript.letterEnum.D) {
            letterBox.text = d;
        }
    }

    public void changeColor() {
        if (color == UtilityScript.colorEnum.Blue) {
            objRenderer.material = blue;
        } else if (color == UtilityScript.colorEnum.Green) {
            objRenderer.material = green;
        } else if (color == UtilityScript.colorEnum.Red) {
            objRenderer.material = red;
        } else if (color == UtilityScript.colorEnum.Yellow) {
            objRenderer.material = yellow;
        }
    }

    /// <summary>
    /// Only sets the clip; PlayerScript plays it for Sound players.
    /// </summary>
    public void changeSound() {
        if (sound == UtilityScript.soundEnum.sound1) {
            audioPlayer.clip = sound1;
        } else if (sound == UtilityScript.soundEnum.sound2) {
            audioPlayer.clip = sound2;
        } else if (sound == UtilityScript.soundEnum.sound3) {
            audioPlayer.clip = sound3;
        } else if (sound == UtilityScript.soundEnum.sound4) {
            audioPlayer.clip = sound4;
        }
    }
    #endregion
}
