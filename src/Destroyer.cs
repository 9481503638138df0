/*
 * Destroys the parent of any collider entering this trigger, removing whole objects whose
 * colliders sit on children.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {

        Destroy(collision.gameObject.transform.parent.gameObject);
    }

}
