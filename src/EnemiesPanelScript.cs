using System.Collections.Generic;
using QuataVik;
using UnityEngine;

/// <summary>
/// The bestiary tab: a WeaknessPanel for each upgrade of each enemy, bought with gems.
/// </summary>
public class EnemiesPanelScript : MonoBehaviour
{
    [SerializeField] private WeaknessPanel weaknessPanelPrefab;
    [SerializeField] private float panelHeight = 150;

    public const double upgradePrice = 50;

    private List<WeaknessPanel> panels = new List<WeaknessPanel>();
    private List<EnemyConfig> panelEnemies = new List<EnemyConfig>();

    /// <summary>
    /// Builds the rows on the first call, then refreshes every row and fits the panel's height to
    /// them.
    /// </summary>
    public void UpdateSize()
    {
        if (panels.Count == 0)
        {
            foreach (EnemyConfig config in EnemyRegistryHelper.AllEnemies())
            {
                int index = 0;

                foreach (EnemyUpgrade upgrade in PersistentDataSync.Instance.GameData().enemiesData.GetEnemyData(config).upgrades)
                {
                    WeaknessPanel panel = Instantiate(weaknessPanelPrefab);
                    panel.transform.SetParent(transform, false);
                    panel.index = index;
                    panel.GetComponentInChildren<ScaleDownButton>().onClick.AddListener(() => Buy(config, panel.index));
                    panels.Add(panel);
                    panelEnemies.Add(config);
                    index++;
                }
            }
        }

        UpdateViews();

        RectTransform rt = GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, panelHeight * panels.Count);
    }

    private void UpdateViews()
    {
        for (int i = 0; i < panels.Count; i++)
        {
            EnemyData data = PersistentDataSync.Instance.GameData().enemiesData.GetEnemyData(panelEnemies[i]);
            panels[i].UpdateView(panelEnemies[i], data.upgrades[panels[i].index]);
        }
    }

    /// <summary>
    /// Every row is refreshed after a purchase, since the gems left change what each can afford.
    /// </summary>
    private void Buy(EnemyConfig config, int index)
    {
        if (Wallet.Instance.TryPurchase(CurrencyType.Type_2, upgradePrice))
        {
            PersistentDataSync.Instance.GameData().enemiesData.GetEnemyData(config).upgrades[index].level++;
            UpdateViews();
        }
    }
}
