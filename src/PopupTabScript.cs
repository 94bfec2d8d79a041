/*
 * One popup tab: selecting it swaps the tab bar sprite and shows or hides the tab's scroll
 * content.
 */
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupTabScript : MonoBehaviour
{
    [SerializeField] private PopupScrollContent scrollContent;
    [SerializeField] private Image  tabBarImage;
    
    
    public void Initialize(int i)
    {
    }

    public void Select(bool active, Sprite sprite)
    {
        tabBarImage.sprite = sprite;
        scrollContent.SetActive(active);
    }
}
