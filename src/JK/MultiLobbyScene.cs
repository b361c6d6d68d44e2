/*
 * On Start, builds one skin card per configured skin under the container, gives each card its
 * index, and selects the card whose name matches Context.playerSkin, or index 0 if none matches.
 * Select and each card's purchase both go through RefreshPage. It refreshes the gold text, lets
 * every card redraw against the selected index, and makes the selected skin the player's when that
 * card can be used.
 */
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;

namespace JK
{
    public class MultiLobbyScene : MonoBehaviour
    {
        [SerializeField]
        private SkinItem skinItemPrefab;
        [SerializeField]
        private RectTransform skinContainer;
        [SerializeField]
        private List<SkinData> skins;
        private List<SkinItem> _items = new List<SkinItem>();
        private int _selectedIndex;

        void Start()
        {
            for (int i = 0; i < skins.Count; i++)
            {
                SkinItem item = Instantiate(skinItemPrefab);
                item.transform.SetParent(skinContainer);
                // SetParent keeps the world scale, so the scale is set back to one under the
                // container.
                item.transform.localScale = Vector3.one;
                item.SetSkinData(skins[i]);
                item.itemIndex = i;
                item.OnPurchaseAction = RefreshPage;
                if (skins[i].SkinName == Context.playerSkin)
                    _selectedIndex = i;
                _items.Add(item);
            }
            RefreshPage();
        }

        public void Select(int index)
        {
            _selectedIndex = index;
            RefreshPage();
        }

        /// <summary>
        /// Shows the gold and the cards around the selected one; a usable selected skin becomes the player's.
        /// </summary>
        public void RefreshPage()
        {
            GUIManager.Instance.RefreshGolds();
            foreach (SkinItem item in _items)
                item.DoOnSelect(_selectedIndex);
            // With an empty skins list, index 0 does not exist and this lookup throws.
            if (_items[_selectedIndex].CanUse)
                Context.playerSkin = _items[_selectedIndex].SkinName;
        }
    }
}
