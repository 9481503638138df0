/*
 * Builds the skin shop list and passes skin selections on. Initialize must be called to spawn one
 * SkinItem prefab per entry of _allSkins under the spawn point, giving each item the injected
 * Money and its skin. A selection in any item raises SkinItem's static SkinChanged, which this
 * shop forwards through its own SkinChanged and saves as the skin's index in _allSkins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public class Shop : MonoBehaviour
{
    [SerializeField] public List<Skin> _allSkins;
    [SerializeField] private GameObject _skinItemPrefab;
    [SerializeField] private GameObject _spawnpointOfSkinsItem;
    private Money _money;
    public event Action<Skin> SkinChanged;

    [Inject]
    private void Construct(Money money)
    {
        _money = money;
    }

    public void Initialize()
    {
        LoadSkins();
    }

    private void OnDestroy()
    {
        // Clears subscribers so listeners are not kept referenced by this destroyed shop, and
        // leaves the static SkinItem event once for each time LoadSkins joined it.
        SkinChanged = null;
        for (int i = 0; i < _allSkins.Count; i++)
        {
            SkinItem.SkinChanged -= RaiseSkinChangedEvent;
        }
    }
    
    private void LoadSkins()
    {
        for (int i = 0; i < _allSkins.Count; i++)
        {
            SkinItem skinItem = Instantiate(_skinItemPrefab, _spawnpointOfSkinsItem.transform).GetComponent<SkinItem>();
            skinItem.Skin = _allSkins[i];
            // The shop joins the static event once per item, so with three skins a single
            // selection runs RaiseSkinChangedEvent three times.
            SkinItem.SkinChanged += RaiseSkinChangedEvent;
            skinItem.InitializeMoney(_money);
            skinItem.InitializeItem(_allSkins[i]);
        }
    }

    private void RaiseSkinChangedEvent(Skin skin)
    {
        SkinChanged?.Invoke(skin);
        // IndexOf gives -1 for a skin that is not in _allSkins, and that -1 is what gets saved.
        Saver.SaveSelectedCurrentSkin(_allSkins.IndexOf(skin));
    }
    
    [ContextMenu("DeleteAllPlayerPrefs")]
    public void DeleteAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        // Reloading the active scene makes every object start again from the emptied prefs.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Debug.LogWarning("Все PlayerPrefs удалены");
    }

    public Skin GetSkinByIndex(int index)
    {
        return _allSkins[index];
    }
}
