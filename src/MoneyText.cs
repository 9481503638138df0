/*
 * Shows the Money balance in this object's TMP text, refreshing on every MoneyChanged and again
 * when MoneyInitialized fires after loading.
 */
using TMPro;
using UnityEngine;
using Zenject;

public class MoneyText : MonoBehaviour
{
    #region Injection

    private Money _money;

    [Inject]
    private void Construct(Money money)
    {
        _money = money;
    }
    #endregion
    private TMP_Text _moneyText;

    private void Awake()
    {
        _moneyText = GetComponent<TMP_Text>();
        // Writes the balance once right away, so the label is filled before any event fires.
        UpdateText(_money.CurrentAmountOfMoney);
        _money.MoneyChanged += UpdateText;
        _money.MoneyInitialized += OnMoneyInitialized;
    }
    private void OnDestroy()
    {
        _money.MoneyChanged -= UpdateText;
        _money.MoneyInitialized -= OnMoneyInitialized;
    }
    private void UpdateText(int currentAmountOfMoney)
    {
        _moneyText.text = $"{currentAmountOfMoney}";
    }
    private void OnMoneyInitialized()
    {
        UpdateText(_money.CurrentAmountOfMoney);
    }
}
