// Stand-in for the Photon Cloud: one in-memory master server with its rooms, shared by every phone
// the host runs. It takes the PUN client's requests and hands each peer its answers and the others'
// events as Messages; the client dispatches them at its next frame. Only BCL types cross.
using System;
using System.Collections.Generic;

public class PhotonServer
{
    public class Message
    {
        public string Kind;
        public int Actor;
        public object[] Data;

        public Message(string kind, int actor, params object[] data) { Kind = kind; Actor = actor; Data = data; }
    }

    public class Peer
    {
        public string Version;
        public string Name;
        public bool JoinLobby;
        public Action<Message> Receive;
        public Room Room;
        public int Actor;
    }

    public class Room
    {
        public string Name;
        public string Version;
        public int MaxPlayers;
        public bool IsVisible = true;
        public Dictionary<string, object> Properties;
        public readonly List<Peer> Players = new List<Peer>();
        public readonly List<Message> Cache = new List<Message>();
        public int LastActor;
    }

    readonly List<Peer> peers = new List<Peer>();
    readonly List<Room> rooms = new List<Room>();

    public int CountOfPlayers { get { return peers.Count; } }

    public Peer Connect(string version, bool joinLobby, Action<Message> receive)
    {
        Peer p = new Peer { Version = version, JoinLobby = joinLobby, Receive = receive };
        peers.Add(p);
        if (joinLobby) p.Receive(new Message("lobby", 0));
        return p;
    }

    public void Disconnect(Peer p)
    {
        if (!peers.Remove(p)) return;
        Leave(p);
    }

    public void CreateRoom(Peer p, string name, int maxPlayers, bool visible, Dictionary<string, object> properties)
    {
        if (rooms.Exists(r => r.Name == name))
        {
            p.Receive(new Message("createFailed", 0));
            return;
        }
        Room room = new Room { Name = name, Version = p.Version, MaxPlayers = maxPlayers, IsVisible = visible, Properties = properties };
        rooms.Add(room);
        Enter(p, room);
    }

    public void JoinRoom(Peer p, string name)
    {
        Room room = rooms.Find(r => r.Name == name && r.Version == p.Version && r.Players.Count < r.MaxPlayers);
        if (room == null) p.Receive(new Message("joinFailed", 0));
        else Enter(p, room);
    }

    // A random join takes a visible room of the same version that is not full, of the size asked
    // for, whose properties hold every expected key with its value.
    public void JoinRandomRoom(Peer p, Dictionary<string, object> expected, int maxPlayers)
    {
        Room room = rooms.Find(r => r.IsVisible && r.Version == p.Version && r.Players.Count < r.MaxPlayers
            && (maxPlayers == 0 || r.MaxPlayers == maxPlayers) && Holds(r.Properties, expected));
        if (room == null) p.Receive(new Message("randomFailed", 0));
        else Enter(p, room);
    }

    static bool Holds(Dictionary<string, object> properties, Dictionary<string, object> expected)
    {
        foreach (KeyValuePair<string, object> e in expected)
        {
            object v;
            if (properties == null || !properties.TryGetValue(e.Key, out v) || !Equals(v, e.Value)) return false;
        }
        return true;
    }

    void Enter(Peer p, Room room)
    {
        p.Room = room;
        p.Actor = ++room.LastActor;
        room.Players.Add(p);
        List<object> players = new List<object>();
        foreach (Peer other in room.Players) players.Add(new object[] { other.Actor, other.Name });
        p.Receive(new Message("joined", p.Actor, room.Name, room.IsVisible, players.ToArray()));
        foreach (Message kept in room.Cache) p.Receive(kept);
        foreach (Peer other in room.Players)
        {
            if (other != p) other.Receive(new Message("playerJoined", p.Actor, p.Name));
        }
    }

    public void LeaveRoom(Peer p)
    {
        Leave(p);
        if (p.JoinLobby && peers.Contains(p)) p.Receive(new Message("lobby", 0));
    }

    // A leaving player's kept instantiations go, and every phone in the room (its own included)
    // is told, so that each destroys that player's objects.
    void Leave(Peer p)
    {
        Room room = p.Room;
        if (room == null) return;
        room.Players.Remove(p);
        room.Cache.RemoveAll(m => m.Actor == p.Actor);
        p.Room = null;
        p.Receive(new Message("left", p.Actor));
        foreach (Peer other in room.Players) other.Receive(new Message("playerLeft", p.Actor));
        if (room.Players.Count == 0) rooms.Remove(room);
    }

    public void SetVisible(Peer p, bool visible)
    {
        if (p.Room != null) p.Room.IsVisible = visible;
    }

    // target: 0 the others, -1 everyone (sender included), else that actor. Kept messages are
    // handed to players who join later.
    public void Send(Peer from, Message m, int target, bool keep)
    {
        Room room = from.Room;
        if (room == null) return;
        if (keep) room.Cache.Add(m);
        foreach (Peer p in room.Players.ToArray())
        {
            if (target == -1 || (target == 0 && p != from) || p.Actor == target) p.Receive(m);
        }
    }
}
