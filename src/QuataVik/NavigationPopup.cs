/*
 * Shows popups one at a time from a queue and keeps the open ones in a stack whose index 0 is the
 * top. AddPopupToQueue instantiates a registry prefab by name, hidden, under the foreground
 * canvas, then queues or shows it according to its priority. A coroutine started in Awake opens
 * the next queued popup only after the stack is empty and a short pause has passed. Pop dismisses
 * and removes the top entry, which lets the coroutine move on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuataVik {
	public class PopupInQueue {
		public Popup popup;
		public Priority priority;
	}

	public class NavigationPopup : MonoBehaviour {

		public static NavigationPopup Instance { get; private set; }

		private List<PopupInQueue> queue = new List<PopupInQueue>();

		private static PopupRegistry registry;
		private static Transform canvasTransform;
		private List<Popup> stack = new List<Popup>();

		private const float waitingTime = .75f;
		private float currentWaitingTime;

		private void Awake() {

			// Keeps a single instance across scene loads; a later duplicate destroys its own
			// GameObject.
			if (Instance != null) {
				DestroyImmediate(this.gameObject);
				return;
			}

			Instance = this;
			GameObject.DontDestroyOnLoad(this.gameObject);

			registry = Resources.Load("Configs/PopupRegistry") as PopupRegistry;

			StartCoroutine("PopupRoutine");
		}

		private void ShowPopupInQueue(PopupInQueue popupInQueue) {
			popupInQueue.popup.gameObject.SetActive(true);
			popupInQueue.popup.Open();
			stack.Insert(0, popupInQueue.popup);
			queue.Remove(popupInQueue);
		}

		private IEnumerator PopupRoutine() {

			currentWaitingTime = 0;

			while(true) {

				if (queue.Count > 0) {

					// While any popup is open, the pause is reset to .75 every frame, so the
					// countdown starts only after the last one closes; counting .75 down by .1
					// takes eight .1-second waits.
					while(stack.Count > 0) {
						currentWaitingTime = waitingTime;
						yield return new WaitForEndOfFrame();
					}

					while(currentWaitingTime > 0) {
						currentWaitingTime -= .1f;
						yield return new WaitForSeconds(.1f);
					}

					PopupInQueue popupInQueue = queue[0];
					ShowPopupInQueue(popupInQueue);

				} else {
					currentWaitingTime = 0;
				}

				yield return new WaitForEndOfFrame();
			}
		}

		public Transform CanvasTransform() {
			if (canvasTransform == null) {
				canvasTransform = GameObject.FindGameObjectWithTag("ForegroundCanvas").transform;
			}

			return canvasTransform;
		}

		public void Pop() {
			if (stack.Count > 0) {
				Popup last = stack[0];

				if (last != null) {
					last.DismissAnimation();
				}
				stack.Remove(last);
			}
		}

		public Popup AddPopupToQueue(string name, Priority priority = Priority.Low) {

			Popup result = null;

			//Check if already in queue
			foreach(PopupInQueue popup in queue) {
				// A repeated request for the same name returns the instance already queued; this
				// matching works because each clone is renamed to its prefab's name below.
				if (popup.popup.name == name) {
					return popup.popup;
				}
			}

			foreach(Popup p in registry.popups) {
				if (p.name == name) {
					result = GameObject.Instantiate(p);
					result.name = p.name;
					result.transform.SetParent(CanvasTransform(), false);

					PopupInQueue popupInQueue = new PopupInQueue();
					popupInQueue.popup = result;
					popupInQueue.priority = priority;
					popupInQueue.popup.gameObject.SetActive(false);

					if (priority == Priority.Instant) {
						ShowPopupInQueue(popupInQueue);
					} else if (priority == Priority.High) {
						// High priority goes to the front of the queue and clears any pending
						// pause; Instant skips the queue entirely and opens at once, even over
						// another popup.
						currentWaitingTime = 0;
						queue.Insert(0, popupInQueue);
					} else {
						queue.Add(popupInQueue);
					}

					break;
				}
			}

			if (result == null) {
				Debug.LogWarning("Popup " + name + " is NOT in the PopupRegistry");
			}

			return result;
		}

		public AutoPopup ShowAutoPopup(string name, Transform parentTransform) {
			AutoPopup result = null;
			GameObject resource = Resources.Load("Prefabs/Popups/" + name) as GameObject;

			result = GameObject.Instantiate(resource).GetComponent<AutoPopup>();
			result.transform.SetParent(parentTransform, false);

			return result;
		}
	}
}
