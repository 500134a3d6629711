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
}
