/*
 * Raises StartMenuOpened when this object is enabled and StartMenuClosed when it is disabled.
 */
using System;
using UnityEngine;

public class StartMenuHandler : MonoBehaviour
{
    public event Action StartMenuOpened;
    public event Action StartMenuClosed;

    private void OnEnable()
    {
        StartMenuOpened?.Invoke();
    }

    private void OnDisable()
    {
        StartMenuClosed?.Invoke();
    }
}
