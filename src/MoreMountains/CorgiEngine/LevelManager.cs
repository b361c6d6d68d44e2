using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;
using static Context;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// The level's flow: loading scenes, the player's death and revival, saving a won level.
    /// </summary>
    public class LevelManager : Singleton<LevelManager>
    {
        public ICharacterBehavior _player;
        public CheckPoint CurrentCheckPoint;

        public void GotoLevel(string levelName)
        {
            SceneManager.LoadScene(levelName);
        }

        // The player died: the revive offer opens.
        public void KillPlayer()
        {
            GUIManager.Instance.ShowExtraLive();
        }

        // Revives the player at the current checkpoint and tells the respawn listeners, inactive ones too.
        public void SpawnPlayer()
        {
            if (_player == null) _player = GameManager.Instance.Player;
            if (CurrentCheckPoint == null) CurrentCheckPoint = FindObjectOfType<CheckPoint>();
            _player.RespawnAt(CurrentCheckPoint.transform);
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>(true))
            {
                IPlayerRespawnListener listener = behaviour as IPlayerRespawnListener;
                if (listener != null) listener.onPlayerRespawnInThisCheckpoint(CurrentCheckPoint, _player);
            }
        }

        public void SaveGame()
        {
            LWDataManager.WinLevel(StaticContext.landSelected, StaticContext.levelSelected);
        }
    }
}
