/*
 * Gives each loaded player a distinct random type from availibleTypes, then, 2.5 seconds later,
 * reapplies every player's ability to the keys and goal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class LobbyScript : NetworkLobbyManager {
    public List<UtilityScript.playerType> availibleTypes;

    public override bool OnLobbyServerSceneLoadedForPlayer (GameObject lobbyPlayer, GameObject gamePlayer) {
        // Removing the pick keeps types unique; an empty list here would throw.
        int index = Random.Range(0, availibleTypes.Count);
        gamePlayer.GetComponent<PlayerScript>().Networktype = availibleTypes[index];
        availibleTypes.Remove(availibleTypes[index]);
        StartCoroutine(changeKeys());
        return true;
    }

    private IEnumerator changeKeys() {
        // Started once per loaded player, so N players trigger N refresh rounds.
        yield return new WaitForSeconds(2.5f);
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Player")) {
            obj.GetComponent<PlayerScript>().CallRpcApplyAbility();
        }
    }
}
