/*
 * Opens crafting with this area's recipe list. Activate stores recList in player data, pauses the
 * game and swaps the playing panel for the craft window, and leaving the trigger resets the list
 * to None; entering does nothing.
 */
using UnityEngine;

public class CraftArea : MonoBehaviour {
	public RecipeList recList;
	void OnTriggerEnter(Collider col)
	{
	}
	void OnTriggerExit(Collider col)
	{
		if (col.CompareTag ("Player")) {
			Deactivate ();
		}
	}
	
	public void Activate()
	{
		GameController.Instance.playerData.recList = recList;

		GameController.Instance.SetPause (true);
		GameController.Instance.playingPanel.SetActive (false);
		GameController.Instance.inventoryPanel.SetActive (true);
		GameController.Instance.craftwindow.SetActive (true);
		GameController.Instance.inventorywindow.SetActive (false);
	}

	public void Deactivate()
	{
		GameController.Instance.playerData.recList = RecipeList.None;
	}
}
