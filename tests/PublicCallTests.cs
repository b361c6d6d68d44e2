/*
 * Checks small helpers outside the levels: a movement-scene mover and its networked bullet, the
 * event-system checker and a draggable panel, the friend status string, GameObject.GetActive, the
 * gizmo drawer, the stored store data and the PlayFab error callback. Each fact builds its objects
 * inline and reads the results at once, advancing frames only where movement is measured.
 */
using System.Reflection;
using ExitGames.Client.GUI;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing.Security;
using Xunit;

// The test movement scene, the lobby helpers and the public calls.
public class PublicCallTests : GameTest
{
    [Fact]
    public void ArrowsMoveAndSpaceSpawnsABulletThatFliesRight()
    {
        // The bullet prefab is registered under the resource name "Bullet", from which the space
        // key's shot is spawned.
        var prefab = EngineHost.MakePrefab(new GameObject("Bullet"));
        prefab.AddComponent<PhotonView>();
        prefab.AddComponent<BulletScript>().speedMove = 5;
        EngineHost.AddResource("Bullet", prefab);
        var mover = Scene(() => Make("Mover").AddComponent<ObjectController>());
        mover.speedMove = 2;
        mover.isControllable = true;
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Run(1f);
        // An axis of 1 at speed 2 for 1 s moves the mover to x 2.
        Assert.Equal(2f, mover.transform.position.x, 3);

        EngineHost.SetAxis("Horizontal", 0);
        EngineHost.PressKey(KeyCode.Space);
        EngineHost.Frame();
        var bullet = Object.FindObjectOfType<BulletScript>();
        // The spawned bullet is controllable, so it moves itself: starting from x 2 at speed 5, it
        // is at x 7 after 1 s.
        Assert.True(bullet.isControllable);
        EngineHost.Run(1f);
        Assert.Equal(7f, bullet.transform.position.x, 1);
    }

    [Fact]
    public void AnEventSystemIsMadeOnlyWhenNoneExistsAndAPanelFollowsADrag()
    {
        // The first checker finds no EventSystem and makes one with a StandaloneInputModule forced
        // active; a second checker, finding one present, adds none.
        Scene(() => Make("Checker").AddComponent<EventSystemChecker>());
        var made = Object.FindObjectsOfType<EventSystem>();
        Assert.Single(made);
        Assert.True(made[0].GetComponent<StandaloneInputModule>().forceModuleActive);
        Scene(() => Make("Checker2").AddComponent<EventSystemChecker>());
        Assert.Single(Object.FindObjectsOfType<EventSystem>());

        var panel = Scene(() => Make("Panel").AddComponent<DraggablePanel>());
        // A drag delta of (3, -2) moves the panel from the origin by that same amount.
        panel.OnDrag(new PointerEventData(null) { delta = new Vector2(3, -2) });
        Assert.Equal(new Vector3(3, -2, 0), panel.transform.position);
    }

    class Friend : FriendInfo
    {
        public Friend(string name, bool online, string room) { Name = name; IsOnline = online; Room = room; }
    }

    [Fact]
    public void FriendStatusActiveInHierarchyAndGizmos()
    {
        // An offline friend shows as offline whatever the room; online with a room shows as
        // playing, and online with an empty room shows as on master.
        Assert.Equal("Ann\t is: offline", new Friend("Ann", false, "R1").ToString());
        Assert.Equal("Ann\t is: playing", new Friend("Ann", true, "R1").ToString());
        Assert.Equal("Ann\t is: on master", new Friend("Ann", true, "").ToString());

        var parent = Make("Parent");
        var child = Make("Child", parent.transform);
        // GetActive reports whether the child is active in the hierarchy, which is false under an
        // inactive parent, while activeSelf stays true.
        parent.SetActive(false);
        Assert.False(child.GetActive());
        Assert.True(child.activeSelf);

        // A sphere of size 2 is drawn with radius 1, half the size, while a cube of size 2 gets 2
        // on each axis.
        GizmoTypeDrawer.Draw(Vector3.one, GizmoType.Sphere, Color.red, 2f);
        var call = Assert.Single(EngineHost.GizmoCalls);
        Assert.Equal(1f, call.radius);
        Assert.Equal(Color.red, call.color);
        GizmoTypeDrawer.Draw(Vector3.one, GizmoType.Cube, Color.green, 2f);
        Assert.Equal(new Vector3(2, 2, 2), EngineHost.GizmoCalls[1].size);
    }

    [Fact]
    public void StoreDataComesBackAsStoredAndPlayFabErrorsReachTheirCallback()
    {
        // Reads the private static data field by reflection and checks that Data() returns the
        // same bytes.
        var stored = (byte[])typeof(AppleTangle).GetField("data", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Equal(stored, AppleTangle.Data());
        stored = (byte[])typeof(GooglePlayTangle).GetField("data", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Equal(stored, GooglePlayTangle.Data());

        PlayFab.PlayFabError received = null;
        // The delegate receives the very error object it is passed.
        PlayFab.ErrorCallback callback = e => received = e;
        var error = new PlayFab.PlayFabError { ErrorMessage = "refused" };
        callback(error);
        Assert.Same(error, received);
    }
}
