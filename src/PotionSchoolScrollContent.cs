/*
 * Builds the school upgrade list: the content height is set first, then an upgrade panel is
 * instantiated and initialized for each school except the None type.
 */
using UnityEngine;
using TMPro;

public class PotionSchoolScrollContent : MonoBehaviour
{

    [SerializeField] private SpellSchoolUpgradePanel spellSchoolUpgradePanel;
    [SerializeField] private RectTransform scrollContent;
    // Use this for initialization
    void Start()
    {
        // The height counts every school, None included, so 4 schools give 500 units.
        scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, 125 * SpellRegistryHelper.SchoolRegistry().schools.Count);

        foreach (SpellSchoolUpgradeConfig p in SpellRegistryHelper.SchoolRegistry().schools)
        {
            if (p.type.Equals(SpellSchoolType.None))
            {
                continue;
            }

            SpellSchoolUpgradePanel panel = Instantiate(spellSchoolUpgradePanel);
            panel.transform.SetParent(scrollContent, false);
            panel.Initialize(p);
        }
    }
}
