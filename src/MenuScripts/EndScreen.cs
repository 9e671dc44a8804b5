/*
 * Shows one team's end-of-game panel. InitEndScreen hides every role image and resets the slot
 * counter, and AddPlayer fills the next slot with a player's role card, name and avatar.
 * DisplayEndScreen hides the game HUD and moves the camera onto the panel, and HideEndScreen sets
 * the camera's z back to 0 and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndScreen : MonoBehaviour
{
    public List<Image> playerRoles;
    public List<Text> playerLabels;
    public List<Image> playerAvatars;

    public RessourcesManager Res;
    /// <summary>
    /// nb is the next free slot, so each slot list needs more entries than the number of players
    /// added since InitEndScreen.
    /// </summary>
    public int nb; //nombre de joueur sur l'affichage de fin
    public int zcamera;

    private Camera gameCamera;
    public GameObject gameHUD;

    public void InitEndScreen(){
        foreach(Image image in playerRoles){
            image.gameObject.SetActive(false);
        }
        nb=0;
    }

    public void AddPlayer(Player myplayer){
        playerRoles[nb].gameObject.SetActive(true);
        playerRoles[nb].sprite = Res.RoleCards[myplayer.characterID];
        playerLabels[nb].text = myplayer.namePlayer;
        playerAvatars[nb].sprite = Res.Avatars[myplayer.avatarID];
        nb++;
    }

    public void DisplayEndScreen(){
        gameHUD.gameObject.SetActive(false);
        // The first camera found keeps its y but moves to x = −200, and its z comes from zcamera.
        gameCamera = FindObjectOfType<Camera>();
        Vector3 position = gameCamera.transform.position;
        position.x = -200;
        position.z = zcamera; 
        gameCamera.transform.position = position;
        this.gameObject.SetActive(true);
    }

    public void HideEndScreen(){
        gameCamera = FindObjectOfType<Camera>();
        Vector3 position = gameCamera.transform.position;
        position.z = 0;
        gameCamera.transform.position = position;
        this.gameObject.SetActive(false);
    }

    public void BackToMainMenu(){
        SceneManager.LoadScene("MainMenu");
    }
}
