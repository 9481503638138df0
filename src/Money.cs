/*
 * Keeps the coin balance and raises MoneyChanged with each new value. Each collected coin adds its
 * amount through Coin's static event, and Saver invokes MoneyInitialized after loading.
 */
using System;
using UnityEngine;

public class Money
{
    public Action MoneyInitialized;

    private int _currentAmountOfMoney;

    public event Action<int> MoneyChanged;

    public int CurrentAmountOfMoney
    {
        get
        {
            return _currentAmountOfMoney;
        }
        private set 
        { 

            // Negative results become zero; for example, 3 minus a price of 5 yields 0, not -2.
            _currentAmountOfMoney = value >= 0 ? value : 0;
            MoneyChanged?.Invoke(_currentAmountOfMoney);
        }
    }

    public Money()
    {
        Coin.CoinCollected += AddMoney;
    }
    ~Money()
    {
        Coin.CoinCollected -= AddMoney;
    }

    public void DecreaseMoney(int amount)
    {
        CurrentAmountOfMoney -= amount;
    }

    public void AddMoney(int amount)
    {
        CurrentAmountOfMoney += amount;
    }

    public void SetMoney(int amount)
    {
        CurrentAmountOfMoney = amount;
    }
}
