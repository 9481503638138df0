/*
 * Destroys this head object when a Player-tagged collider touches it, so the head cannot trigger
 * again.
 */
using UnityEngine;
using Zenject;

public class EnemyHead : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Destroy(gameObject);
        }
    }
}
