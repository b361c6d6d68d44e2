/*
 * Handles a racer crossing the finish gate: input is turned off, the racer gets a rank and finish
 * slot from FinishRaceController, and Update walks it right to that slot. On arrival it stops,
 * jumps, faces left, shows fireworks, extends the game time if it finished first, and starts the
 * race end when the last racer arrives. The owning client also claims the first free rank key in
 * the room properties.
 */
using System.Collections;
using System.Collections.Generic;
using Prototype.NetworkLobby;
using UnityEngine;
using Spine.Unity;
using System;
using DG.Tweening;
using MoreMountains.CorgiEngine;

public class RacePlayerController : MonoBehaviour
{
    public bool isAutoMove;
    public Vector3 target;
    public float jumpForce;
    CharacterBehaviorOnline characterBehavior;
    MapOnlineController controller;
    string[] rankString = new string[]{
            "1st","2nd","3rd","4th"
    };

    // Use this for initialization
    void Start()
    {
        characterBehavior = GetComponent<CharacterBehaviorOnline>();
        controller = FindObjectOfType<MapOnlineController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isAutoMove)
        {
            // Movement is only to the right; arrival is when x reaches target.x.
            if (transform.position.x < target.x)
            {
                characterBehavior.SetHorizontalMove(BasicConfig.BaseSpeed * 1.2f);
            }
            else
            {
                isAutoMove = false;
                characterBehavior.SetHorizontalMove(0F);
                GetComponent<CorgiController>().SetHorizontalVelocity(0f);
                characterBehavior.JumpEnd(jumpForce);
                characterBehavior.isEndGame = true;
                 transform.localScale = new Vector3(-1, 1, 1);
                var rankIndex = GetComponent<OrcSetup>().finishRank;
                if (rankIndex == 0)
                {
                    ChangeTimeGame(20f);
                }
                var listOrc = FindObjectsOfType<OrcSetup>();
                controller.ShowFireWork();
                // finishRank counts from 0, so with three racers the one at rank 2 ends the race
                // after one second.
                if (rankIndex >= listOrc.Length - 1)
                {
                    StartCoroutine(EndGame());
                }
            }
        }
    }

    public void ChangeTimeGame(float time)
    {
        var game = FindObjectOfType<PhotonMultiplayerGame>();
        game.ChangeTimeEnd(time);
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag.Equals("FinishGate"))
        {
            // Keeps a racer from being counted twice or finishing after the game has ended.
            if (isAutoMove == false && controller.isEndGame == false)
            {
                characterBehavior.disableInPut = true;
                isAutoMove = true;
                FinishRaceController finishController = FindObjectOfType<FinishRaceController>();
                // Rank is read before getFinishPoint advances the index, so the first racer gets
                // rank 0 and slot 0.
                GetComponent<OrcSetup>().finishRank = finishController.index;
                if (GetComponent<PhotonView>().isMine)
                {
                    Finish();
                }
                target = finishController.getFinishPoint().position;
                GetComponent<OrcSetup>().isFinish = true;
                GetComponent<CharacterBehaviorOnline>().BehaviorState.UnDying = true;
            }

        }
    }
    /// <summary>
    /// Writes "playerID-playerName" under the first of "1st" to "4th" that is missing or empty and
    /// returns its index, or -1 when all four are taken; RankingController reads these keys.
    /// </summary>
    int Finish()
    {
        var room = PhotonNetwork.room;
        for (int i = 0; i < rankString.Length; i++)
        {
            object obj;
            room.customProperties.TryGetValue(rankString[i], out obj);
            if (obj == null || string.IsNullOrEmpty(obj.ToString()))
            {
                ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
                hash.Add(rankString[i], PhotonNetwork.player.ID + "-" + PhotonNetwork.playerName);
                room.SetCustomProperties(hash);
                return i;
            }
        }
        return -1;
    }
    IEnumerator EndGame()
    {
        yield return new WaitForSeconds(1);
        controller.EndRace();
    }
}
