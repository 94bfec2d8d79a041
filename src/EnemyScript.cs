/*
 * Drives one enemy's view. It maps health onto the bar and, once started, calls the debuff
 * callback every 0.1 seconds for as long as the component's coroutines run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnemyScript : MonoBehaviour
{
    [SerializeField]
    private HealthBar healthBar;
    public Image enemyImage;
    public Image schoolResistanceIcon;
    
    public OnDebuffUpdate onDebuffUpdate;

    public void SetHealth(double currentHp, double initialHp)
    {
        healthBar.UpdateHealthBar((float) (currentHp / initialHp));
    }

    public void StartDebuffRoutine()
    {
        // Started by name, so StopCoroutine("DebuffRoutine") can end it.
        StartCoroutine("DebuffRoutine");
    }

    IEnumerator DebuffRoutine()
    {
        for(;;)
        {
            yield return new WaitForSeconds(0.1f);
            if(onDebuffUpdate != null)
                onDebuffUpdate();
        }
    }

    public delegate void OnDebuffUpdate();
}
