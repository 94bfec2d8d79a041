/*
 * Plays a three-claw slash: Awake caches each claw's authored size, OnSpawned zeroes the heights,
 * restores alpha and runs a DOTween sequence that regrows, sparks and fades the claws, and
 * OnDespawned zeroes the heights again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class ArcaneClawsScript : MonoBehaviour
{
    [SerializeField] RectTransform claw1RT, claw2RT, claw3RT;
    [SerializeField] Image claw1, claw2, claw3;
    [SerializeField] ParticleSystem particle1, particle2, particle3;
    [SerializeField] ParticleSystem blackSparks1, blackSparks2, blackSparks3;
    /// <summary>
    /// Authored sizes, read once in Awake; each later reset keeps the width and only zeroes the
    /// height.
    /// </summary>
    private Vector2 sizeClaw1, sizeClaw2, sizeClaw3;
    private void Awake()
    {
        sizeClaw1 = claw1RT.sizeDelta;
        sizeClaw2 = claw2RT.sizeDelta;
        sizeClaw3 = claw3RT.sizeDelta;
    }
    void OnSpawned()
    {


        gameObject.transform.localScale = new Vector3(1, 1, 1);
        // Alpha goes back to 1 because the previous run's fade left each claw at 0.
        claw1.color = new Color(claw1.color.r, claw1.color.g, claw1.color.b, 1);
        claw2.color = new Color(claw2.color.r, claw2.color.g, claw2.color.b, 1);
        claw3.color = new Color(claw3.color.r, claw3.color.g, claw3.color.b, 1);

        claw1RT.sizeDelta = new Vector2(sizeClaw1.x, 0);
        claw2RT.sizeDelta = new Vector2(sizeClaw2.x, 0);
        claw3RT.sizeDelta = new Vector2(sizeClaw3.x, 0);

        particle1.Play();
        particle2.Play();
        particle3.Play();

        Sequence s = DOTween.Sequence();
        // The size tweens start here but are not appended to the sequence, so only the 0.15 s
        // interval delays what follows: sparks, fade and particle stop all fire at 0.15 s while
        // the 0.25 s growth is still running.
        s.AppendCallback(() => { claw1RT.DOSizeDelta(sizeClaw1, 0.25f); claw2RT.DOSizeDelta(sizeClaw2, 0.25f); claw3RT.DOSizeDelta(sizeClaw3, 0.25f); });
        s.AppendInterval(0.15f);
        s.AppendCallback(() => { blackSparks1.Play(); blackSparks2.Play(); blackSparks3.Play(); });

        s.AppendCallback(() => { claw1.DOFade(0, 0.3f); claw2.DOFade(0, 0.3f); claw3.DOFade(0, 0.3f); });
        s.AppendCallback(() => { particle1.Stop(); particle2.Stop(); particle3.Stop(); });
        s.AppendInterval(.2f);
        s.Play();
    }

    void OnDespawned()
    {
        claw1RT.sizeDelta = new Vector2(sizeClaw1.x, 0);
        claw2RT.sizeDelta = new Vector2(sizeClaw2.x, 0);
        claw3RT.sizeDelta = new Vector2(sizeClaw3.x, 0);
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

}
