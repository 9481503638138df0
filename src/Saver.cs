/*
 * Saves and restores progress in PlayerPrefs: the owned-skin dictionary as JSON, coins, the
 * selected skin index and the best score. The injected constructor stores Money, Shop, Score and
 * SkinChanger in static fields that the static methods use, so LoadConfig works only after an
 * instance exists. Coins are saved on every MoneyChanged.
 */
using System.Collections.Generic;
using System.Text.Json;

using UnityEngine;

using Zenject;

public class Config
{
    /// <summary>
    /// Maps skin names to ownership; it starts with Default owned, and LoadConfig replaces the
    /// whole dictionary with the saved one, or with Default alone when nothing is saved.
    /// </summary>
    public static Dictionary<string, bool> AvailableSkins = new() { { "Default", true} };
}

public class Saver
{
    private static string _jsonAvailableSkins;

    private static Money _money;
    private static Shop _shop;
    private static Score _score;

    private static Skin _lastSavedSkin;
    private static SkinChanger _skinChanger;

    private const string _keyAvailableSkins = "ConfigData_AvailableSkins";
    private const string _keyMoney = "ConfigData_Money";
    private const string _keyCurrentSkin = "ConfigData_CurrentSkin";
    private const string _keyMaxScore = "ConfigData_MaxScore";

    [Inject]
    public Saver(Money money, SkinChanger skinChanger, Shop shop, Score score)
    {
        _money = money;
        _skinChanger = skinChanger;
        _shop = shop;
        _score = score;
        _money.MoneyChanged += SaveCoins;
    }
    ~Saver()
    {
        _money.MoneyChanged -= SaveCoins;
    }

    public static void SaveAvailableSkinsConfig()
    {
        _jsonAvailableSkins = JsonSerializer.Serialize(Config.AvailableSkins);
        PlayerPrefs.SetString(_keyAvailableSkins, _jsonAvailableSkins);
    }

    public static void SaveSelectedCurrentSkin(int indexOfSkin)
    {
        PlayerPrefs.SetInt(_keyCurrentSkin, indexOfSkin);
    }

    public void SaveCoins(int amountOfMoney)
    {
        PlayerPrefs.SetInt(_keyMoney, amountOfMoney);
    }

    public static void SaveMaxScore(int maxScore)
    {
        PlayerPrefs.SetInt(_keyMaxScore, maxScore);
    }

    public static void LoadConfig()
    {
        _jsonAvailableSkins = PlayerPrefs.GetString(_keyAvailableSkins);
        if (_jsonAvailableSkins != "")
        {
            Config.AvailableSkins = JsonSerializer.Deserialize<Dictionary<string, bool>>(_jsonAvailableSkins);
        }
        else
        {
            Config.AvailableSkins = new() { { "Default", true} };
        }

        // Missing integer keys read as 0, so a first run starts with no coins, a best score of 0
        // and skin index 0.
        _money.SetMoney(PlayerPrefs.GetInt(_keyMoney));
        // SetMoney already fires MoneyChanged, so SaveCoins writes the loaded value straight back
        // before this runs.
        _money.MoneyInitialized?.Invoke();
        // MaxScore's setter accepts only larger values and saves them again.
        _score.MaxScore = PlayerPrefs.GetInt(_keyMaxScore);

        LoadLastSavedCurrentSkin();
    }

    private static void LoadLastSavedCurrentSkin()
    {
        int IndexOfSkin = PlayerPrefs.GetInt(_keyCurrentSkin);
        _lastSavedSkin = _shop.GetSkinByIndex(IndexOfSkin);
        _skinChanger.SetSkin(_lastSavedSkin);
    }

    public static Skin GetLastSavedSkin()
    {
        return _lastSavedSkin;
    }
}
