/*
 * Quits the application when ExitGame is called, for example from a menu button.
 */
using UnityEngine;

public class GameExit : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }
}
