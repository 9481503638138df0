/*
 * Asset describing a skin: its name, sprite, jump force and a price that is set in the inspector
 * and readable only through Price.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Skin", menuName = "Scriptable Objects/New Skin", order = 51)]
public class Skin : ScriptableObject
{
    public string Name;
    public Sprite Sprite;
    public float JumpForce;
    [SerializeField] private int _price;

    public int Price
    {
        get
        {
            return _price;
        }
    }

    public string GetPriceString()
    {
        return $"{Price}$";
    }
}
