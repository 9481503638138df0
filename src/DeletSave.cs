/*
 * Erases all PlayerPrefs keys, resetting coins, skins, best score and volume.
 */
using UnityEngine;

public class DeletSave : MonoBehaviour
{
    public void DeleteSave()
    {
        PlayerPrefs.DeleteAll();
    }
}
