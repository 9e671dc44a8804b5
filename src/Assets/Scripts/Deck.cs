/*
 * Builds a deck of defusers ('d'), neutrals ('n') and a single bomb ('b') sized by player count,
 * then shuffles it in place. DeckInit runs the sizing, the generation and the shuffle in that
 * order.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Deck : MonoBehaviour
{
    public List<char> deck;
    
    public int nbdefuse;
    public int nbneutre;
    public int nbPlayers;

    /// <summary>
    /// Defusers equal the player count and neutrals are 4×players−1 for 4 to 8 players, while other
    /// counts leave nbneutre unchanged. For example, 5 players gives 5 defusers, 19 neutrals and
    /// the bomb, so 25 cards.
    /// </summary>
    public void Nbcardtot(int nbplayer){
        nbdefuse = nbplayer;
        if (nbplayer == 4){
            nbneutre = 15;
        }
        else if (nbplayer == 5){
            nbneutre = 19;
        }
        else if (nbplayer == 6){
            nbneutre = 23;
        }
        else if (nbplayer == 7){
            nbneutre = 27;
        }
        else if (nbplayer == 8){
            nbneutre = 31;
        }
    }

    public void GenerateDeck(){
        // Clearing first keeps repeated calls from stacking new cards onto the old deck.
        deck.Clear();

        // type 0 : Defuse (nbplayer)
        for (int i = 0; i < nbdefuse; i++){
            deck.Add('d');
        }

        // type 1 : Neutre (selon le nombre de joueur)
        for (int i = 0; i < nbneutre; i++){
            deck.Add('n');
        }

        // type 2 : Bombe
        deck.Add('b');
    }

    /// <summary>
    /// This is a Fisher–Yates shuffle that swaps each position, from the end down, with a random
    /// index at or below it. A deck of 0 or 1 cards is left as is.
    /// </summary>
    public void Shuffle()
    {
        System.Random rng = new System.Random();
        int n = deck.Count;
        while (n > 1)
        {
            int k = rng.Next(n);
            n--;
            char value = deck[k];
            deck[k] = deck[n];
            deck[n] = value;
        }
    }

    public void DeckInit(){
        Nbcardtot(nbPlayers);
        GenerateDeck();
        Shuffle();
    }
}
