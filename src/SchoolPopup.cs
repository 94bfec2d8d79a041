using UnityEngine;
using QuataVik;

/// <summary>
/// No members of its own; relies entirely on Popup.
/// </summary>
public class SchoolPopup : Popup {

}
