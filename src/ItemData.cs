/*
 * An item's sprite, price and kind, serializable so Unity can store it inside an ItemDatabase.
 */
using UnityEngine;

[System.Serializable]
public class ItemData
{
    public Sprite sprite;
    public int Price;
    public ItemController.TypeItem itemType;
}
