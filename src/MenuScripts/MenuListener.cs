/*
 * Keeps the lobby's player list and checks it before a game starts. If there are fewer than four
 * players or any name is empty, the matching warning is shown and nothing starts. Otherwise the
 * mode string picks which scene-handoff object is found and started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuListener : MonoBehaviour
{
    public List<MenuPlayer> Players;

    public GameObject warningNumber;
    public GameObject warningName;

    public void addPlayer(MenuPlayer myplayer){
        Players.Add(myplayer);
    }

    public void removePlayer(MenuPlayer myplayer){
        Players.Remove(myplayer);
    }

    public void startGame(string mode){
        // Both warnings are hidden first so that only the failure found on this attempt is shown.
        // A mode other than "passplay" or "solo" passes both checks but starts nothing.
        warningNumber.SetActive(false);
        warningName.SetActive(false);

        if(Players.Count<4){
            warningNumber.SetActive(true);
            return;
        }

        foreach(MenuPlayer player in Players){
            if(String.IsNullOrEmpty(player.playername)){
                warningName.SetActive(true);
                return;
            }
        }

        Debug.Log("Envoi au traducteur");
        if(mode=="passplay")
            PassPlaySend();


        if(mode=="solo")
            SoloSend();
    }

    public void PassPlaySend(){
        MenuToPassPlay mtpp = FindObjectOfType<MenuToPassPlay>();
        mtpp.startGame();
    }

    public void SoloSend(){
        MenuToSolo mts = FindObjectOfType<MenuToSolo>();
        mts.startGame();
    }
}
