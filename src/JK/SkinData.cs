/*
 * A skin's name, price and free flags. Ownership is stored in PlayerPrefs under "SkinOwned_" plus
 * the name, as 1 or 0.
 */
using UnityEngine;

namespace JK
{
    [System.Serializable]
    public class SkinData
    {
        public string SkinName;
        public int Price;
        public bool isFree;
        public bool isFreeLoginFB;

        public bool Owned
        {
            get { return PlayerPrefs.GetInt("SkinOwned_" + SkinName, 0) == 1; }
            set { PlayerPrefs.SetInt("SkinOwned_" + SkinName, value ? 1 : 0); }
        }
    }
}
