/*
 * Hides the score object while the start menu is shown and shows it again when the menu closes, by
 * listening to the injected StartMenuHandler's events.
 */
using Zenject;
using UnityEngine;

public class ScoreHider : MonoBehaviour
{
    private StartMenuHandler _startMenuHandler;
    [SerializeField] private GameObject _scoreGO;
    [SerializeField] private GameObject _moneyGO;

    [Inject]
    private void Construct(StartMenuHandler startMenuHandler)
    {
        _startMenuHandler = startMenuHandler;
    }
    
    private void Awake()
    {
        // Construct must already have set _startMenuHandler here, or this line fails on null;
        // OnDestroy removes both handlers again.
        _startMenuHandler.StartMenuOpened += OnStartMenuOpened;
        _startMenuHandler.StartMenuClosed += OnStartMenuClosed;
    }

    private void OnDestroy()
    {
        _startMenuHandler.StartMenuOpened -= OnStartMenuOpened;
        _startMenuHandler.StartMenuClosed -= OnStartMenuClosed;
    }
    
    private void OnStartMenuOpened()
    {
        _scoreGO.SetActive(false);
    }

    private void OnStartMenuClosed()
    {
        _scoreGO.SetActive(true);
    }
}
