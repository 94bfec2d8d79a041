using UnityEngine;

/// <summary>
/// The skills tab: one SkillButton per skill config, stacked in this panel.
/// </summary>
public class SkillPanelScript : MonoBehaviour
{
    [SerializeField] private SkillButton skillButtonPrefab;
    [SerializeField] private float buttonHeight = 220;

    private int buttonsCount;

    /// <summary>
    /// Builds the buttons on the first call only (each keeps itself up to date), then fits the
    /// panel's height to them so the tab's size fitter can follow.
    /// </summary>
    public void UpdateSize()
    {
        if (buttonsCount == 0)
        {
            foreach (SkillConfig config in SkillRegistryHelper.Registry().skills)
            {
                SkillButton button = Instantiate(skillButtonPrefab);
                button.transform.SetParent(transform, false);
                button.Initialize(config);
                buttonsCount++;
            }
        }

        RectTransform rt = GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, buttonHeight * buttonsCount);
    }
}
