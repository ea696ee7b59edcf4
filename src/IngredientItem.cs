/*
 * Drives one requirement row with an icon, a label and a red or green background. Set with a
 * CraftingIngredient shows a counted ingredient as its name and have/need from the backpack, and
 * hides lineImage. Set with an ItemType shows a required item by name only and shows lineImage.
 * The icon, background and text components are looked up on first use and then cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientItem : MonoBehaviour {

	private	Image _icon;
	private	Image _bgrImage;
	private	Text _text;

	public	Image icon {
		get {
			if (_icon == null) _icon = transform.FindChild ("Image").GetComponent<Image> ();
			return _icon;
		}
	}

	public	Image bgrImage {
		get {
			if (_bgrImage == null) _bgrImage = GetComponent<Image> ();
			return _bgrImage;
		}
	}

	public Text text {
		get {
			if (_text == null) _text = GetComponentInChildren<Text> ();
			return _text;
		}
	}
	public	bool isEnough;
	public Color greenColor = Color.green;
	public Color redColor = Color.red;
	public	CraftingIngredient ingredient;
	public	ItemType	Type;
	string Recname;

	public	Image lineImage;

	public	void SetIcon(ItemType type) {
		SetIcon (ItemsSetup.Instance.GetItemSprite (type));
	}

	public	void SetIcon(Sprite sprite) {
		icon.sprite = sprite;
	}
	public	string GetName(ItemType type) {
		var stats = ItemsSetup.Instance.GetStats(type);

		return stats.itemName;
	}
	public	void SetCount(int count) {
		text.text = string.Format ("{0} {1}/{2}", Recname, count, ingredient.count);
		// Having exactly the needed count counts as enough: 5 of 5 is green, 4 of 5 is red.
		if (count < ingredient.count) {
			bgrImage.color = redColor;
			isEnough = false;
		}
		else {
			bgrImage.color = greenColor;
			isEnough = true;
		}
	}

	public	void SetCountNeed(int count) {
		text.text = Recname;
		if (count == 0) {
			bgrImage.color = redColor;
			isEnough = false;
		}else {
			bgrImage.color = greenColor;
			isEnough = true;
		}
	}

	public void UpdateCount() {
		int count;
		if (InventoryBackpack.Instance.HaveItem(ingredient.type) )  {
			count = InventoryBackpack.Instance.GetItemCount (ingredient.type);
		} else {
			count = 0;
		}
		SetCount (count);
	}

	public void UpdateContains() {
		int count;
		if (InventoryBackpack.Instance.HaveItem(Type) )  {
			count = InventoryBackpack.Instance.GetItemCount (Type);
		}else if(GameController.Instance.playerController.GetCraftingObject(Type) >= 0)
		{
			// An item not in the backpack still counts as one when
			// playerController.GetCraftingObject returns 0 or more for it.
			count = 1;
		}else {
			count = 0;
		}
		SetCountNeed (count);
	}

	public	void SetIngredient(CraftingIngredient ingr) {
		ingredient = ingr;
	}

	public	void Set (CraftingIngredient ingr) {
		Type = ingr.type;
		SetIngredient (ingr);
		SetIcon (ingr.type);
		Recname = GetName (ingr.type);
		UpdateCount ();
		lineImage.enabled = false;
	}
	public void Set (ItemType ingr) {
		Type = ingr;
		SetIcon (ingr);
		Recname = GetName (ingr);
		lineImage.enabled = true;
		UpdateContains ();
	}
	/// <summary>
	/// Recname is not set here, so the label keeps the name from an earlier Set or starts blank.
	/// </summary>
	public	void Set (CraftingIngredient ingr, int count) {
		SetIngredient (ingr);
		SetIcon (ingr.type);
		SetCount (count);
	}
}
