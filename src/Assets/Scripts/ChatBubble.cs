/*
 * Appends each given string to an inspector-assigned UI Text and clears that text on reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatBubble : MonoBehaviour
{
    public Text message; //assign the message in the inspector

    public void AddInchatBubbleText(string text)
    {
        message.text += text;
    }

    public void ResetChatBubbleText()
    {
        Debug.Log("reset chat bubble");
        message.text = string.Empty;
    }
}
