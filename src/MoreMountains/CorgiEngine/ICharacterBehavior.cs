/*
 * What LevelManager needs from a player: state, permissions, transform and respawning at a
 * checkpoint.
 */
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public interface ICharacterBehavior
    {
        CharacterBehaviorState BehaviorState { get; }
        CharacterBehaviorPermissions Permissions { get; }
        Transform PlayerTransform { get; }
        void RespawnAt(Transform point);
    }
}
