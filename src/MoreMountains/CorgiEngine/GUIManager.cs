using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using static Context;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// The level's screen: golds and axes counters, the revive, lose and boss bonus panels, notices.
    /// </summary>
    public class GUIManager : Singleton<GUIManager>
    {
        public Text GoldsText;
        public Text AxesText;
        public GameObject ExtraLivePanel;
        public GameObject LosePanel;
        public GameObject BonusBossPanel;
        public NotifyMessage NotifyMessagePanel;
        // Once set (the race is over) no panel opens any more.
        public bool isNoPanel;

        void Start()
        {
            RefreshGolds();
            RefreshAxes();
        }

        public void RefreshGolds()
        {
            if (GoldsText != null) GoldsText.text = LWDataManager.GetGolds().ToString();
        }

        public void RefreshAxes()
        {
            if (AxesText != null) AxesText.text = LWDataManager.GetAxe().ToString();
        }

        public void ShowExtraLive()
        {
            ShowPanel(ExtraLivePanel);
        }

        public void ShowEndGameLose()
        {
            ShowPanel(LosePanel);
        }

        // The boss is beaten: its level's treasure is recorded, then the bonus panel opens.
        public void ShowBonusBossPanel()
        {
            LWDataManager.SetPassedBossLevel(StaticContext.landSelected, StaticContext.levelSelected);
            ShowPanel(BonusBossPanel);
        }

        void ShowPanel(GameObject panel)
        {
            if (!isNoPanel && panel != null) panel.SetActive(true);
        }

        public void NotifyMessage(string text)
        {
            NotifyMessagePanel.Notify(text);
        }

        public bool IsShowNotifyMessage()
        {
            return NotifyMessagePanel.gameObject.activeInHierarchy;
        }
    }
}
