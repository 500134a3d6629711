/*
 * Holds a goal's four traits as SyncVars and turns each into what a player sees or hears: a mesh
 * and scale, a label letter, a material or an audio clip. The setters give each trait its own
 * dirty bit in SetSyncVar, so values set on the server reach clients. The change methods only read
 * the current field; PlayerScript calls one of them per player type, so each player's view shows
 * only the trait for their own type.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class GoalScript : NetworkBehaviour {
    /// <summary>
    /// The goal's own space, where a key is brought to it; the scene sets it. Dirty bit 1.
    /// </summary>
    [SyncVar]
    public GameObject space;
    public GameObject Networkspace { get { return space; } }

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

    /// <summary>
    /// Label strings for letters A to D; the inspector can override these defaults.
    /// </summary>
    public string a = "A";
    public string b = "B";
    public string c = "C";
    public string d = "D";

    public MeshFilter meshFilter;
    public Mesh triangle;
    public Mesh pentagon;
    public Mesh cylinder;
    public Mesh cube;

    public MeshRenderer meshRenderer;
    public Material blue;
    public Material green;
    public Material red;
    public Material yellow;

    public AudioSource audioSource;
    public AudioClip sound1;
    public AudioClip sound2;
    public AudioClip sound3;
    public AudioClip sound4;

    public Text text;

    /// <summary>
    /// Each shape swaps the mesh and sets a matching scale, e.g. a pentagon gets 35 by 20 by 35; a
    /// value that matches none of the four cases leaves mesh and scale as they are.
    /// </summary>
    public void changeShape() {
        if (shape == UtilityScript.shapeEnum.Triange) {
            meshFilter.mesh = triangle;
            transform.localScale = new Vector3 (60, 20, 60); 
        } else if (shape == UtilityScript.shapeEnum.Pentagon) {
            meshFilter.mesh = pentagon;
            transform.localScale = new Vector3 (35, 20, 35); 
        } else if (shape == UtilityScript.shapeEnum.Cylinder) {
            meshFilter.mesh = cylinder;
            transform.localScale = new Vector3 (30, 20, 30); 
        } else if (shape == UtilityScript.shapeEnum.Square) {
            meshFilter.mesh = cube;
            transform.localScale = new Vector3(60, 20, 60);
        }
    }

    /// <summary>
    /// Writes the label string for the letter; a letter outside A to D keeps the previous text.
    /// </summary>
    public void changeLetter() {
        if (letter == UtilityScript.letterEnum.A){
            text.text = a;
        } else if (letter == UtilityScript.letterEnum.B) {
            text.text = b;
        } else if (letter == UtilityScript.letterEnum.C) {
            text.text = c;
        } else if (letter == UtilityScript.letterEnum.D) {
            text.text = d;
        }
    }

    /// <summary>
    /// A color matching none of the four cases keeps the current material.
    /// </summary>
    public void changeColor() {
        if (color == UtilityScript.colorEnum.Blue){
            meshRenderer.material = blue;
        } else if (color == UtilityScript.colorEnum.Green) {
            meshRenderer.material = green;
        } else if (color == UtilityScript.colorEnum.Red) {
            meshRenderer.material = red;
        } else if (color == UtilityScript.colorEnum.Yellow) {
            meshRenderer.material = yellow;
        }
    }

    /// <summary>
    /// Only assigns the clip and does not play it.
    /// </summary>
    public void changeSound() {
        if (sound == UtilityScript.soundEnum.sound1) {
            audioSource.clip = sound1;
        } else if (sound == UtilityScript.soundEnum.sound2) {
            audioSource.clip = sound2;
        } else if (sound == UtilityScript.soundEnum.sound3) {
            audioSource.clip = sound3;
        } else if (sound == UtilityScript.soundEnum.sound4) {
            audioSource.clip = sound4;
        }
    }


}
