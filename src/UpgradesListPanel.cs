using UnityEngine;

/// <summary>
/// No members; the component can be attached but does nothing.
/// </summary>
public class UpgradesListPanel : MonoBehaviour {

}
