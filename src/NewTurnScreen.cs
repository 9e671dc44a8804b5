/*
 * Shows the panel announcing whose turn it is, with that player's name and avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewTurnScreen : MonoBehaviour
{
    public Text playerNameText;
    public Image avatarIMG;
    public RessourcesManager Res;

    public Game GameManager;

    public void showPlayerTurn(Player myplayer){
        // Once no cuts remain in the round, the panel is not shown.
        if(GameManager.remainingCuts==0){
            return;
        }
        gameObject.SetActive(true);
        
        //Refresh le nom et l'avatar
        playerNameText.text = myplayer.namePlayer;
        avatarIMG.sprite = Res.Avatars[myplayer.avatarID];
        
    }
}
