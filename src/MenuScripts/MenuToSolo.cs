/*
 * Copies each lobby player's name, avatar and bot flag and keeps this object alive through the
 * scene load. After "SoloPlay" finishes loading, it creates a player at each seat of the Game it
 * finds, carries the bot flag over and registers the player. It then marks the game as a bot game,
 * starts it and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuToSolo : MonoBehaviour
{
    public MenuListener Listener;
    public List<string> Names;
    public List<int> Avatars;

    public List<bool> BotState;

    public Game GameManager;

    public Player PlayerPrefab;
    public GameObject[] PlayerSeats;

    public void startGame()
    {
        for (int i=0; i<Listener.Players.Count; i++)
        {
            Names.Add(Listener.Players[i].playername);
            Avatars.Add(Listener.Players[i].avatarID);
            // BotState stays parallel to Names and Avatars by index, and each entry is later
            // copied onto the matching player.
            BotState.Add(Listener.Players[i].bot);
            Debug.Log("Retrieved " + Names[i] + " " + Avatars[i]);
        }
        DontDestroyOnLoad(this);
        StartCoroutine(changeScene());
    }

    IEnumerator changeScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("SoloPlay");

        while(!asyncLoad.isDone)
        {
            yield return null;
        }
        GameManager = FindObjectOfType<Game>();
        for (int i=0; i<Names.Count; i++){
            Player player = Instantiate(PlayerPrefab, GameManager.playerSeats[i].transform.position, GameManager.playerSeats[i].transform.rotation);
            player.name = Names[i];
            player.namePlayer = Names[i];
            player.avatarID = Avatars[i];

            player.bot = BotState[i];

            player.transform.parent = GameManager.playerSeats[i].transform;
            player.RefreshGraphics();
            GameManager.players.Add(player);
        }
        // This is set before startGame so that the first round already clears the chat bubble and
        // PlayerScreen shows its bot-mode buttons.
        GameManager.inGameBot=true;
        GameManager.startGame();
        Destroy(this.gameObject);
    }

}
