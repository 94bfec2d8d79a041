/*
 * Badge that is shown and hidden by toggling its own GameObject, and Awake deactivates it so it
 * starts hidden. IsActive reads activeSelf, so a hidden parent doesn't change its answer.
 */
using UnityEngine;
using TMPro;

public class NotificationPanel : MonoBehaviour
{
    private bool isActive;

    private void Awake()
    {
        DeActivate();
    }

    public void Activate()
    {
        if(transform.gameObject.activeSelf == false)
        {
            transform.gameObject.SetActive(true);
        }
    }

    public void DeActivate()
    {
        transform.gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return transform.gameObject.activeSelf;
    }
}
