/*
 * Has no members of its own; all behaviour comes from BottomBarButton.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class HomeButton : BottomBarButton
{

}
