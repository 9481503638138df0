/*
 * Shows the chosen skin's sprite on the assigned renderer and updates it whenever Shop raises
 * SkinChanged; Saver also calls SetSkin directly when loading.
 */
using UnityEngine;
using Zenject;

public class SkinChanger : MonoBehaviour
{
    
    [Inject]
    private void Construct(Shop shop)
    {
        _shop = shop;
    }

    [SerializeField] private SpriteRenderer _currentSkin;

    private Shop _shop;
    private void Awake()
    {
        _shop.SkinChanged += SetSkin;
    }
    private void OnDestroy()
    {
        _shop.SkinChanged -= SetSkin;
    }
    public void SetSkin(Skin newSkin)
    {
        _currentSkin.sprite = newSkin.Sprite;
    }

}
