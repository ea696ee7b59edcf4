/*
 * Loads the next scene in build order and wraps to the first after the last; with three scenes,
 * index 2 leads to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour {

	private int curScene;

	void Awake () 
	{
		curScene = SceneManager.GetActiveScene().buildIndex;	
	}

	public void NextScene()
	{
		if (curScene + 1 <= SceneManager.sceneCountInBuildSettings - 1)
		{
			SceneManager.LoadScene(curScene + 1);
		}
		else
		{
			SceneManager.LoadScene(0);
		}
	}
}
