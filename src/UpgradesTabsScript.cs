/*
 * Switches the upgrades screen between a skills tab and a bestiary tab, and opens on skills in
 * Start. Each switch shows one panel, hides the other, flips the tab visuals, sets the heading
 * text and resizes the active panel. It then restarts the content size fitter for one frame so the
 * layout is recomputed.
 */
using QuataVik;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradesTabsScript : MonoBehaviour
{
    [SerializeField]
    private TabScript skillTab = null;
    [SerializeField]
    private TabScript enemiesTab = null;
    [SerializeField]
    private ContentSizeFitter fitter = null;
    [SerializeField]
    private SkillPanelScript skillPanel = null;
    [SerializeField]
    private EnemiesPanelScript enemiesPanel = null;
    [SerializeField]
    private TextMeshProUGUI descriptionLabel = null;
    [SerializeField]
    private GameObject multiplier = null;

    private void Start()
    {
        ShowSkills();
    }

    public void ShowSkills()
    {
        skillPanel.gameObject.SetActive(true);
        enemiesPanel.gameObject.SetActive(false);
        multiplier.gameObject.SetActive(true);
        skillTab.TabOn();
        enemiesTab.TabOff();
        skillPanel.UpdateSize();
        descriptionLabel.text = "<size=25>Upgrade your skills!</size>";
        // Started by name, so renaming the coroutine method stops it without a compile error.
        StartCoroutine("UpdateSizeFitterRoutine");
    }

    public void ShowBestiary()
    {
        skillPanel.gameObject.SetActive(false);
        enemiesPanel.gameObject.SetActive(true);
        multiplier.gameObject.SetActive(false);
        skillTab.TabOff();
        enemiesTab.TabOn();
        enemiesPanel.UpdateSize();
        descriptionLabel.text = "<size=25>Kill enemies and research upgrades!</size>";
        StartCoroutine("UpdateSizeFitterRoutine");
    }

    private IEnumerator UpdateSizeFitterRoutine()
    {
        // Disabling the fitter and re-enabling it after the frame ends makes it lay out again with
        // the newly active panel.
        fitter.enabled = false;
        yield return new WaitForEndOfFrame();
        fitter.enabled = true;
    }
}
