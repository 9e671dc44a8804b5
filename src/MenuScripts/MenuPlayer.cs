/*
 * Holds one lobby entry's name, avatar, bot flag and level, which UI events update.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPlayer : MonoBehaviour
{
    public string playername;
    public int avatarID;
    public RessourcesManager ResManager;
    public Image avatar;

    public bool bot;
    public int level;

    public Dropdown levelDropdown;

    public void changeName(string newname){
        playername = newname;
    }

    public void changeAvatar(){
        // Steps to the next avatar and wraps after the last one; with 6 avatars, ID 5 becomes 0.
        avatarID = (avatarID + 1) % ResManager.Avatars.Count;
        avatar.sprite = ResManager.Avatars[avatarID];
    }

    public void refreshLevel(){
        level = levelDropdown.value;
    }
}
