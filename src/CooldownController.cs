/*
 * Runs a timed cooldown as a coroutine. It shows the cooldown objects and can slow the game to a
 * timeScale of 0.01. It then steps the arrow around in fixed waits, hides everything, sets
 * timeScale back to 1 and calls onEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class CooldownController : MonoBehaviour {

	public GameObject cooldown;
	public GameObject cooldownArrow;
	public bool isCooldown = false;
	
	public void StartCooldown(UnityAction onEnd, float workTime, bool withStopTime = true) {
		StartCoroutine(WorkAnimation(onEnd, workTime, withStopTime));
	}
	
	public IEnumerator WorkAnimation(UnityAction onEnd, float workTime, bool withStopTime = true) {
		cooldown.SetActive(true);
		cooldownArrow.SetActive(true);
		isCooldown = true;
		if (withStopTime)
			Time.timeScale = 0.01f;
		var arrowTransform = cooldownArrow.GetComponent<RectTransform>();
		// There are twenty steps per unit of workTime: workTime 2 gives 40 waits of 0.05 each and
		// 9 degrees of turn per step. Below 0.05 the count is 0, so the loop is skipped.
		var ITER_COUNT = Mathf.FloorToInt(20 * workTime);
		var tick = workTime / ITER_COUNT;
		for (int i = 0; i  < ITER_COUNT; ++i) {
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(tick));
			arrowTransform.rotation = Quaternion.Euler(0, 0, -i * 360f / ITER_COUNT);
		}
		cooldown.SetActive(false);
		cooldownArrow.SetActive(false);
		isCooldown = false;
		if (withStopTime)
			Time.timeScale = 1;
		if (onEnd != null)
			onEnd();
	}
}
