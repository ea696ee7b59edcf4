/*
 * Shows a fill bar, with an optional elite badge, that hides itself timer seconds after the last
 * SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarResources : MonoBehaviour {
	public GameObject bar;
	public Image ind;
	public TreeController res;
	public Text text;
	public GameObject eliteImage;

	private float t;
	public float timer = 4;

	void Update()
	{
		t -= Time.deltaTime;
		if (t < 0 && bar.activeSelf)
		{
			bar.SetActive(false);
			eliteImage.SetActive(false);
		}
	}
	string GetNameOfRes(ItemType it)
	{
		switch (it){
			case ItemType.Cannonball:
				return "";
			case ItemType.Powder:
				return "";
		}
		return string.Empty;
	}
	/// <summary>
	/// A negative v hides the bar at once, as BotController.Death does; otherwise v sets the fill
	/// and restarts the countdown.
	/// </summary>
	public void SetValue(float v, Color color, bool isElite = false)
	{
		eliteImage.SetActive (isElite);
		ind.color = color;
		if (v >= 0) {
			ind.fillAmount = v;
			bar.SetActive (true);
			t = timer;
		} else {
			bar.SetActive (false);
		}
	}
}
