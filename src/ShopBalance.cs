/*
 * Indexes shop balance entries by name. For duplicate names the first entry is kept, and GetItem
 * returns null for unknown names.
 */
using System;
using System.Collections.Generic;

public class ShopBalance {
	public Dictionary<string, ShopItemBalance> items;

	public	ShopBalance(ShopItemBalance[] itemsList) {
		items = new Dictionary<string, ShopItemBalance>();
		for (int n = 0; n < itemsList.Length; n++) {
			AddItem(itemsList[n]);
		}
	}
	
	public void AddItem(ShopItemBalance item) {
		if (!items.ContainsKey(item.name)) {
			items.Add(item.name, item);
		}
	}

	public ShopItemBalance GetItem(String name) {
		if (items.ContainsKey(name)) {
			return items[name];
		} 
		return null;
	}
}
