/*
 * Keeps one player's hand of spawned card objects and that player's on-screen state. AddWireCard
 * spawns a card from a one-character code under the placeholder for its hand position, HandShuffle
 * reorders the list, and EmptyHand destroys the cards and clears the list. RefreshGraphics and
 * SetFocus update the label, avatar and highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour {
	public WireCard BombPrefab;
	public WireCard DefusePrefab;
	public WireCard NeutralPrefab;
	public List<GameObject> cardsPlaceholders;
	public string namePlayer;
	public List<WireCard> hand;
    public int avatarID;
    public char team;
    public int characterID;
    public GameObject graphicsPivot;
	public GameObject avatarPlane;
	public GameObject model;
    public TextMesh playerLabel;
    public GameObject currentIcon;
    public bool bot;
    public Material border;
    public Material borderHighlight;

    public void RefreshGraphics(){
		RessourcesManager ressourcesMan = FindObjectOfType<RessourcesManager>();
		playerLabel.text = namePlayer;
		avatarPlane.GetComponent<MeshRenderer>().material = ressourcesMan.AvatarMaterials[avatarID];
		graphicsPivot.transform.eulerAngles = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Fisher–Yates shuffle: each pass swaps a random index in [0, n) with slot n-1, so a 3-card
	/// hand takes two swaps. Only list order changes; the cards keep their placeholders.
	/// </summary>
	public void HandShuffle(){
		System.Random rng = new System.Random(); 
		int n = hand.Count;  
		while (n > 1) {  
			int k = rng.Next(n);  
			n--;  
			WireCard temp = hand[k];  
			hand[k] = hand[n];  
			hand[n] = temp;  
		}
	}
	public void EmptyHand(){
		foreach (WireCard wirecard in hand) {
			Destroy (wirecard.gameObject);
		}
		hand.Clear ();
	}
	/// <summary>
	/// 'b' picks the bomb prefab, 'd' the defuse prefab, and any other char the neutral one. Count
	/// before Add chooses the placeholder, so the nth card needs an nth placeholder.
	/// </summary>
	public void AddWireCard (char val){
		WireCard newWireCard;
		if (val == 'b') {
			newWireCard = Instantiate (BombPrefab, cardsPlaceholders [hand.Count].transform);
		} else if(val =='d'){
			newWireCard = Instantiate (DefusePrefab, cardsPlaceholders [hand.Count].transform);
		} else {
			newWireCard = Instantiate (NeutralPrefab, cardsPlaceholders [hand.Count].transform);
		}
		newWireCard.owner = this;
		newWireCard.clicked = false;
		hand.Add (newWireCard);
	}

    public void SetFocus(bool state){
        currentIcon.SetActive(state);
        if (state)
        {
            model.GetComponent<MeshRenderer>().material = borderHighlight;
        }
        else {
            model.GetComponent<MeshRenderer>().material = border;
        }
    }
    
}
