using UnityEngine;
using Spine.Unity;

public class LobbyPlayer : MonoBehaviour
{
    public int playerID;
    public bool isMe;
    public SkeletonAnimator skeletonAnimator;
}
