/*
 * Switches between two cameras so that one of them is active: the start camera while the start
 * menu is open and the main camera once it closes. Awake turns on the start camera first, then
 * follows StartMenuHandler's opened and closed actions.
 */
using UnityEngine;
using Zenject;

public class CameraChanger : MonoBehaviour
{
    #region Injection

    private StartMenuHandler _startMenuHandler;

    [Inject]
    void Construct(StartMenuHandler startMenuHandler)
    {
        _startMenuHandler = startMenuHandler;
    }
    #endregion

    [Header("Камеры")]
    [SerializeField] private Camera _startGameCamera;
    [SerializeField] private Camera _mainCamera;

    void Awake()
    {
        // Called before subscribing, so the scene begins on the start camera even if no menu event
        // ever fires.
        ShowStartGameCamera();
        _startMenuHandler.StartMenuOpened += ShowStartGameCamera;
        _startMenuHandler.StartMenuClosed += ShowMainCamera;
    }
    void OnDestroy()
    {
        _startMenuHandler.StartMenuOpened -= ShowStartGameCamera;
        _startMenuHandler.StartMenuClosed -= ShowMainCamera;
    }
    public void ShowMainCamera()
    {
        _mainCamera.gameObject.SetActive(true);
        _startGameCamera.gameObject.SetActive(false);
    }


    public void ShowStartGameCamera()
    {

            _mainCamera.gameObject.SetActive(false);
            _startGameCamera.gameObject.SetActive(true);

    }
}
