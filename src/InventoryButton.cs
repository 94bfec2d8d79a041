/*
 * Has no members of its own; all behaviour comes from BottomBarButton.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using QuataVik;

public class InventoryButton : BottomBarButton
{
}
