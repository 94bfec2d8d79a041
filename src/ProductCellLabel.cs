/*
 * Holds a title label for a product cell, set through Initialize, and exposes its RectTransform.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ProductCellLabel : MonoBehaviour
{
    public RectTransform rt;
    [SerializeField] private TextMeshProUGUI titleLabel;

    public void Initialize(string title)
    {
        titleLabel.text = title;
    }
}
