/*
 * Restores saved data through the static Saver.LoadConfig and then initializes Shop; injecting
 * Saver builds it, which fills the static fields LoadConfig reads.
 */
using UnityEngine;
using Zenject;

public class Bootstrap : MonoBehaviour
{
    private Saver _saver;
    private Shop _shop;

    [Inject]
    private void Construct(Shop shop, Saver saver)
    {
        _shop = shop;
        _saver = saver;
    }

    private void Awake()
    {
        Saver.LoadConfig();
        _shop.Initialize();
    }

}
