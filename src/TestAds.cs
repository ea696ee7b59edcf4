/*
 * Test screen that waits for two load notifications, from GBNHZinit and LANRIDORCloud. It shows a
 * loading panel until both have arrived, in either order. Listeners are added on enable and
 * removed on disable. When the load for bookId reports, the characters sheet is read into CharInfo
 * rows, and a status line chosen by the success flag is appended to charText, followed by each
 * row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class TestAds : MonoBehaviour {

	[Serializable]
	public class CharInfo {
		public string name;
		public int age;
		public float health;
	}

	[SerializeField] private GameObject loadingPanel;
	[SerializeField] private Text charText;

	[SerializeField] private string bookId;

	private bool adsLoaded = false;
	private bool balanceLoaded = false;

	void Start() {
		charText.text = "Загрузка данных..\n";
	}

	void OnEnable() {
		loadingPanel.SetActive (true);
		GBNHZinit.AddOnLoadListener (OnAdsLoad);
		LANRIDORCloud.AddOnLoadListener (OnLoad);
	}

	void OnDisable() {
		GBNHZinit.RemoveOnLoadListener (OnAdsLoad);
		LANRIDORCloud.RemoveOnLoadListener (OnLoad);
	}

	void OnAdsLoad(bool ok) {
		charText.text += !ok ? "Не загружены данные по Crosspromo и Youtube\n" : "Загружены данные по Crosspromo и Youtube\n";
		adsLoaded = true;
		if (balanceLoaded) {
			loadingPanel.SetActive (false);
		}
	}

	void OnLoad(string id, bool succsess) {
		// Loads for other ids are ignored and do not count toward hiding the panel.
		if (id == bookId) {
			var list = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
			if (list != null) {
				charText.text += !succsess ? "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n" : "Облако доступно\nЗагружены данные из <b>облака</b>\n";
				for (int i=0; i<list.Length; i++)
					charText.text += i + " - " + list[i].name + " (" + list[i].age + ") <color=red>" + list[i].health + "</color>\n" ;
			} else {
				charText.text += !succsess ? "<color=red>Облако недоступно</color>\nДанных в файле нет\n" : "Облако доступно\nДанных нет\n";
			}
			balanceLoaded = true;

			if (adsLoaded) {
				loadingPanel.SetActive(false);
			}
		}
	}

	public void Restart() {
		loadingPanel.SetActive (true);
		SceneManager.LoadScene (0);
	}


	public void Reward() {
		charText.text = "Reward\n";
	}

}
