/*
 * Static DOTween helpers for UI text, pooled floating currency labels, panels and characters. Most
 * start their tweens at once, and some return the Sequence so callers can chain, kill or wait on
 * it. Floating labels come from and go back to the UIEffects pool, while IncreaseAndFadeOutText
 * and, by default, HideBouncingAnimation destroy their object when their last tween ends.
 */
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace QuataVik
{
    public class DOTWeenAnimations
    {
        public static void IncreaseAndFadeOutText(TextMeshProUGUI tmpro)
        {
            // The fade ends at 0.8 s and the rise at 0.9 s, so the 1 s scale sequence finishes
            // last and the destroy in its OnComplete runs after all three.
            tmpro.DOFade(0f, .8f);
            tmpro.transform.DOMoveY(tmpro.transform.position.y + .4f, .9f);

            Sequence seq = DOTween.Sequence().OnComplete(() =>
            {
                Object.Destroy(tmpro.transform.gameObject);
            });

            seq.Append(tmpro.transform.DOScale(1.75f, 1f));
            seq.Play();
        }

        public static Sequence ShowEnlarge(Transform t, float startingDelay = 0, bool isLooping = false)
        {
            // -1 makes DOTween repeat the sequence forever; each pass is the start delay plus four
            // 0.25 s steps, e.g. 1.5 s with a 0.5 s delay.
            int loops = isLooping ? -1 : 0;
            Sequence seq = DOTween.Sequence().SetLoops(loops);
            seq.AppendInterval(startingDelay);
            seq.Append(t.DOScale(1.2f, 0.25f));
            seq.Append(t.DOScale(1.0f, 0.25f));
            seq.Append(t.DOScale(1.2f, 0.25f));
            seq.Append(t.DOScale(1.0f, 0.25f));
            seq.Play();
            return seq;
        }

        /// <summary>
        /// There is no Play call here; one pass lasts the interval plus four durations, e.g.
        /// interval 1 and duration 0.2 give 1.8 s.
        /// </summary>
        public static Sequence Pulse(Transform transform, float scaleUp, float duration, float interval, int loops)
        {
            Sequence pulse = DOTween.Sequence().SetLoops(loops);
            pulse.AppendInterval(interval);
            pulse.Append(transform.DOScale(scaleUp, duration));
            pulse.Append(transform.DOScale(1f, duration));
            pulse.Append(transform.DOScale(scaleUp, duration));
            pulse.Append(transform.DOScale(1f, duration));
            return pulse;
        }

        public static void CreateCurrencyFloatingAnimation(Transform labelGO, Vector2 position, CurrencyType type, double amount, bool isCrit = false)
        {
            position = new Vector2(position.x, position.y + 0.6f);

            TextMeshPro label = PoolManager.Pools["UIEffects"].Spawn(labelGO).GetComponent<TextMeshPro>();
            label.transform.SetPositionAndRotation(position, Quaternion.identity);

            float yJumpPower = .2f;
            float duration = .4f;

            label.text = Wallet.Instance.GetCurrencyIconAssets60ToString(type) + BigNumberHelper.ToString(amount);

            // The Type_2 currency gets a larger label, a higher jump and twice the duration.
            if (type == CurrencyType.Type_2)
            {
                yJumpPower = .75f;
                label.DOScale(1.5f, 0f);
                duration = .8f;
            }

            if (isCrit)
            {
                label.DOScale(1.1f, 0f);
                label.color = Color.red;
            }

            // The target keeps x and z and rises by the jump power, e.g. 0.2 units for a normal
            // label; DOJump adds one 0.1-unit arc on the way.
            Vector3 targetPos = new Vector3(label.transform.position.x, label.transform.position.y + yJumpPower, label.transform.position.z);

            // Fades only to 0.4 alpha, because the label is despawned rather than faded out fully.
            label.DOFade(0.4f, duration).SetEase(Ease.InQuad);

            label.transform.DOJump(targetPos, 0.1f, 1, duration, false).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                // Despawns only if still spawned. Alpha, colour and scale are restored so the next
                // spawn starts opaque, white and at normal size.
                if (PoolManager.Pools["UIEffects"].IsSpawned(label.transform))
                {
                    label.DOFade(1f, 0f);
                    label.DOColor(Color.white, 0f);
                    label.DOScale(1f, 0f);
                    PoolManager.Pools["UIEffects"].Despawn(label.transform);
                }               
            }).Play();
        }

        /// <summary>
        /// The panel fades in over 0.25 s while its scale pops to 1.1 and settles at 1.0 in the
        /// same 0.25 s.
        /// </summary>
        public static void ShowBouncingAnimation(CanvasGroup canvas, GameObject gameobject)
        {
            Sequence showingAnim = DOTween.Sequence();
            showingAnim.Append(canvas.DOFade(1f, 0.25f));
            showingAnim.Play();

            Sequence scalingDownAnim = DOTween.Sequence();
            scalingDownAnim.Append(gameobject.transform.DOScale(1.1f, 0.1f));
            scalingDownAnim.Append(gameobject.transform.DOScale(1.0f, 0.15f));
            scalingDownAnim.Play();
        }

        public static Sequence HideBouncingAnimation(CanvasGroup canvas, GameObject gameobject, bool destroy = true)
        {
            Sequence hidingAnim = DOTween.Sequence();
            // The 0.1 s delay plus the 0.15 s fade end together with the 0.25 s scale sequence.
            hidingAnim.AppendInterval(0.1f);
            hidingAnim.Append(canvas.DOFade(0f, 0.15f));
            hidingAnim.Play();

            // Only this scale sequence is returned, so callers waiting on it see the end of the
            // whole hide; with destroy false the object stays at alpha 0 and 0.96 scale.
            Sequence scalingDownAnim = DOTween.Sequence().OnComplete(()=>
            {
                if(destroy)Object.Destroy(gameobject);
            });
            scalingDownAnim.Append(gameobject.transform.DOScale(1.1f, 0.1f));
            scalingDownAnim.Append(gameobject.transform.DOScale(0.96f, 0.15f));
            scalingDownAnim.Play();

            return scalingDownAnim;
        }

        public static void EnemyGeneration(Transform t)
        {
            float minScaleX = 0.7f;
            float maxScaleY = 1.3f;

            float secondScaleX = 0.85f;
            float secondScaleY = 1.05f;

            Sequence effect = DOTween.Sequence();
            // Z scale is set to 0 in each step; the four 0.075 s squash-and-stretch steps take 0.3
            // s before the idle animation starts.
            effect.Append(t.DOScale(new Vector3(minScaleX, maxScaleY, 0), 0.075f));
            effect.Append(t.DOScale(new Vector3(1, 1, 0), 0.075f));
            effect.Append(t.DOScale(new Vector3(secondScaleX, secondScaleY, 0), 0.075f));
            effect.Append(t.DOScale(new Vector3(1, 1, 0), 0.075f));
            effect.AppendCallback(() => 
            {
                CharacterMovementAnimation(t);
            });
            effect.Play();
        }

        public static void CharacterMovementAnimation(Transform t)
        {
            float scaleUpY = 1.05f;

            // Yoyo with -1 loops grows Y to 1.05 over 1.4 s and back again without end.
            Sequence seq = DOTween.Sequence().SetLoops(-1, LoopType.Yoyo);
            seq.Append(t.DOScaleY(scaleUpY, 1.4f));
            seq.Play();
        }

        public static Sequence BounceAnimation(Transform t)
        {
            // The start height is read at call time, so a bounce started mid-bounce returns to the
            // raised height.
            float originalY = t.position.y;

            Sequence bounce = DOTween.Sequence();
            bounce.Append(t.DOMoveY(originalY + 0.1f, 0.1f));
            bounce.Append(t.DOMoveY(originalY, 0.1f));
            bounce.Play();

            return bounce;
        }
    }
}
