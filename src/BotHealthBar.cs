/*
 * Billboard health bar: while its renderer is visible it copies the camera's rotation and splits
 * its width between filled and empty parts from the bot's health. Missing references are found in
 * Start.
 */
using UnityEngine;

public class BotHealthBar : MonoBehaviour {
	public BotController bot;
	public Transform cameraTransform;
	public Renderer barRenderer;
	public Transform barIndicatorTransform;
	public Transform barBackTransform;
	public float percent;

	void Start () {
		if (bot == null) {
			bot = GetComponentInParent<BotController>();
		}
		if (cameraTransform == null) {
			cameraTransform = Camera.main.transform;
		}
		if (barRenderer == null) {
			barRenderer = GetComponentInChildren<Renderer>();
		}
	}
	
	void Update () {
		if (barRenderer.isVisible) {
			// HealthMax must not be zero.
			percent = bot.HealthCurrent / bot.HealthMax;
			// Example: 7 of 10 health gives the indicator an x scale of 0.7 and the backing 0.3.
			barIndicatorTransform.localScale = new Vector3(percent, barIndicatorTransform.localScale.y, barIndicatorTransform.localScale.z);
			barBackTransform.localScale = new Vector3(1-percent, barIndicatorTransform.localScale.y, barIndicatorTransform.localScale.z);
			transform.rotation = cameraTransform.rotation;
		}
	}
}
