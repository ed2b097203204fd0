// Stand-in for the Photon PUN (classic) client, as the scripts call it. Requests go to the
// PhotonServer stand-in (PhotonNetwork.server, set by the host); answers and the others' events
// are dispatched at the next frame by a PhotonHandler on a DontDestroyOnLoad object, which calls
// the callbacks by name on all active MonoBehaviours and streams the observed components of every
// view that is ours. On leaving a room, the room's instantiated objects are destroyed; a player who
// leaves has theirs destroyed on every phone. Only BCL values cross between phones.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public class PunRPC : Attribute
{
}

public enum PhotonTargets { All, AllViaServer }

public struct PhotonMessageInfo
{
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool IsVisible = true;
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class PhotonPlayer
{
    public int ID;
    public string NickName;

    public PhotonPlayer(int id, string nickName) { ID = id; NickName = nickName; }
}

public class Room
{
    bool visible;

    public string Name { get; private set; }

    public bool IsVisible
    {
        get { return visible; }
        set
        {
            visible = value;
            if (PhotonNetwork.peer != null) PhotonNetwork.server.SetVisible(PhotonNetwork.peer, value);
        }
    }

    internal Room(string name, bool isVisible) { Name = name; visible = isVisible; }
}

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
}

public class PhotonStream
{
    readonly List<object> values;
    int next;

    public bool isWriting { get; private set; }
    public bool isReading { get { return !isWriting; } }

    internal PhotonStream(bool write, object[] data)
    {
        isWriting = write;
        values = new List<object>(data ?? new object[0]);
    }

    internal object[] Values { get { return values.ToArray(); } }

    public void SendNext(object obj) { values.Add(obj); }
    public object ReceiveNext() { return values[next++]; }
}

public class PhotonView : Photon.MonoBehaviour
{
    internal static readonly List<PhotonView> all = new List<PhotonView>();

    public int viewID;
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();

    public PhotonView() { all.Add(this); }

    // Scene views (owner 0) belong to the master client.
    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
    }

    public PhotonPlayer owner
    {
        get { return Array.Find(PhotonNetwork.playerList, p => p.ID == ownerId); }
    }

    internal static PhotonView Find(int id)
    {
        return all.Find(v => !v.destroyed && v.viewID == id);
    }

    public void TransferOwnership(int newOwnerId)
    {
        ownerId = newOwnerId;
        PhotonNetwork.Send(new PhotonServer.Message("owner", PhotonNetwork.player.ID, viewID, newOwnerId), 0, false);
    }

    // All runs here at once and on the others at their next dispatch; AllViaServer runs everywhere
    // at the next dispatch; to a player, on that player's phone.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonServer.Message m = new PhotonServer.Message("rpc", PhotonNetwork.player.ID, viewID, methodName, parameters);
        if (target == PhotonTargets.All)
        {
            Execute(methodName, parameters);
            PhotonNetwork.Send(m, 0, false);
        }
        else
        {
            PhotonNetwork.Send(m, -1, false);
        }
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == null) return;
        if (targetPlayer.ID == PhotonNetwork.player.ID) Execute(methodName, parameters);
        else PhotonNetwork.Send(new PhotonServer.Message("rpc", PhotonNetwork.player.ID, viewID, methodName, parameters), targetPlayer.ID, false);
    }

    internal void Execute(string methodName, object[] parameters)
    {
        foreach (Component c in gameObject.components)
        {
            // Only the first component with a method of that name runs it, whatever its
            // parameters; PUN calls it on each component of the object that has a matching one.
            System.Reflection.MethodInfo m = Engine.Method(c.GetType(), methodName);
            if (m != null && m.IsDefined(typeof(PunRPC), true))
            {
                Engine.Run(() => m.Invoke(c, parameters));
                return;
            }
        }
        Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute!");
    }

    internal void Stream(PhotonStream stream)
    {
        foreach (Component c in ObservedComponents) Engine.Send(c, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
    }
}

// Streams its object's position, so that the other phones see the object move.
public class PhotonTransformView : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Only the position is sent, and it is set at once when it arrives; PUN's PhotonTransformView
    /// can also sync rotation and scale and smooths between updates.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            Vector3 p = transform.position;
            stream.SendNext(p.x);
            stream.SendNext(p.y);
            stream.SendNext(p.z);
        }
        else
        {
            transform.position = new Vector3((float)stream.ReceiveNext(), (float)stream.ReceiveNext(), (float)stream.ReceiveNext());
        }
    }
}

internal class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.Dispatch();
        PhotonNetwork.Serialize();
    }
}

public static class PhotonNetwork
{
    // Stand-in only: the server this phone talks to.
    public static PhotonServer server;
    internal static PhotonServer.Peer peer;
    static readonly List<KeyValuePair<int, PhotonServer.Message>> inbox = new List<KeyValuePair<int, PhotonServer.Message>>();
    static readonly List<PhotonPlayer> others = new List<PhotonPlayer>();
    static readonly List<int> joinOrder = new List<int>();
    static readonly PhotonPlayer localPlayer = new PhotonPlayer(-1, "");
    static GameObject handler;
    static int lastInstantiation;
    static bool isConnected;

    public static bool autoJoinLobby = true;
    public static IPunPrefabPool PrefabPool;

    public static string playerName
    {
        get { return localPlayer.NickName; }
        set
        {
            localPlayer.NickName = value;
            if (peer != null) peer.Name = value;
        }
    }

    public static PhotonPlayer player { get { return localPlayer; } }
    public static Room room { get; private set; }
    /// <summary>
    /// This turns true only when a lobby message arrives, so with autoJoinLobby off it stays false
    /// and no OnConnectedToMaster is called; in PUN connected is true once the master server is
    /// reached, and OnConnectedToMaster follows when the lobby is not joined.
    /// </summary>
    public static bool connected { get { return isConnected; } }
    public static int countOfPlayers { get { return server.CountOfPlayers; } }
    public static bool isMasterClient { get { return room != null && joinOrder.Count > 0 && joinOrder[0] == localPlayer.ID; } }

    // The local player first, then the others in the order they joined.
    public static PhotonPlayer[] playerList
    {
        get
        {
            if (room == null) return new PhotonPlayer[0];
            List<PhotonPlayer> list = new List<PhotonPlayer> { localPlayer };
            list.AddRange(others);
            return list.ToArray();
        }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (handler == null)
        {
            handler = new GameObject("PhotonMono");
            handler.AddComponent<PhotonHandler>();
            UnityEngine.Object.DontDestroyOnLoad(handler);
        }
        if (peer != null) return false;
        peer = server.Connect(gameVersion, autoJoinLobby, m => inbox.Add(new KeyValuePair<int, PhotonServer.Message>(Engine.frameCount, m)));
        peer.Name = playerName;
        return true;
    }

    public static void Disconnect()
    {
        if (peer == null) return;
        isConnected = false;
        PhotonServer.Peer p = peer;
        peer = null;
        server.Disconnect(p);
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (peer == null) return false;
        server.JoinRandomRoom(peer, Properties(expectedCustomRoomProperties), expectedMaxPlayers);
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // A null roomOptions throws here and a null roomName goes to the server as is; PUN accepts
        // both and lets the server name the room.
        if (peer == null) return false;
        // CustomRoomPropertiesForLobby is dropped, so a random join matches every custom property;
        // in PUN a random join matches only the properties listed there.
        server.CreateRoom(peer, roomName, roomOptions.MaxPlayers, roomOptions.IsVisible, Properties(roomOptions.CustomRoomProperties));
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (peer == null) return false;
        server.JoinRoom(peer, roomName);
        return true;
    }

    public static bool LeaveRoom()
    {
        if (peer == null) return false;
        server.LeaveRoom(peer);
        return true;
    }

    static Dictionary<string, object> Properties(Hashtable h)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        if (h != null)
        {
            foreach (KeyValuePair<object, object> e in h) d[e.Key.ToString()] = e.Value;
        }
        return d;
    }

    // The pool hands back an inactive object; it gets view id actor * 1000 + n and the caller as
    // owner, then is activated. The room keeps it for players who join later.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        // Outside a room the object is still spawned here while Send drops the message; PUN logs
        // an error and returns null. Rotation and group are ignored (Spawn uses
        // Quaternion.identity), unlike PUN.
        int viewId = localPlayer.ID * 1000 + ++lastInstantiation;
        Send(new PhotonServer.Message("instantiate", localPlayer.ID, prefabName, viewId, position.x, position.y, position.z), 0, true);
        return Spawn(prefabName, localPlayer.ID, viewId, position);
    }

    static GameObject Spawn(string prefabName, int ownerId, int viewId, Vector3 position)
    {
        GameObject go = PrefabPool.Instantiate(prefabName, position, Quaternion.identity);
        PhotonView view = go.GetComponent<PhotonView>();
        view.viewID = viewId;
        view.ownerId = ownerId;
        go.SetActive(true);
        return go;
    }

    internal static void Send(PhotonServer.Message m, int target, bool keep)
    {
        if (peer != null && room != null) server.Send(peer, m, target, keep);
    }

    static void Callback(string name)
    {
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>()) Engine.Send(mb, name);
    }

    // Messages that arrived before this frame began, in the order they came.
    internal static void Dispatch()
    {
        List<KeyValuePair<int, PhotonServer.Message>> ready = inbox.FindAll(e => e.Key < Engine.frameCount);
        inbox.RemoveAll(e => e.Key < Engine.frameCount);
        foreach (KeyValuePair<int, PhotonServer.Message> e in ready) Handle(e.Value);
    }

    static void Handle(PhotonServer.Message m)
    {
        object[] d = m.Data;
        switch (m.Kind)
        {
            case "lobby":
                isConnected = peer != null;
                if (isConnected) Callback("OnJoinedLobby");
                return;
            case "randomFailed":
                Callback("OnPhotonRandomJoinFailed");
                return;
            case "joinFailed":
                Callback("OnPhotonJoinRoomFailed");
                return;
            case "createFailed":
                Callback("OnPhotonCreateRoomFailed");
                return;
            case "joined":
                localPlayer.ID = m.Actor;
                lastInstantiation = 0;
                room = new Room((string)d[0], (bool)d[1]);
                others.Clear();
                joinOrder.Clear();
                foreach (object[] p in (object[])d[2])
                {
                    joinOrder.Add((int)p[0]);
                    if ((int)p[0] != m.Actor) others.Add(new PhotonPlayer((int)p[0], (string)p[1]));
                }
                Callback("OnJoinedRoom");
                return;
            case "left":
                DestroyObjectsOf(0);
                foreach (PhotonView v in PhotonView.all)
                {
                    if (v.viewID < 1000) v.ownerId = 0;
                }
                room = null;
                others.Clear();
                joinOrder.Clear();
                return;
        }
        if (room == null) return;
        PhotonView view;
        switch (m.Kind)
        {
            case "playerJoined":
                joinOrder.Add(m.Actor);
                others.Add(new PhotonPlayer(m.Actor, (string)d[0]));
                break;
            case "playerLeft":
                joinOrder.Remove(m.Actor);
                others.RemoveAll(p => p.ID == m.Actor);
                DestroyObjectsOf(m.Actor);
                break;
            case "instantiate":
                Spawn((string)d[0], m.Actor, (int)d[1], new Vector3((float)d[2], (float)d[3], (float)d[4]));
                break;
            case "owner":
                view = PhotonView.Find((int)d[0]);
                if (view != null) view.ownerId = (int)d[1];
                break;
            case "rpc":
                view = PhotonView.Find((int)d[0]);
                if (view != null) view.Execute((string)d[1], (object[])d[2]);
                break;
            case "serialize":
                view = PhotonView.Find((int)d[0]);
                if (view != null && !view.isMine) view.Stream(new PhotonStream(false, (object[])d[1]));
                break;
        }
    }

    // Instantiated objects of that player (0: of every player) go at this dispatch.
    static void DestroyObjectsOf(int actor)
    {
        foreach (PhotonView v in PhotonView.all.ToArray())
        {
            if (!v.destroyed && v.viewID >= 1000 && (actor == 0 || v.viewID / 1000 == actor)) Engine.DestroyNow(v.gameObject);
        }
    }

    // Each frame every active view that is ours writes its observed components to the others.
    internal static void Serialize()
    {
        PhotonView.all.RemoveAll(v => v.destroyed);
        if (peer == null || room == null) return;
        // Views are written every frame; PUN sends them at PhotonNetwork.sendRateOnSerialize, ten
        // times a second by default.
        foreach (PhotonView v in PhotonView.all.ToArray())
        {
            if (v.destroyed || !v.gameObject.activeInHierarchy || !v.isMine || v.ObservedComponents.Count == 0) continue;
            PhotonStream s = new PhotonStream(true, null);
            v.Stream(s);
            Send(new PhotonServer.Message("serialize", localPlayer.ID, v.viewID, s.Values), 0, false);
        }
    }
}
