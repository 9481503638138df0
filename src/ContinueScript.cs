/*
 * Resumes the game sound, hides the pause panel and sets the time scale back to one.
 */
using UnityEngine;

public class ContinueScript : MonoBehaviour
{
    public GameObject Panel;
    public UiScore Ui;
    public void ContinueGame()
    {
        Ui.Gamesound.Play();
        Panel.SetActive(false);
        Time.timeScale = 1;
    }
}
