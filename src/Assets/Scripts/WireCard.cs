/*
 * Marks a card as revealed on click by setting the animator's Show flag.
 */
using UnityEngine;

public class WireCard : MonoBehaviour {
	public char value;
	public Player owner;
	public Animator animator;
	public bool clicked;

	public void OnClick(){
		animator.SetBool ("Show", true);
		clicked = true;
	}
}
