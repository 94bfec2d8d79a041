/*
 * Fills a grid with one button for each game product and each IAP product in the IAP system,
 * skipping the IAP product named SpecialOffer1. It then widens the cells so the configured number
 * of columns fills the panel. The sizing waits until end of frame, so the RectTransform has its
 * layout size before the column width is computed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using QuataVik;
using DG.Tweening;

public class ProductsPanelScript : MonoBehaviour
{
    private RectTransform rt;
    [SerializeField] private GameProductButton gameProductButtonPrefab;
    [SerializeField] private IAPProductButton IAPProductButtonPrefab;
    [SerializeField] private GridLayoutGroup grid;

    void Start()
    {
        rt = GetComponent<RectTransform>();

        foreach (var config in QuataVik.IAPSystem.Instance.gameProducts)
        {

            GameProductButton productPanel = GameObject.Instantiate(gameProductButtonPrefab);
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the new parent.
            productPanel.transform.SetParent(transform, false);
            productPanel.Initialize(config);
        }

        foreach (var config in QuataVik.IAPSystem.Instance.IAPProducts)
        {
            if (config.name != "SpecialOffer1")
            {
                IAPProductButton productPanel = GameObject.Instantiate(IAPProductButtonPrefab);
                productPanel.transform.SetParent(transform, false);
                productPanel.Initialize(config);
            }
        }

        StartCoroutine("UpdateSize");
    }

    IEnumerator UpdateSize()
    {
        yield return new WaitForEndOfFrame();

        // Example: width 900, 3 columns and spacing 10 give (900 - 2*10)/3 = 293.3 per cell.
        float size_x = (rt.sizeDelta.x - ((grid.constraintCount - 1) * grid.spacing.x)) / grid.constraintCount;
        grid.cellSize = new Vector2(size_x, grid.cellSize.y);
    }
}
