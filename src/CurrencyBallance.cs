/*
 * Keeps this GameObject's Text showing the currency balance: it writes the balance once in Start,
 * then again on each onBalanceChanged event until OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyBallance : MonoBehaviour
{

    void Start()
    {
        UpdateBalance();
        CurrencyController.onBalanceChanged += OnBalanceChanged;

    }

    void UpdateBalance()
    {

        this.gameObject.SetText(CurrencyController.GetBalance().ToString());

    }

    void OnBalanceChanged()
    {
        UpdateBalance();
    }

    private void OnDestroy()
    {
        CurrencyController.onBalanceChanged -= OnBalanceChanged;
    }
}
