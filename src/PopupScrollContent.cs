/*
 * Shows or hides popup scroll content by toggling its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PopupScrollContent : MonoBehaviour
{

    public PopupScrollContent()
    {
    }

    public void SetActive(bool active)
    {
        // Deactivating also hides all child objects.
        this.gameObject.SetActive(active);
    }

}
