/*
 * Deactivates its game object on Awake unless the game runs on the configured runtime platform.
 */
using UnityEngine;

public class PlatformSpecific : MonoBehaviour
{
    [SerializeField] RuntimePlatform platform;
    private void Awake()
    {
        if(Application.platform != platform)
        {
            gameObject.SetActive(false);
        }
    }
}
