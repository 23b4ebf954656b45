/*
 * On Start, fills this Text with the billing price, treating the text set in the editor as a
 * format string such as "Buy for {0}".
 */
using Cars;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class PriceText : MonoBehaviour
{
    private string text;

    private void Start()
    {
        text = GetComponent<Text>().text;
        RefreshPrice();
    }

    private void RefreshPrice()
    {
        GetComponent<Text>().text = string.Format(text, Billing.instance.GetPrice());
    }
}
