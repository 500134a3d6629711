/*
 * Builds in code a play scene of four key spaces in a row, a goal space, a goal piece, a key
 * prefab kept out of the scene, a level loader, a lobby and a chosen number of players, each
 * handed to the lobby as it is made. The host then steps the scene in fixed frames through Engine,
 * drags the mouse through Input, and prints each space's key both as trait values and as the
 * host's player sees it. Main builds, runs three seconds and prints, then replays each "drag x1 y1
 * x2 y2" line from standard input, printing after each one and reporting any key sound playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The engine's part: scenes are not written, so this builds in code the objects the play scene
/// holds, with blank placeholder art, joins the players and drives frames and the mouse.
/// </summary>
public class PlayScene {
    /// <summary>
    /// Every frame the host drives is this long, so run(3f) is 150 frames and a drag takes two.
    /// </summary>
    public const float frameTime = 0.02f;

    public BoardScript board;
    public LevelLoader loader;
    public LobbyScript lobby;
    public GoalScript goal;
    public GameObject goalSpace;
    public List<GameObject> spaces = new List<GameObject>();
    public List<PlayerScript> players = new List<PlayerScript>();

    public static PlayScene build(int playerCount) {
        Engine.newScene();
        PlayScene scene = new PlayScene();
        scene.board = new GameObject("Board").AddComponent<BoardScript>();
        // i * 2 - 3 places the spaces at x = -3, -1, 1 and 3, two units apart, so their 1.5-wide
        // colliders leave a gap between neighbours.
        for (int i = 0; i < 4; i++) {
            scene.spaces.Add(makeSpace("Space" + i, new Vector3(i * 2 - 3, 0, 0)));
        }
        scene.board.keySpaces.AddRange(scene.spaces);
        scene.goalSpace = makeSpace("GoalSpace", new Vector3(0, 0, 3));

        // The goal and the key prefab share these objects, and their order follows the trait
        // enums, so the names that view prints stand for trait values.
        Mesh[] meshes = { new Mesh { name = "triangle" }, new Mesh { name = "pentagon" }, new Mesh { name = "cylinder" }, new Mesh { name = "cube" } };
        Material[] materials = { new Material { name = "blue" }, new Material { name = "green" }, new Material { name = "red" }, new Material { name = "yellow" } };
        AudioClip[] clips = { new AudioClip { name = "sound1" }, new AudioClip { name = "sound2" }, new AudioClip { name = "sound3" }, new AudioClip { name = "sound4" } };

        GameObject piece = new GameObject("GoalPiece");
        piece.transform.parent = new GameObject("Goal").transform;
        piece.transform.position = scene.goalSpace.transform.position;
        // AddComponent runs Awake at once, before any of the fields below are set, so GoalScript
        // can count on them only from Start, on the first frame.
        scene.goal = piece.AddComponent<GoalScript>();
        scene.goal.space = scene.goalSpace;
        scene.goal.meshFilter = piece.AddComponent<MeshFilter>();
        scene.goal.meshFilter.mesh = new Mesh { name = "blank" };
        scene.goal.triangle = meshes[0]; scene.goal.pentagon = meshes[1]; scene.goal.cylinder = meshes[2]; scene.goal.cube = meshes[3];
        scene.goal.meshRenderer = piece.AddComponent<MeshRenderer>();
        scene.goal.meshRenderer.material = new Material { name = "blank" };
        scene.goal.blue = materials[0]; scene.goal.green = materials[1]; scene.goal.red = materials[2]; scene.goal.yellow = materials[3];
        scene.goal.audioSource = piece.AddComponent<AudioSource>();
        scene.goal.sound1 = clips[0]; scene.goal.sound2 = clips[1]; scene.goal.sound3 = clips[2]; scene.goal.sound4 = clips[3];
        scene.goal.text = piece.AddComponent<Text>();
        scene.board.goals.Add(piece);

        // Keys on layer 8 and spaces on layer 9, from makeSpace, can be told apart by a raycast
        // layer mask.
        GameObject prefab = new GameObject("Key") { tag = "Keys", layer = 8 };
        prefab.AddComponent<Collider>();
        KeyScript key = prefab.AddComponent<KeyScript>();
        // The children are made in shape order, which is the child index order that view reads;
        // only square starts shown.
        key.triangle = makeChild(prefab, "triangle", false);
        key.pentagon = makeChild(prefab, "pentagon", false);
        key.cylinder = makeChild(prefab, "cylinder", false);
        key.square = makeChild(prefab, "square", true);
        key.a = "A"; key.b = "B"; key.c = "C"; key.d = "D";
        key.letterBox = prefab.AddComponent<Text>();
        key.objRenderer = prefab.AddComponent<MeshRenderer>();
        key.objRenderer.material = new Material { name = "blank" };
        key.blue = materials[0]; key.green = materials[1]; key.red = materials[2]; key.yellow = materials[3];
        key.audioPlayer = prefab.AddComponent<AudioSource>();
        key.sound1 = clips[0]; key.sound2 = clips[1]; key.sound3 = clips[2]; key.sound4 = clips[3];
        // makeAsset takes the prefab and its children out of the scene, so they get no frames,
        // raycasts or Find results; Instantiate puts each copy back.
        Engine.makeAsset(prefab);
        scene.board.keyPrefab = prefab;

        scene.loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        scene.loader.board = scene.board.gameObject;
        scene.lobby = new GameObject("Lobby").AddComponent<LobbyScript>();
        scene.lobby.availibleTypes = new List<UtilityScript.playerType> { UtilityScript.playerType.Shape, UtilityScript.playerType.Letter, UtilityScript.playerType.Color, UtilityScript.playerType.Sound };

        List<GameObject> spawned = new List<GameObject>(scene.spaces) { scene.board.gameObject, scene.loader.gameObject, piece, scene.goalSpace };
        // Spawn sets isServer on the NetworkBehaviours these objects carry; the lobby and the key
        // prefab are not passed to it.
        spawned.ForEach(NetworkServer.Spawn);

        for (int i = 0; i < playerCount; i++) {
            GameObject player = new GameObject("Player" + (i + 1)) { tag = "Player" };
            player.transform.position = new Vector3(0, 10, 0);
            player.AddComponent<Camera>();
            PlayerScript playerScript = player.AddComponent<PlayerScript>();
            NetworkServer.Spawn(player);
            // This is set after Spawn, and only Player1 is the host's player, whose camera
            // screenPoint and view go by.
            playerScript.isLocalPlayer = i == 0;
            scene.players.Add(playerScript);
            scene.lobby.OnLobbyServerSceneLoadedForPlayer(null, player);
        }
        return scene;
    }

    static GameObject makeSpace(string name, Vector3 position) {
        GameObject space = new GameObject(name) { layer = 9 };
        space.transform.position = position;
        space.AddComponent<Collider>().size = new Vector3(1.5f, 0.2f, 1.5f);
        space.AddComponent<SpaceScript>();
        return space;
    }

    static GameObject makeChild(GameObject parent, string name, bool shown) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(shown);
        return child;
    }

    public void run(float seconds) {
        // The loop runs seconds / 0.02 frames, rounded, so 1.5 s is 75 frames; rounding keeps
        // float error from losing a frame, and any time under 0.01 s runs none.
        for (int i = 0; i < System.Math.Round(seconds / frameTime); i++) {
            Engine.frame(frameTime);
        }
    }

    /// <summary>The mouse pressed at one screen point, a frame, then released at another, a frame.</summary>
    public void drag(Vector3 from, Vector3 to) {
        // Press and release each get their own frame, because Input clears both at the end of
        // every frame; the same point twice makes a click.
        Input.mousePosition = from;
        Input.press("Press");
        Engine.frame(frameTime);
        Input.mousePosition = to;
        Input.release("Press");
        Engine.frame(frameTime);
    }

    public Vector3 screenPoint(GameObject space) {
        // With the camera at (0, 10, 0), 800 by 600 pixels and orthographicSize 5, a pixel is 1/60
        // unit, so world (x, z) maps to screen (400 + 60x, 300 + 60z): Space0 at x = -3 is (220,
        // 300) and the goal space is (400, 480).
        return players[0].GetComponent<Camera>().WorldToScreenPoint(space.transform.position);
    }

    /// <summary>What the host's player sees of a key: the shapes shown, text, material and clip.</summary>
    public static string[] view(KeyScript key) {
        List<string> shown = new List<string>();
        // The first four children are the shapes, in the order build made them; shown names are
        // joined, so two shown shapes read as triangle+square.
        for (int i = 0; i < 4; i++) {
            if (key.transform.GetChild(i).gameObject.activeSelf) shown.Add(key.transform.GetChild(i).gameObject.name);
        }
        return new[] { string.Join("+", shown), key.letterBox.text, key.objRenderer.material.name, nameOf(key.audioPlayer.clip) };
    }

    public static string[] view(GoalScript goal) {
        return new[] { goal.meshFilter.mesh.name + " " + goal.transform.localScale, goal.text.text, goal.meshRenderer.material.name, nameOf(goal.audioSource.clip) };
    }

    static string nameOf(Object o) {
        return o ? o.name : "none";
    }

    static string traits(KeyScript key) {
        return key.shape + " " + key.letter + " " + key.color + " " + key.sound;
    }

    public void print() {
        foreach (PlayerScript player in players) {
            System.Console.WriteLine(player.gameObject.name + ": " + player.type + (player.isLocalPlayer ? " (host)" : ""));
        }
        System.Console.WriteLine("goal: " + goal.shape + " " + goal.letter + " " + goal.color + " " + goal.sound + " | seen: " + string.Join(", ", view(goal)));
        List<GameObject> all = new List<GameObject>(spaces) { goalSpace };
        foreach (GameObject space in all) {
            GameObject keyObject = space.GetComponent<SpaceScript>().key;
            KeyScript key = keyObject ? keyObject.GetComponent<KeyScript>() : null;
            Vector3 point = screenPoint(space);
            System.Console.WriteLine(space.name + " at " + System.Math.Round(point.x) + " " + System.Math.Round(point.y) + ": " + (key ? traits(key) + " | seen: " + string.Join(", ", view(key)) : "empty"));
        }
    }

    public static void Main(string[] args) {
        // args[0] is the player count, 2 by default, and args[1] an optional seed for Random so a
        // layout repeats; int.Parse throws on anything that is not a number.
        if (args.Length > 1) Random.InitState(int.Parse(args[1]));
        PlayScene scene = build(args.Length > 0 ? int.Parse(args[0]) : 2);
        scene.run(3f);
        scene.print();
        string line;
        while ((line = System.Console.ReadLine()) != null) {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 5 || words[0] != "drag") continue;
            scene.drag(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0), new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0));
            scene.run(1.5f);
            System.Console.WriteLine("after " + line + ":");
            scene.print();
            foreach (GameObject key in scene.board.keys) {
                AudioSource audio = key.GetComponent<KeyScript>().audioPlayer;
                if (audio.isPlaying) System.Console.WriteLine("heard: " + audio.clip.name);
                // isPlaying stays set until Stop, so every source is stopped after reporting;
                // without this a clip would be reported again after each later drag.
                audio.Stop();
            }
        }
    }
}
