/*
 * Runs the private reveal of hands and roles at the start of each round. startShow moves the
 * camera aside, hides the HUD and shows players[0], and nextPlayer steps through the players in
 * order. unveilCards shows the displayed player's team, role and card faces, and hideCards turns
 * them face down again. endShow restores the camera and HUD and hands play to the game's current
 * player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScreen : MonoBehaviour
{
    /// <summary>
    /// This is the index in GameManager.players of the player being displayed, which nextPlayer
    /// advances and unveilCards reads.
    /// </summary>
    public int currentPlayerShowed;

    public Game GameManager;

    public Text playerNameText;
    public RessourcesManager Res;

    public List<Image> cardsPlaceholders;
    public Image avatarImg;
    public Image roleImg;
    public Button playButton;
    public Button nextButton;
    public Text unveilText;

    public GameObject GameHUD;

    public Camera gameCamera;

    public void startShow(){       // Quand le jeu est lancé on set le premier joueur a affiché et on lance le premier affichage
        currentPlayerShowed = 0;
        playButton.gameObject.SetActive(false);
        nextButton.gameObject.SetActive(true);

        GameHUD.gameObject.SetActive(false);
        this.gameObject.SetActive(true);

        gameCamera = FindObjectOfType<Camera>();
        Vector3 position = gameCamera.transform.position;
        // The camera moves to x = −200 to frame this panel, and endShow sets it back to 0.
        position.x = -200;
        gameCamera.transform.position = position;        

        // These lookups replace any values assigned in the inspector.
        GameManager = FindObjectOfType<Game>();
        Res = FindObjectOfType<RessourcesManager>();

        refreshToPlayer(GameManager.players[0]);

        // In bot games only the first player is shown, so Play replaces Next straight away.
        if(GameManager.inGameBot){
            playButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
        }
    }

    public void refreshToPlayer(Player myplayer){

        myplayer.HandShuffle();

        // Every placeholder becomes transparent with the card-back sprite, and then only the first
        // hand.Count are made opaque. A 3-card hand therefore shows 3 backs, provided the hand has
        // no more cards than there are placeholders.
        foreach(Image image in cardsPlaceholders){
            image.color = new Color32(255,255,225,0);
            image.sprite = Res.WireCards[0];
        }
        //Refresh le nom et l'avatar
        playerNameText.text = myplayer.namePlayer;
        avatarImg.sprite = Res.Avatars[myplayer.avatarID];

        //Refresh la main du joueur
        for(int i=0; i<myplayer.hand.Count; i++){
            cardsPlaceholders[i].color = new Color32(255,255,225,255);
        }
    }

    public void nextPlayer(){
        currentPlayerShowed++;
        refreshToPlayer(GameManager.players[currentPlayerShowed]);
        // Play replaces Next once the last player is reached; with 5 players, that happens when
        // the index becomes 4.
        if(currentPlayerShowed+1==GameManager.players.Count){
                playButton.gameObject.SetActive(true);
                nextButton.gameObject.SetActive(false);
            }

        
    }

    public void unveilCards(){
        playButton.gameObject.SetActive(false);
        nextButton.gameObject.SetActive(false);
        Player myplayer = GameManager.players[currentPlayerShowed];
        if(myplayer.team=='b')
            unveilText.text = "Team Sherlock";
        else
            unveilText.text = "Team Moriarty";
        // A face sprite is chosen by value: 'n' uses index 1, 'd' uses 2 and any other value uses
        // 3, while index 0 is the card back.
        for (int k = 0; k < myplayer.hand.Count; k++)
        {
            if (myplayer.hand[k].value == 'n') {
                cardsPlaceholders[k].sprite = Res.WireCards[1];
            }
            else if (myplayer.hand[k].value == 'd')
            {
                cardsPlaceholders[k].sprite = Res.WireCards[2];
            }
            else
            {
                cardsPlaceholders[k].sprite = Res.WireCards[3];
            }
            Debug.Log("Carte " + k + " = " + myplayer.hand[k].value);
        }
        roleImg.sprite = Res.RoleCards[GameManager.players[currentPlayerShowed].characterID];
    }

    public void hideCards(){
        // Hiding brings Play back in bot games or on the last player, and Next otherwise.
        if(GameManager.inGameBot || currentPlayerShowed+1==GameManager.players.Count){
                playButton.gameObject.SetActive(true);
            }
            else{
                nextButton.gameObject.SetActive(true);
            }

        unveilText.text = "Click Show to unveil";
        for (int k = 0; k < cardsPlaceholders.Count; k++)
        {
        cardsPlaceholders[k].sprite = Res.WireCards[0];
        }
        roleImg.sprite = Res.RoleCards[0];
    }

    public void endShow(){
        Vector3 position = gameCamera.transform.position;
        position.x = 0;
        gameCamera.transform.position = position;

        this.gameObject.SetActive(false);
        GameHUD.gameObject.SetActive(true);
        // Passing the current player itself refocuses it, sets card layers and starts the round's
        // first turn, either a bot turn or the turn screen.
        GameManager.ChangeCurrentPlayer(GameManager.currentPlayer);
    }
}
