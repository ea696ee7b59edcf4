/*
 * Gives the player one item per use until size runs out. A non-bullet item is refused while the
 * backpack holds any, and any count above one million is refused; refusals and an empty storage
 * only post a journal message.
 */
using UnityEngine;

public class Storage : MonoBehaviour {

    public ItemType item;
    public int size = 1;

    public void TryGetItem()
    {
        if (size == 0)
        {
            LootJournal.Instance.AddText("empty", ItemsSetup.Instance.GetItemSprite(item));
            return;
        }
        else if (InventoryBackpack.Instance.HaveItem(item) && item != ItemType.Bullet)
        {
            LootJournal.Instance.AddText("you already have this resource", ItemsSetup.Instance.GetItemSprite(item));
        }
        else if (InventoryBackpack.Instance.GetItemCount(item) > 1000000)
        {
            LootJournal.Instance.AddText("you already have this resource", ItemsSetup.Instance.GetItemSprite(item));
        }
        else
        {
            GameController.Instance.LootTheItem(item, 1, false);
            size--;

            if (GetComponent<AudioSource>())
                GetComponent<AudioSource>().Play();
        }
    }


}
