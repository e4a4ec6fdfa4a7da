/*
 * Shows one currency's balance in a Text and refreshes it whenever Wallet reports a change to that
 * currency code.
 */
using GALMEZA.Game.Shop.UI;
using GALMEZA.Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class WalletUIController : MonoBehaviour
{
    [SerializeField] private Text _currencyText;
    [SerializeField] string _currentCurrency = "GOLD";


    public void OnEnable()
    {
        // The text is refreshed on enable because changes made while disabled sent no update here.
        UpdateCurrency(_currentCurrency);
        Wallet.OnCurrencyChanged += UpdateCurrency;
    }

    public void OnDisable()
    {
        Wallet.OnCurrencyChanged -= UpdateCurrency;
    }

    public void UpdateCurrency(string currencyCode)
    {
        // Events for other currency codes are ignored, as is a missing Text.
        if (_currencyText && currencyCode == _currentCurrency)
        {
            _currencyText.text = Wallet.GetCurrency(_currentCurrency).ToString();
        }
    }

    private void Reset()
    {
        // On an editor reset, the Text is taken from this object first and then from its children.
        if (!_currencyText)
        {
            _currencyText = GetComponent<Text>();
        }

        if (!_currencyText)
        {
            _currencyText = GetComponentInChildren<Text>();
        }
    }

    public void AddValue()
    {
    }

    public void OpenShop()
    {
        GameUIManager.Instance.SetActiveController<ShopCanvasUIController>(true).
            SetActiveController<ShopMenuUIController>(true).
            CreateShopSlots();
    }
}
