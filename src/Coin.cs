/*
 * On player contact, raises the static CoinCollected with one coin, which Money adds, and then
 * destroys itself.
 */
using System;
using UnityEngine;
using Zenject;

public class Coin : MonoBehaviour
{
    public static event Action<int> CoinCollected;
    
    void OnTriggerEnter2D(Collider2D Collision)
    {
        if (Collision.CompareTag("Player"))
        {
            CoinCollected?.Invoke(1);
            Destroy(gameObject);

        }
    }

}
