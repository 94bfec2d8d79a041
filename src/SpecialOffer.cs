/*
 * Controls a special offer button that shows only while the x2 coins purchase hasn't been made and
 * the player has reached levelRequirement, and only inside a repeating window timed from the
 * stored date named timer_name. While shown, its shine image rotates back and forth forever. While
 * hidden, it checks again on each level start. Clicking queues a SpecialOfferPopup at high
 * priority with the product and sends a tracking event.
 */
using DG.Tweening;
using QuataVik;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialOffer : MonoBehaviour {

	[SerializeField] private Image shine;
	[SerializeField] private IAPProductConfig product;
	[SerializeField] private int levelRequirement;
	[SerializeField] private string timer_name;

	/// <summary>
	/// Both spans are measured from the same stored time, so after the 24 h visible window the
	/// offer stays hidden for the next 48 h.
	/// </summary>
	TimeSpan availableSpan = new TimeSpan(24, 0, 0);
	TimeSpan unavailableSpan = new TimeSpan(72, 0, 0);

	void Start () {
		if (ShouldShow()) {
			shine.transform.DORotate(new Vector3(0, 0, -180), 8f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo);
		} else {
			transform.gameObject.SetActive(false);
			// Only subscribes while hidden; UpdateView unsubscribes once the offer is shown, OnDestroy
			// if it never is.
			GameController.Instance.gameLevel.onLevelStart += UpdateView;
		}
	}

	void OnDestroy() {
		GameController.Instance.gameLevel.onLevelStart -= UpdateView;
	}

	public void OpenPopup(){
		// The popup is fetched with an "as" cast and given the product right away, before its
		// Start reads it.
		SpecialOfferPopup p = NavigationPopup.Instance.AddPopupToQueue("SpecialOfferPopup", Priority.High) as SpecialOfferPopup;
		p.Initialize(product);
        TrackingSystem.Instance.SendEvent(EventNames.OpenPopup + "SpecialOfferPopup");
    }

	void UpdateView() {
		if (ShouldShow()) {
			transform.gameObject.SetActive(true);
			shine.transform.DORotate(new Vector3(0, 0, -180), 8f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo);
			GameController.Instance.gameLevel.onLevelStart -= UpdateView;
		}
	}

	bool ShouldShow() {
		//if purchased disapear
		if (PersistentDataSync.Instance.GameData().playerData.x2CoinsPurchased) {
			return false;
		}

		//if level is not correct disapear
		if (GameController.Instance.player.data.highestLevelReached < levelRequirement) {
			return false;
		}

		//if show for 24h
		//if not 24h dont show for 72h
		TimeSpan span = DateTime.Now - PersistentDataSync.Instance.GetDateTimeWithName(timer_name);

		// Hours since the stored time decide the result: under 24 shows the offer, 24 up to 72
		// hides it, and 72 or more resets the stored time to now and shows it. For example, at 80
		// h a new 24 h window starts.
		if (span.TotalHours >= availableSpan.TotalHours && span.TotalHours < unavailableSpan.TotalHours) {
			return false;
		} else if (span.TotalHours >= unavailableSpan.TotalHours) {
			PersistentDataSync.Instance.SetDateTimeNowWithName(timer_name);
		}


		//show
		return true;
	}
}
