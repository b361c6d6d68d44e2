/*
 * An asset that holds the list of item definitions as a ScriptableObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemDatabase : ScriptableObject
{
    public List<ItemData> itemList;
}
