/*
 * Shows health by scaling the bar's width to the given fraction, and holds zero or negative values
 * at an empty bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{

    public void UpdateHealthBar(float percent)
    {
        if (percent > 0)
        {
            gameObject.transform.localScale = new Vector3(percent, 1, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(0, 1, 1);
        }
    }
}
