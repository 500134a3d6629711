/*
 * xUnit tests that build a play scene through PlayScene, step frames and drags, and check key
 * placement at level start, the lobby's distinct player types, each type's view of the goal and
 * keys, moving and swapping keys by drag, the Sound player's click and server-only key generation.
 * expected derives, from the traits the scripts hold, what the host's player should see, and seen
 * reads it through PlayScene.view in the same order, the goal then board.keys, so a mismatch
 * points at one piece and column. Every test starts with build, which empties the engine's single
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time over the engine's single scene.
public class GameTests {
    static SpaceScript spaceOf(GameObject space) {
        return space.GetComponent<SpaceScript>();
    }

    static KeyScript keyOn(GameObject space) {
        return spaceOf(space).key.GetComponent<KeyScript>();
    }

    [Fact]
    public void levelStartPutsAKeyOnEverySpaceAndOneMatchesTheGoal() {
        PlayScene scene = PlayScene.build(2);
        // A single frame must be enough for every row space to hold a key standing on it.
        Engine.frame(PlayScene.frameTime);
        foreach (GameObject space in scene.spaces) {
            Assert.Same(space, keyOn(space).space);
            Assert.Equal(space.transform.position, keyOn(space).transform.position);
        }
        Assert.Null(spaceOf(scene.goalSpace).key);
        GoalScript goal = scene.goal;
        Assert.Contains(scene.spaces, space => keyOn(space).shape == goal.shape && keyOn(space).letter == goal.letter
            && keyOn(space).color == goal.color && keyOn(space).sound == goal.sound);
    }

    static string[] shapes = { "triangle", "pentagon", "cylinder", "square" };
    /// <summary>
    /// Goal x and z scale per shape index, with y 20: a pentagon goal (index 1) is expected at
    /// (35.0, 20.0, 35.0).
    /// </summary>
    static float[] goalWidths = { 60, 35, 30, 60 };

    // What the host's player should see of the goal and every key with the type's view applied
    // (null: none), in the order of PlayScene.view: shape, text, material, clip.
    static List<string> expected(PlayScene scene, UtilityScript.playerType? type) {
        GoalScript goal = scene.goal;
        int shape = (int)goal.shape;
        // Shape 3 is Square in the enum but the cube mesh on the goal, so that name is swapped.
        List<string[]> traits = new List<string[]> { new[] { (shape == 3 ? "cube" : shapes[shape]) + " " + new Vector3(goalWidths[shape], 20, goalWidths[shape]),
            goal.letter.ToString(), goal.color.ToString().ToLower(), goal.sound.ToString() } };
        // Without a view the goal is the blank mesh at unit scale, and a key shows only its square
        // child, with no text, blank material and no clip.
        List<string[]> plain = new List<string[]> { new[] { "blank " + new Vector3(1, 1, 1), "", "blank", "none" } };
        foreach (GameObject keyObject in scene.board.keys) {
            KeyScript key = keyObject.GetComponent<KeyScript>();
            traits.Add(new[] { shapes[(int)key.shape], key.letter.ToString(), key.color.ToString().ToLower(), key.sound.ToString() });
            plain.Add(new[] { "square", "", "blank", "none" });
        }
        List<string> all = new List<string>();
        for (int piece = 0; piece < traits.Count; piece++) {
            // Only the column whose index equals the type takes the trait: Color (2) shows the
            // material, lower-cased as in blue, and a null type matches none.
            for (int i = 0; i < 4; i++) all.Add(i == (int?)type ? traits[piece][i] : plain[piece][i]);
        }
        return all;
    }

    static List<string> seen(PlayScene scene) {
        List<string> all = new List<string>(PlayScene.view(scene.goal));
        foreach (GameObject key in scene.board.keys) all.AddRange(PlayScene.view(key.GetComponent<KeyScript>()));
        return all;
    }

    [Fact]
    public void lobbyGivesDistinctTypesThenAppliesTheLocalViewAfterTwoAndAHalfSeconds() {
        PlayScene scene = PlayScene.build(3);
        List<UtilityScript.playerType> types = scene.players.ConvertAll(player => player.type);
        // Three players take three types, so one is left, and the four together must all differ.
        Assert.Single(scene.lobby.availibleTypes);
        types.AddRange(scene.lobby.availibleTypes);
        Assert.Equal(4, new HashSet<UtilityScript.playerType>(types).Count);
        // At 120 frames nothing is applied yet and at 130 the host's view is, so the 2.5 s delay
        // falls between them.
        scene.run(2.4f);
        Assert.Equal(expected(scene, null), seen(scene));
        scene.run(0.2f);
        Assert.Equal(expected(scene, scene.players[0].type), seen(scene));
    }

    [Fact]
    public void eachTypeSeesOnlyItsTraitOnEveryKeyAndTheGoal() {
        foreach (UtilityScript.playerType type in System.Enum.GetValues<UtilityScript.playerType>()) {
            for (int value = 0; value < 4; value++) {
                PlayScene scene = PlayScene.build(1);
                scene.players[0].Networktype = type;
                // One frame first, so the keys exist before their traits are overwritten, and the
                // view comes later with the new traits.
                Engine.frame(PlayScene.frameTime);
                // Each run has every value of every trait on some key, and the runs every value on the goal.
                scene.goal.Networkshape = (UtilityScript.shapeEnum)value;
                scene.goal.Networkletter = (UtilityScript.letterEnum)value;
                scene.goal.Networkcolor = (UtilityScript.colorEnum)value;
                scene.goal.Networksound = (UtilityScript.soundEnum)value;
                for (int i = 0; i < 4; i++) {
                    KeyScript key = scene.board.keys[i].GetComponent<KeyScript>();
                    // (value + i) % 4 gives the four keys four different values: for value 2 they
                    // get 2, 3, 0 and 1.
                    key.Networkshape = (UtilityScript.shapeEnum)((value + i) % 4);
                    key.Networkletter = (UtilityScript.letterEnum)((value + i) % 4);
                    key.Networkcolor = (UtilityScript.colorEnum)((value + i) % 4);
                    key.Networksound = (UtilityScript.soundEnum)((value + i) % 4);
                }
                scene.run(3f);
                Assert.Equal(expected(scene, type), seen(scene));
            }
        }
    }

    [Fact]
    public void draggingAKeyToTheFreeGoalSpaceMovesItThereOverASecond() {
        PlayScene scene = PlayScene.build(1);
        scene.run(0.1f);
        KeyScript key = keyOn(scene.spaces[0]);
        scene.drag(scene.screenPoint(scene.spaces[0]), scene.screenPoint(scene.goalSpace));
        // The drag ends on the release frame, by which the key must already have left its old
        // space.
        Assert.Null(spaceOf(scene.spaces[0]).key);
        // Halfway through the one-second move z / 3 should be near 0.5, with the goal space not
        // yet claimed.
        scene.run(0.5f);
        // From (-3, 0, 0) to the goal's space at (0, 0, 3).
        Assert.InRange(key.transform.position.z / 3, 0.4f, 0.6f);
        Assert.Null(spaceOf(scene.goalSpace).key);
        // 0.6 s more passes the one-second mark, after which key and space point at each other and
        // the positions match.
        scene.run(0.6f);
        Assert.Same(scene.goalSpace, key.space);
        Assert.Same(key.gameObject, spaceOf(scene.goalSpace).key);
        Assert.Equal(scene.goalSpace.transform.position, key.transform.position);
    }

    [Fact]
    public void draggingOntoAnOccupiedSpaceSwapsTheTwoKeys() {
        PlayScene scene = PlayScene.build(1);
        scene.run(0.1f);
        KeyScript first = keyOn(scene.spaces[0]), second = keyOn(scene.spaces[1]);
        scene.drag(scene.screenPoint(scene.spaces[0]), scene.screenPoint(scene.spaces[1]));
        scene.run(1.5f);
        Assert.Same(scene.spaces[1], first.space);
        Assert.Same(first, keyOn(scene.spaces[1]));
        Assert.Same(scene.spaces[0], second.space);
        Assert.Same(second, keyOn(scene.spaces[0]));
    }

    [Fact]
    public void onlyASoundPlayerReleasingOverAKeyPlaysItsClip() {
        PlayScene scene = PlayScene.build(1);
        scene.players[0].Networktype = UtilityScript.playerType.Sound;
        scene.run(3f);
        KeyScript key = keyOn(scene.spaces[2]);
        Vector3 point = scene.screenPoint(scene.spaces[2]);
        scene.players[0].Networktype = UtilityScript.playerType.Letter;
        // A press and release on the same key; as a Letter player, no clip may start.
        scene.drag(point, point);
        Assert.False(key.audioPlayer.isPlaying);
        scene.players[0].Networktype = UtilityScript.playerType.Sound;
        scene.drag(point, point);
        Assert.True(key.audioPlayer.isPlaying);
        Assert.Equal(key.sound.ToString(), key.audioPlayer.clip.name);
    }

    [Fact]
    public void aPressThatHitsNoKeyMovesNothing() {
        PlayScene scene = PlayScene.build(1);
        scene.run(0.1f);
        List<GameObject> before = scene.spaces.ConvertAll(space => spaceOf(space).key);
        // The press lands on the empty goal space, so nothing is picked up.
        scene.drag(scene.screenPoint(scene.goalSpace), scene.screenPoint(scene.spaces[0]));
        scene.run(1.5f);
        Assert.Equal(before, scene.spaces.ConvertAll(space => spaceOf(space).key));
        Assert.Null(spaceOf(scene.goalSpace).key);
    }

    [Fact]
    public void applyingTheAbilityOnAPlayerThatIsNotLocalChangesNothing() {
        PlayScene scene = PlayScene.build(2);
        scene.run(0.1f);
        // Called directly, the Rpc runs locally on Player2, whose isLocalPlayer is false.
        scene.players[1].RpcApplyAbility();
        Assert.Equal(expected(scene, null), seen(scene));
    }

    [Fact]
    public void levelLoaderOffTheServerGeneratesNoKeys() {
        PlayScene scene = PlayScene.build(1);
        // Cleared after build's Spawn set it, before the first frame.
        scene.loader.isServer = false;
        scene.run(0.1f);
        Assert.Empty(scene.board.keys);
        Assert.All(scene.spaces, space => Assert.Null(spaceOf(space).key));
    }
}
