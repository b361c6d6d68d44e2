using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Game-wide state kept across scenes: the local player, and whether play is stopped or paused.
    /// </summary>
    public class GameManager : PersistentSingleton<GameManager>
    {
        // What must stand still before a start reads IsStop; Paused is a state and leaves game time running.
        public bool IsStop;
        public CharacterBehaviorOnline Player;
        public bool Paused { get; set; }

        public void UnPause()
        {
            Paused = false;
        }
    }
}
