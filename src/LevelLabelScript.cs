using QuataVik;
using TMPro;
using UnityEngine;

/// <summary>
/// The level label; it pulses when a completed level raised the level.
/// </summary>
public class LevelLabelScript : MonoBehaviour
{
    public TextMeshProUGUI label;

    public void AnimateLevelUp()
    {
        DOTWeenAnimations.ShowEnlarge(label.transform);
    }
}
