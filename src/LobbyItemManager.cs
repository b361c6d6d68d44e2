/*
 * Creates one LobbyItem under itemContainer for each entry in the item database when the scene
 * starts, resetting scale to one after parenting and passing no buy callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyItemManager : MonoBehaviour
{
    [SerializeField]
    private LobbyItem lobbyItemPrefab;
    [SerializeField]
    private ItemDatabase itemDatabase;
    [SerializeField]
    private RectTransform itemContainer;
    void Start()
    {
        MakeItem();
    }
    void MakeItem()
    {
        foreach (ItemData item in itemDatabase.itemList)
        {
            LobbyItem lobbyItem = Instantiate(lobbyItemPrefab);
            lobbyItem.transform.SetParent(itemContainer);
            lobbyItem.transform.localScale = Vector3.one;
            lobbyItem.SetItemInfo(item,null);
        }
    }
}
