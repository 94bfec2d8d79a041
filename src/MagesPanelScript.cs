/*
 * Fills this object with one MageButton for each registered mage config except any named
 * "EmptyMage", initializing each button before parenting it without keeping its world position.
 */
using QuataVik;
using UnityEngine;

public class MagesPanelScript : MonoBehaviour
{
    [SerializeField] private MageButton mageButtonPrefab;
    
    private void Start()
    {
        foreach (MageConfig c in MageRegistry.Registry().configs)
        {
            if (c.mageName != "EmptyMage")
            {
                MageButton b = Instantiate(mageButtonPrefab);
                b.Initialize(c);
                b.transform.SetParent(transform, false);
            }
        }
    }
}
