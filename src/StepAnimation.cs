/*
 * After startingDelay seconds, moves the object 10 units up from its starting local y and back,
 * 1.6 seconds each way, forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StepAnimation : MonoBehaviour {

	[SerializeField] float startingDelay;

	Vector2 startingPosition;

	void Start() {
		// The position is captured in Start, so the motion is relative to where the object sits at
		// that moment.
		startingPosition = transform.localPosition;
        StartCoroutine("AnimationRoutine");
	}

	IEnumerator AnimationRoutine() {
		yield return new WaitForSeconds(startingDelay);

		transform.DOLocalMoveY(startingPosition.y + 10, 1.6f, false).SetLoops(-1, LoopType.Yoyo);
	}
}
