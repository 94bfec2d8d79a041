using UnityEngine;
using View.Bar;

/// <summary>
/// Gives the bottom bar its slide view. It lives with the scene's UI, so a reloaded scene's bar
/// takes over from the last one instead of being destroyed as a duplicate.
/// </summary>
public class NavigationBarController : MonoBehaviour
{
    public static NavigationBarController Instance { get; private set; }

    public SlideView slideView;

    private void Awake()
    {
        Instance = this;
    }
}
