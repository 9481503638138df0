/*
 * Pauses the sound, shows the panel and stops time with a zero time scale.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour
{
    public GameObject panel;
    public GameObject Ui;


    public void Pause()
    {
        Ui.GetComponent<UiScore>().Gamesound.Pause();
        panel.SetActive(true);
        Time.timeScale = 0;
    }


}
