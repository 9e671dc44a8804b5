/*
 * Pausing saves the game state and switches it to PAUSE. Resuming restores the saved state only if
 * the state is still PAUSE.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public Game GameManager;
    public GameState originalGameState;

    void Start()
    {
        GameManager = FindObjectOfType<Game>();
    }

    public void PauseGame()
    {
        originalGameState = GameManager.gamestate;
        Debug.Log("Pausing from " + originalGameState);
        GameManager.gamestate = GameState.PAUSE;
        this.gameObject.SetActive(true);
    }
    public void ResumeGame()
    {
        // If something changed the state during the pause, that newer state is kept instead of the
        // saved one.
        if(GameManager.gamestate==GameState.PAUSE){
            Debug.Log("Resuming from " + GameManager.gamestate + " to "+originalGameState);
            GameManager.gamestate=originalGameState;
        }
        else{
            Debug.Log("Resuming to " + GameManager.gamestate);
        }
        this.gameObject.SetActive(false);
    }

    public void BackToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }


}
