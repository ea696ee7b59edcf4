/*
 * Shows an on-screen button while colliders tagged triggerTag overlap this trigger, and forwards
 * taps on that button to tapEvent. Overlapping tagged colliders are counted, so the button appears
 * on the first entry and hides only after the last exit. ShowButton and HideButton attach and
 * detach the tap listener on the button's first EventTrigger entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ButtonTrigger : MonoBehaviour {

	public EventTrigger button;
	public UnityEvent enterTriggerEvent;
	public UnityEvent exitTriggerEvent;
	public UnityEvent tapEvent;

	public string  triggerTag = "Player";

	public bool playerInTrigger = false;
	public int inTriggers = 0;

	public string orYouCanFindByName = string.Empty;

	private UnityAction<BaseEventData> onTapAction;

	void Start() {
		if (button == null)
			if (orYouCanFindByName.Length > 0) {
				var root = GameController.Instance.ScreenGameGUI.transform;
				button = GameController.FindTransform(root, orYouCanFindByName).gameObject.GetComponent<EventTrigger>();
			} else {
				Debug.LogError ("type button name " + orYouCanFindByName );
			}
	}

	void OnDisable() {
		HideButton();
		inTriggers = 0;
		playerInTrigger = false;
	}

	void OnTriggerEnter(Collider col)
	{

		if (col.CompareTag (triggerTag)) {
			if (!playerInTrigger) {
				inTriggers = 1;
				if (tapEvent.GetPersistentEventCount() > 0)
					ShowButton();
				playerInTrigger = true;
			} else {
				inTriggers++;
			}
		}

	}
	void OnTriggerExit(Collider col)
	{
		if (col.CompareTag (triggerTag)) {
			// With two tagged colliders inside, the first exit leaves a count of 1 and the button
			// stays; the second exit reaches 0 and hides it.
			inTriggers--;
			if (inTriggers == 0) {
				// HideButton runs before playerInTrigger is cleared because it removes the tap
				// listener only while that flag is still true.
				if (tapEvent.GetPersistentEventCount() > 0)
					HideButton();
				playerInTrigger = false;
			}
		}
	}

	public void ShowButton() {
		if (button) {
			// The delegate is kept in a field so that HideButton can remove exactly the listener
			// added here.
			onTapAction = (data) => { tapEvent.Invoke();};
			enterTriggerEvent.Invoke();
			button.gameObject.SetActive (true);
			button.triggers [0].callback.AddListener (onTapAction);
		}
	}

	public void HideButton() {
		if (button) {
			exitTriggerEvent.Invoke();
			button.gameObject.SetActive (false);
			if (playerInTrigger)
				try {
					button.triggers[0].callback.RemoveListener(onTapAction);
				} catch {
				}
		}
	}
}
