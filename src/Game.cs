using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives rounds, cuts, turn changes and win checks. gamestate decides whether Update accepts
/// clicks.
/// </summary>
public class Game : MonoBehaviour {
    // CurrentRound is 4,3,2,1 decrementé a la fin d'un tour
    public Deck gameDeck;

    public Player currentPlayer;

    private int player_count;
    public List<Player> players;
    public int remainingRounds;
    public int remainingCuts;
    public int remainingDefusers;

    public List<WireCard> turnCuttedCards;

    public char winners;

    public Ray ray;
    public RaycastHit hit;

    public GameState gamestate;
    
    public PlayerScreen playerScreen;

    public List<GameObject> playerSeats;

    public Text defuseMaxHUD;
    public Text defuseFoundHUD;
    public List<Text> currentRoundHUD;

    public List<string> consoleStrings = new List<string>();
    public Text console;
    private int maxLines = 10;

    public ChatBubble chatBubble;
    
    public NewTurnScreen newTurnScreen;

    public EndScreen BlueEnd;
    public EndScreen RedEnd;

    public Button roundButton;

    public bool inGameBot;

    

    /// <summary>
    /// The deck is rebuilt from nbdefuse and nbneutre, which every cut decrements. Each round's
    /// deck therefore holds only uncut cards, e.g. 4 players in round two get 20-4=16 cards.
    /// </summary>
    public void NewRound(){
        Debug.Log("Preparation for round " + remainingRounds);
        Debug.Log("new round");
        gameDeck.GenerateDeck();            // Génération d'un deck avec les quantité de cartes en fonctions débutant avec les bombes
        gameDeck.Shuffle();                 // Shuffle du deck

        //Réinitialisation round (Console + Cut/Round/Type)
        remainingCuts = player_count;
        // Hands shrink by one card per round: 5, 4, 3, then 2 cards.
        int nbcardinhand = remainingRounds + 1;

        for (int i = 0; i < currentRoundHUD.Count; i++){
            currentRoundHUD[i].color = new Color32(255,255,255,50);
        }

        Debug.Log(remainingRounds);
        // Maps round 4 to slot 0 and round 1 to slot 3, so remainingRounds must stay in 1..4.
        currentRoundHUD[4-remainingRounds].color = new Color32(255,255,255,255);

        consoleStrings.Clear();
        UpdateConsole();

        
        // Hands are already empty on the first round; RestartGame empties them itself.
        if(remainingRounds !=4)
        for (int i = 0; i < player_count; i++){
            players[i].EmptyHand();                                 // VIDE LA MAIN DU JOUEUR
        }
        if(inGameBot)
            chatBubble.ResetChatBubbleText();                                //Vide le texte de chatbubble au debut d'un nouveau round
        // Distribution des cartes
        int k = 0;
        // Deals player by player. k reaches player_count*nbcardinhand, which matches the deck size
        // only while each round makes exactly player_count cuts.
        for (int i =0; i<player_count; i++){
            for (int j = 0; j < nbcardinhand; j++){
                players[i].AddWireCard(gameDeck.deck[k]);       // Method dans Player pour ajouter une wirecard
                k ++;                                           // On passe a la carte suivante et le tour rebouclera si tous les joueurs n'ont pas leurs cartes
            }
        }

        playerScreen.startShow();

        // The first player is random only in the first round. Later rounds keep the owner of the
        // last cut card.
        if (remainingRounds == 4)
        {
            int rand = UnityEngine.Random.Range(0, player_count);
            currentPlayer = players[rand];
        }
        Debug.Log("Playerturn " + currentPlayer.namePlayer);
    }

    public void ConfirmTurn(){
        gamestate = GameState.PLAYERTURN;
    }

    public void AddChatBubbleInConsole(){
        // Chat text is credited to players[0], and nothing is logged when the bubble is empty.
        if(chatBubble.message.text.Length!=0){
            AddLineInConsole(players[0].namePlayer + ": " + chatBubble.message.text + "\n");
            chatBubble.ResetChatBubbleText();
        }
    }

    public void AddLineInConsole(string newLine){
        // Drops the oldest line before appending so the console never holds more than maxLines
        // entries.
        if(consoleStrings.Count==maxLines)
            consoleStrings.RemoveAt(0); // change first line
        consoleStrings.Add(newLine);

        UpdateConsole();
    }

    public void UpdateConsole(){
        // Rebuilt in full each time, since every line carries its own newline.
        string newConsole=string.Empty;
        foreach(string consoleString in consoleStrings){
            newConsole += consoleString;
        }
        console.text = newConsole;
    }

    /// <summary>
    /// Layer 2 is Unity's Ignore Raycast layer. The new player's own cards become unclickable, and
    /// the previous player's uncut cards go back to layer 0, while cut cards stay on 2.
    /// </summary>
    public void ChangeCurrentPlayer(Player newCurrent){
        currentPlayer.SetFocus(false);
        // After a win, focus is cleared but the turn does not pass.
        if(gamestate!=GameState.VICTORYSCREEN){

            for(int i=0; i<remainingRounds+1;i++){
                if(!currentPlayer.hand[i].clicked){
                    currentPlayer.hand[i].gameObject.layer = 0;
                }
                newCurrent.hand[i].gameObject.layer = 2;
            }

            currentPlayer = newCurrent;
            currentPlayer.SetFocus(true);
            if(inGameBot){
                // A bot plays only while cuts remain; otherwise the turn screen returns early on
                // zero cuts.
                if(currentPlayer.bot && remainingCuts!=0){
                    gamestate=GameState.BOTTURN;
                    Debug.Log("TOUR DU BOT");
                    StartCoroutine(Botturn());
                }else{
                    gamestate = GameState.PRETURN;
                    newTurnScreen.showPlayerTurn(currentPlayer);
                }
            }
            else{
            gamestate=GameState.PRETURN;
            newTurnScreen.showPlayerTurn(currentPlayer);
            }
        }
    }

    /// <summary>
    /// VICTORYSCREEN is set before the delay, so clicks, turn changes and round changes stop at
    /// once. Only 'b' and 'r' show a screen.
    /// </summary>
    public IEnumerator EndGame(char winning_team){
        gamestate = GameState.VICTORYSCREEN;
        yield return new WaitForSeconds(1);
        if(winning_team=='b'){
            Debug.Log("LES BLEUS ILS ONT GAGNÉS");
            BlueEnd.DisplayEndScreen();
            yield break;
        }
        if(winning_team=='r'){
            Debug.Log("LES ROUGES ILS ONT GAGNÉS");
            RedEnd.DisplayEndScreen();
        }
    }

    public void distribute_rolecard(int player_number){					// distribu les role aux joueurs avec la liste random
		System.Random rnd = new System.Random();
        int nbBlue=0;
        int nbRed=0;
        List<int> roleBlue = new List<int>(); 
        // Character IDs 1-5 are blue and 6-8 are red. ID 0 is never dealt, and hideCards shows it
        // instead.
        for (int i = 1; i<6; i++){
            roleBlue.Add(i);
        }
        List<int> roleRed = new List<int>(); 
        for (int i = 6; i<9; i++){
            roleRed.Add(i);
        }
        

		// Slots per count: 4 or 5 players get 2 red and 3 blue, 6 players get 2 red and 4 blue,
		// and any other count gets 3 red and 5 blue.
		switch(player_number)
		{
			case 4:
				nbRed = 2;
                nbBlue = 3;
				break;
			case 5:
				nbRed = 2;
                nbBlue = 3;
				break;
			case 6:
				nbRed = 2;
                nbBlue = 4;
				break;
			default :
				nbRed = 3;
                nbBlue = 5;
				break;
				
		}
        // on donne des rôles aléatoires aux joueurs
        for(int i = 0; i < players.Count; i++)
        {
            // The draw is weighted by remaining slots, so red has a chance of
            // nbRed/(nbRed+nbBlue). Once a team's count reaches 0 it cannot be drawn, which keeps
            // each team within its quota.
            int rand = UnityEngine.Random.Range(1, nbRed + nbBlue + 1);
		    if (rand > nbBlue){
                players[i].team = 'r';
			    players[i].characterID = roleRed[rnd.Next(roleRed.Count)];
			    // Removing the ID makes each character appear at most once.
			    roleRed.Remove(players[i].characterID);
			    nbRed--;
                RedEnd.AddPlayer(players[i]);
		    }
		    else{
                players[i].team = 'b';
			    players[i].characterID = roleBlue[rnd.Next(roleBlue.Count)];
			    roleBlue.Remove(players[i].characterID);
			    nbBlue--;
                BlueEnd.AddPlayer(players[i]);
		    }
            Debug.Log("player["+i+"].team = "+ players[i].team);
        }
        
    }
    public void RestartGame()
    {
        for (int i =0; i< players.Count; i++)
        {
            players[i].EmptyHand();
            players[i].SetFocus(false);
        }
        defuseFoundHUD.text = "0";
        if(inGameBot){
            chatBubble.ResetChatBubbleText();
            chatBubble.gameObject.SetActive(false);
        }

        startGame();
    }


    /// <summary>
    /// Order matters here. InitEndScreen resets the slot counter before distribute_rolecard fills
    /// slots, and Nbcardtot restores the full card counts before NewRound builds the deck.
    /// </summary>
    public void startGame(){
        // Il set toutes les valeurs de base dans la class avant de lancer newround qui distribue les cartes aux joueurs
        gamestate = GameState.START;
        remainingRounds = 4;                                         // DUREE DE LA PARTIE (4 tours + bombe)

        player_count = players.Count;                               // LISIBILITE (Joueurs total)
        remainingDefusers = player_count;

        currentPlayer = players[0];

        RedEnd.InitEndScreen();
        BlueEnd.InitEndScreen();

        gameDeck.nbPlayers = player_count;
        gameDeck.Nbcardtot(player_count);							// initialisation du nombre de defuseur et du nombre de neutres
        distribute_rolecard(player_count);							// Atribution des roles aux joueurs

        gamestate = GameState.NEWROUND;

        defuseMaxHUD.text = "/"+player_count;

        NewRound();
    }

    /// <summary>
    /// After one second the state becomes NEWROUND and the round button is shown.
    /// </summary>
    private IEnumerator WaitEndRound(){
            yield return new WaitForSeconds(1);
            gamestate=GameState.NEWROUND;
            roundButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// ENDTURN blocks clicks during the pause, and then the turn passes to the owner of the cut
    /// card.
    /// </summary>
    private IEnumerator WaitCutCard(WireCard clickedCard){
        if(gamestate!=GameState.VICTORYSCREEN){
        gamestate=GameState.ENDTURN;
        yield return new WaitForSeconds(1);

        // ProchainJoueur si pas de bombe ou victoire
        ChangeCurrentPlayer(clickedCard.owner);
        }
    }
    
    /// <summary>
    /// Makes one cut per bot turn. WaitCutCard sets ENDTURN before its first yield, so the loop
    /// exits after that cut.
    /// </summary>
    private IEnumerator Botturn()
    {
        while(gamestate==GameState.BOTTURN)
        {
            yield return new WaitForSeconds(1);
            System.Random rng = new System.Random();
            int rand = rng.Next(player_count);
            int rand2 = rng.Next(remainingRounds + 1);
            // Retries until it finds an uncut card in another player's hand, so at least one such
            // card must exist.
            while(players[rand]==currentPlayer || players[rand].hand[rand2].clicked)
            {
                rand = rng.Next(player_count);
                rand2 = rng.Next(remainingRounds + 1);
            }
        
            Debug.Log("IL CLICK"); 
            players[rand].hand[rand2].OnClick();           
            //Variable pour le texte dans la console
            string clickedCardValue = string.Empty;

        // Incremente les Neutre/Defuseur/Bombe restantes, mets a jour le HUD de nombre de defuseurs, mets a jour la valeur du texte dans la console
            switch(players[rand].hand[rand2].value){
                case 'n':
                    gameDeck.nbneutre--;
                    clickedCardValue = "a neutral";
                    break;
                case 'd':
                    gameDeck.nbdefuse--;
                    remainingDefusers--;
                    clickedCardValue = "a defuser";
                    defuseFoundHUD.text = (player_count-remainingDefusers) + "";
                    break;
                case 'b':
                    clickedCardValue = "the bomb";
                    // EndGame sets VICTORYSCREEN synchronously, so the WaitCutCard below does not
                    // pass the turn.
                    StartCoroutine(EndGame('r'));
                    break;
            }

        // Incremente les coupes et mets à jour le texte dans la console avec la veleur récupéré précédemment en plus du nom des joueurs concernés
            remainingCuts--;
            AddLineInConsole(currentPlayer.namePlayer + " cut " + clickedCardValue + " in " + players[rand].namePlayer + "'s hand !\n");

        // Coroutine d'attente à la fin de l'exécution d'une coupe
            StartCoroutine(WaitCutCard(players[rand].hand[rand2]));

        // Verification des cartes restantes, si defuseur==0 les bleus gagnent
            if(remainingDefusers==0){
                StartCoroutine(EndGame('b'));
            
            }


        // Si nouveau round alors tours incrémente
            if(remainingCuts==0 && gamestate != GameState.VICTORYSCREEN){
            remainingRounds--;
                // If four rounds pass without every defuser found, red wins.
                if(remainingRounds==0){
                StartCoroutine(EndGame('r'));
                }else{
                StartCoroutine(WaitEndRound());
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // A plain Raycast skips layer 2, so the player's own cards and already-cut cards cannot be
        // picked.
        if(gamestate == GameState.PLAYERTURN && Physics.Raycast(ray, out hit)){
            if(Input.GetMouseButtonDown(0)){
                //Variable pour le texte dans la console
                // Recupération de la class wirecard de la carte coupée
                WireCard clickedCard = hit.collider.GetComponent<WireCard>();
                if (clickedCard != null)
                { 
                    clickedCard.OnClick();
                    clickedCard.gameObject.layer= 2;
                    string clickedCardValue = string.Empty;

                //Sélon la valeur de la coupe actualise le nb defuseur restant ou bombe
                    switch(clickedCard.value){
                        case 'n':
                            gameDeck.nbneutre--;
                            clickedCardValue = "a neutral";
                            break;

                        case 'd':
                            gameDeck.nbdefuse--;
                            remainingDefusers--;
                            clickedCardValue = "a defuser";
                            defuseFoundHUD.text = (player_count-remainingDefusers) + "";
                            break;

                        case 'b':
                            clickedCardValue = "the bomb";
                            StartCoroutine(EndGame('r'));
                            // Returning skips the cut count and the turn change, because the game
                            // is over.
                            return;
                    }

                // Actualisation du nombre de coupes restante et mise a jour du texte de la console pour raconter ce qui s'est passé
                    remainingCuts--;
                    AddLineInConsole(currentPlayer.namePlayer + " cut " + clickedCardValue + " in " + clickedCard.owner.namePlayer + "'s hand !\n");

                // Coroutine d'attente a la fin d'une coupe
                    StartCoroutine(WaitCutCard(clickedCard));
                }

            // Verification des cartes restantes, si le nombre de defuseur restant==0 alors les bleus gagnent
                if(remainingDefusers==0){
                    StartCoroutine(EndGame('b'));
                    return;
                }


            // Si nouveau round alors rounds se décrémente et coroutine pour attente d'une seconde avant lancement d'un round
            // Round==0 => rouges gagnent
                if(remainingCuts==0 && gamestate != GameState.VICTORYSCREEN){

                    remainingRounds--;
                    if(remainingRounds==0){
                        StartCoroutine(EndGame('r'));
                        return;
                    }
                StartCoroutine(WaitEndRound());
                }
            }
        }
    }
}

/// <summary>
/// Adds a Timer property; EndTimer has an empty body.
/// </summary>
public class GameTimed : Game{

    public int Timer{get;set;}

    public void EndTimer(){
    }

    }
