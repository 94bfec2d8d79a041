/*
 * Shows a rising, fading label with particles for three seconds, then resets; Activate starts the
 * routine only when none is running, and Deactivate clears the flag, returns the label to its
 * start position and stops the particles.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class BoardEffect : MonoBehaviour
{
    [SerializeField] CanvasGroup labelCanvas;
    [SerializeField] List<ParticleSystem> particles;
    private bool isPlaying;

    private Vector2 startingPosition;
    private RectTransform rectT;
    private void Start()
    {
        rectT = labelCanvas.gameObject.GetComponent<RectTransform>();
        startingPosition = rectT.anchoredPosition;
    }
    public void Activate()
    {
        if (!isPlaying)
        {
            // The coroutine is started by name, so renaming the method requires changing this
            // string.
            StartCoroutine("BloodLustEffectRoutine");
        }
    }

    IEnumerator BloodLustEffectRoutine()
    {
        isPlaying = true;
        Sequence seq = DOTween.Sequence();
        seq.Append(labelCanvas.DOFade(1, 0.2f)); seq.Append(labelCanvas.DOFade(0, 3));
        seq.Play();
        // Moves up 70 units over 3 s, matching the wait below, so Deactivate snaps the label back
        // just as the move ends.
        rectT.DOAnchorPosY(rectT.anchoredPosition.y + 70, 3);
        foreach (ParticleSystem particle in particles)
        {
            particle.Play();
        }
        yield return new WaitForSeconds(3);
        Deactivate();
    }

    public void Deactivate()
    {
        isPlaying = false;
        rectT.anchoredPosition = startingPosition;
        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
        }
    }

}
