/*
 * Bottom bar button for the shop; it adds nothing to BottomBarButton.
 */
using UnityEngine;
using View.Bar;

public class ShopButton : BottomBarButton
{
}
