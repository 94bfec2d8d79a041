/*
 * Two ways to hide a UI element: fade its canvas alpha or deactivate its object.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum UIDisableType
{
    canvasAlpha,
    objectInactive
}
