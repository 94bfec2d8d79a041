/*
 * Button that shrinks while pressed and runs its onClick event. In normal mode it scales down on
 * press and invokes onClick at the end of the frame after a click. In repetitive mode a held press
 * invokes onClick over and over, faster each time, until release or exit calls Stop. Release also
 * raises onStop, but exit does not.
 */
using DG.Tweening;
using QuataVik;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ScaleDownButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField] private bool repetitive = false;
    [SerializeField] float scaleDown = 0.925f;
    [SerializeField] float timeScaleDown = 0.1f;
    [SerializeField] float timeScaleUp = 0.1f;
    public UnityEvent onClick;

    public bool interactable = true;
    bool upgrading = false;

    public OnStop onStop;
    public delegate void OnStop();


    /// <summary>
    /// Repeat delay in seconds: waitTime starts at 0.15, Stop resets it to this 0.2, and each
    /// repeat takes off speedIncrement down to limitWaitTime.
    /// </summary>
    float defaultWaitTime = 0.2f;
    float limitWaitTime = 0.04f;

    float waitTime = 0.15f;
    float speedIncrement = 0.01f;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (interactable)
        {
            Audio.Instance.PlayEffect("button");
            if (repetitive)
            {
                // Initial down press
                upgrading = true;
                StartCoroutine("UpgradeRoutine");
            }
            else
            {
                transform.DOScale(scaleDown, timeScaleDown);
            }
        }
    }

    /// <summary>
    /// On long pressing...
    /// 1) invokes the Action
    /// 2) increases the speed
    /// 3) repeats
    /// </summary>
    /// <returns></returns>
    IEnumerator UpgradeRoutine()
    {
        transform.DOScale(scaleDown, timeScaleDown);

        while (upgrading)
        {
            Audio.Instance.PlayEffect("button");
            // Example: after Stop the first repeat waits 0.19 s, the next 0.18 s, and the wait
            // reaches the 0.04 s floor after sixteen repeats.
            waitTime = (waitTime - speedIncrement < limitWaitTime) ? limitWaitTime : waitTime - speedIncrement;
            onClick.Invoke();
            UpgradeAnimation();

            yield return new WaitForSeconds(waitTime);
        }
    }

    void UpgradeAnimation()
    {
        Sequence seq = DOTween.Sequence();

        // Each bounce splits the current wait into a shrink half and a grow half, so it ends as
        // the next repeat starts.
        seq.Append(transform.DOScale(scaleDown, (waitTime) / 2)).SetEase(Ease.InSine);
        seq.Append(transform.DOScale(1f, (waitTime) / 2)).SetEase(Ease.OutSine);
        seq.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (interactable)
        {
            Stop();

            if (onStop != null) { onStop(); }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (interactable)
        {
            Stop();
        }
    }

    public void Stop()
    {
        upgrading = false;
        waitTime = defaultWaitTime;
        // Stopping by name matches the coroutine started by name; the scale returns to 1 in both
        // modes.
        StopCoroutine("UpgradeRoutine");
        transform.DOScale(1f, timeScaleUp);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (interactable) {
            // Repetitive buttons ignore the click, since the held routine already invoked onClick.
            if (!repetitive)
            {
                StartCoroutine("OnClickDelay");
            }
        }
    }

    IEnumerator OnClickDelay()
    {
        yield return new WaitForEndOfFrame();
        onClick.Invoke();
    }
}
