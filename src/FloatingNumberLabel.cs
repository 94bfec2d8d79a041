/*
 * Resets the pooled label's colour to white on spawn and despawn, clearing earlier tints.
 */
using DG.Tweening;
using MonsterLove.StateMachine;
using TMPro;
using UnityEngine;

public class FloatingNumberLabel : MonoBehaviour
{
    [SerializeField] TextMeshPro label;

    void OnSpawned()
    {
        label.color = Color.white;
    }
    void OnDespawned()
    {
        label.color = Color.white;
    }
}
