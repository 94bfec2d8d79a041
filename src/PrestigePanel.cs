/*
 * Component with an empty Start and no behaviour of its own.
 */
using UnityEngine;

public class PrestigePanel : MonoBehaviour
{
    private void Start()
    {
    }
}
