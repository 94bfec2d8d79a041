/*
 * Moves a touch effect under the finger. A press starts the particle system, each frame of a held
 * finger moves the object to the finger's world position, and release stops the particles.
 */
using Lean.Touch;

using UnityEngine;

public class FollowTouch : MonoBehaviour
{

    [SerializeField] ParticleSystem particle;
    TrailRenderer trail;


    // Start is called before the first frame update
    void Start()
    {
        trail = GetComponent<TrailRenderer>();

        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerSet += OnFingerSwipe;
        LeanTouch.OnFingerUp += OnFingerUp;
    }

    void OnDestroy()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerSwipe;
        LeanTouch.OnFingerUp -= OnFingerUp;
    }

    void OnFingerDown(LeanFinger finger)
    {
        particle.Play();
    }

    void OnFingerSwipe(LeanFinger finger)
    {
        Vector2 touchPosition = finger.GetWorldPosition(0f, null);
        transform.position = touchPosition;
    }

    void OnFingerUp(LeanFinger finger)
    {
        particle.Stop();
        // Clearing keeps the next touch from drawing a trail line from where this one ended.
        trail.Clear();
    }

}
