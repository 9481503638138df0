/*
 * One shop entry for a skin: it shows the sprite, a lock overlay and a price or select label, and
 * its button either buys or selects the skin. Ownership is kept in Config.AvailableSkins, keyed by
 * skin name. InitializeMoney must run before BuySkin. A selection raises the static SkinChanged,
 * and every live item handles it in ReloadText, so all labels reset before the chosen item marks
 * itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    [SerializeField] private Image ImageOfSkin;
    [SerializeField] private GameObject IsUnlocked;
    [SerializeField] private TextMeshProUGUI PriceOfItem;
    [SerializeField] private Button BuyButton;
    [SerializeField] private TextMeshProUGUI JT;
    public Skin Skin;
    private Money _money;

    public static event Action<Skin> SkinChanged;

    private void Awake()
    {
        SkinChanged += ReloadText;
    }

    private void OnDestroy()
    {
        SkinChanged -= ReloadText;
    }

    //Метод для безопасной инициализации денег
    public void InitializeMoney(Money money)
    {
        _money = money;
    }

    //Загрузка данных 
    public void InitializeItem(Skin skin)
    {
        bool isThere;
        // isThere ends up false both when the name is missing and when it is stored as not owned,
        // so a new name is recorded as not owned.
        Config.AvailableSkins.TryGetValue(skin.name, out isThere);
        if (isThere == false)
        {
            Config.AvailableSkins[skin.name] = false;
        }

        ImageOfSkin.sprite = skin.Sprite;
        if (isThere && Config.AvailableSkins[skin.name])
        {
            IsUnlocked.SetActive(false);
            PriceOfItem.text = "Выбрать";
            BuyButton.onClick.AddListener(ChooseSkin);
        }
        else
        {
            IsUnlocked.SetActive(true);
            PriceOfItem.text = skin.GetPriceString();
            BuyButton.onClick.AddListener(BuySkin);
        }

        this.Skin = skin;
        //Для прогрузки выбранного скина
        if (Skin == Saver.GetLastSavedSkin())
        {
            ChooseSkin();
        }
        //Для интересной фишки
        if (skin.name == "Knight") JT.text = "УП --";
        if (skin.name == "Mage") JT.text = "УП ++";
        if (skin.name == "Archer2") JT.text = "УП +";
        if (skin.name == "Archer") JT.text = "УП -";
    }
    
    private void ReloadText(Skin skin)
    {
        if (Config.AvailableSkins[Skin.name])
        {
            PriceOfItem.text = "Выбрать";
            return;
        }
        PriceOfItem.text = Skin.GetPriceString();
    }
    
    public void BuySkin()
    {
        if(_money.CurrentAmountOfMoney >= Skin.Price)
        {
            Config.AvailableSkins[Skin.name] = true;
            InitializeItem(Skin);
            BuyButton.onClick.RemoveListener(BuySkin);
            BuyButton.onClick.AddListener(ChooseSkin);
            // Money is deducted only after ownership is recorded, and Saver then persists the
            // ownership table.
            _money.DecreaseMoney(Skin.Price);
            Saver.SaveAvailableSkinsConfig();
        }
    }
    
    public void ChooseSkin()
    {
        // The static event first runs ReloadText on every item, this one included, and only then
        // is this item's label set, so it keeps the selected text.
        SkinChanged?.Invoke(Skin);
        PriceOfItem.text = "Выбрано";
    }
}
