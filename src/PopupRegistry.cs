/*
 * Asset holding the popup prefabs that NavigationPopup looks up by name.
 */
using System.Collections.Generic;
using UnityEngine;
using QuataVik;

public class PopupRegistry : ScriptableObject {

	public List<Popup> popups;

}
