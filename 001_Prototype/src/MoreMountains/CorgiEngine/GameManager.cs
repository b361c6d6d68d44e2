using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Game-wide state kept across scenes: the local player, and whether play is stopped or paused.
    /// </summary>
    public class GameManager : PersistentSingleton<GameManager>
    {
        public bool IsStop;
        public CharacterBehaviorOnline Player;
        private bool _paused;

        // Pausing stops game time.
        public bool Paused
        {
            get { return _paused; }
            set
            {
                _paused = value;
                Time.timeScale = value ? 0f : 1f;
            }
        }

        public void UnPause()
        {
            Paused = false;
        }
    }
}
