/*
 * Plays a one-shot stomp on each spawn. The foot image starts 200 units above its resting local
 * position and drops back in 0.05s, holds for 0.3s, then fades out over 0.2s. Meanwhile the shadow
 * fades to 0.4 alpha, holds, and fades away, and three particle systems play. OnDespawned puts the
 * foot back at the recorded rest position so the next spawn starts from it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GiantStompScript : MonoBehaviour {

    [SerializeField]
    private Image feet;
    [SerializeField]
    private Image shadow;
    [SerializeField]
    private ParticleSystem crashEffect;
    [SerializeField]
    private ParticleSystem rocksParticle;
    [SerializeField]
    private ParticleSystem rocksParticle2;

    Vector2 feetPosition;

	void OnSpawned ()
    {
        this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        // The rest position is recorded before the offset, and both the drop tween and OnDespawned
        // rely on it.
        feetPosition = feet.transform.localPosition;
        // For example, a resting y of 0 starts the foot at 200, which the drop sequence then
        // tweens back to 0.
        feet.transform.localPosition = new Vector3(feet.transform.localPosition.x, feet.transform.localPosition.y + 200f, feet.transform.localPosition.z);

        Sequence shadowSequence = DOTween.Sequence();
        shadowSequence.Append(shadow.DOFade(0.4f, 0.1f));
        shadowSequence.AppendInterval(0.3f);
        shadowSequence.Append(shadow.DOFade(0f, 0.3f));
        shadowSequence.Play();
        // The foot is made visible almost at once, because the previous drop sequence ended by
        // fading it to 0.
        feet.DOFade(1f, 0.025f);

        crashEffect.Play();
        rocksParticle.Play();
        rocksParticle2.Play();

        Sequence dropFootSequence = DOTween.Sequence();
        dropFootSequence.Append(feet.transform.DOLocalMoveY(feetPosition.y, 0.05f));
        dropFootSequence.AppendInterval(0.3f);
        dropFootSequence.Append(feet.DOFade(0f, 0.2f));
        dropFootSequence.Play();
    }

    void OnDespawned()
    {
        feet.transform.localPosition = feetPosition;
        this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
