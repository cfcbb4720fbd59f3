// Stand-in for Photon PUN classic (global-namespace API): an in-process server where the local player is alone.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum ConnectionState { Disconnected, Connected }
public enum ClientState { PeerCreated, ConnectedToMaster, JoinedLobby, Joined, Disconnected }
public enum CloudRegionCode { eu, us, asia, jp, au }
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPCAttribute : Attribute { }

public class PhotonPlayer { }
public class TypedLobby { }

public class Room
{
	public string name { get; }
	public bool visible { get; set; }
	internal Room(string name, bool visible) { this.name = name; this.visible = visible; }
}

public class RoomOptions
{
	public bool IsOpen { get; set; } = true;
	public bool IsVisible { get; set; } = true;
	public bool isOpen { get => IsOpen; set => IsOpen = value; }
	public bool isVisible { get => IsVisible; set => IsVisible = value; }
	public byte maxPlayers;
}

public static class PhotonNetwork
{
	static readonly PhotonPlayer localPlayer = new PhotonPlayer();

	static PhotonStandIn S => PhotonStandIn.Get();
	public static ClientState connectionStateDetailed => S.state;
	public static ConnectionState connectionState => S.state == ClientState.PeerCreated || S.state == ClientState.Disconnected ? ConnectionState.Disconnected : ConnectionState.Connected;
	public static bool connected => connectionState == ConnectionState.Connected;
	public static bool inRoom => S.state == ClientState.Joined;
	public static bool isMasterClient => inRoom;
	public static Room room => inRoom ? S.room : null;
	public static PhotonPlayer[] playerList => inRoom ? new[] { localPlayer } : new PhotonPlayer[0];

	public static bool ConnectToBestCloudServer(string gameVersion) => Connect();
	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion) => Connect();

	static bool Connect()
	{
		if (connectionState != ConnectionState.Disconnected) { Debug.Log("Connect() failed. Can only connect while in state 'Disconnected'. Current state: " + S.state); return false; }
		// The state jumps to JoinedLobby at once, unlike Photon, which first connects over the
		// network and can fail when no server answers.
		S.state = ClientState.JoinedLobby;
		S.Send("OnConnectedToPhoton");
		S.Send("OnJoinedLobby");
		return true;
	}

	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected) return;
		S.state = ClientState.Disconnected;
		S.room = null;
		S.Send("OnDisconnectedFromPhoton");
	}

	static bool OnMaster(string op)
	{
		if (S.state == ClientState.JoinedLobby) return true;
		Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations. Current state: " + S.state);
		return false;
	}

	public static bool JoinRandomRoom(System.Collections.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!OnMaster("JoinRandomRoom")) return false;
		// Always fails with no match, unlike Photon, which joins a fitting open room when one
		// exists.
		S.Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!OnMaster("CreateRoom")) return false;
		// A null name becomes room1, room2 and so on; Photon's server assigns a unique name
		// instead.
		Enter(roomName ?? "room" + ++S.roomCount, roomOptions == null || roomOptions.IsVisible);
		S.Send("OnCreatedRoom");
		S.Send("OnJoinedRoom");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!OnMaster("JoinRoom")) return false;
		// Always succeeds and makes a room by that name, unlike Photon, which fails when no such
		// room exists.
		Enter(roomName, true);
		S.Send("OnJoinedRoom");
		return true;
	}

	static void Enter(string name, bool visible)
	{
		S.state = ClientState.Joined;
		S.room = new Room(name, visible);
	}

	public static bool LeaveRoom()
	{
		if (!inRoom) return false;
		S.state = ClientState.JoinedLobby;
		S.room = null;
		S.Send("OnLeftRoom");
		return true;
	}
}

public class PhotonView : MonoBehaviour
{
	public static PhotonView Get(Component component)
	{
		PhotonView view = component.GetComponent<PhotonView>();
		// Adds a PhotonView when there is none, unlike PUN, whose Get returns null.
		return view != null ? view : component.gameObject.AddComponent<PhotonView>();
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom || target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
		{
			if (mb.gameObject != gameObject) continue;
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.GetParameters().Length == parameters.Length && m.IsDefined(typeof(PunRPCAttribute), true))
				{
					try { m.Invoke(mb, parameters); }
					catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
					return;
				}
		}
		Debug.LogError("PhotonView on " + name + " has no method \"" + methodName + "\" marked with [PunRPC] taking " + parameters.Length + " argument(s).");
	}
}

// The hidden object that holds the in-process server's state and delivers its callbacks on the next frame.
sealed class PhotonStandIn : MonoBehaviour
{
	static PhotonStandIn instance;
	internal ClientState state = ClientState.PeerCreated;
	internal Room room;
	internal int roomCount;
	readonly List<KeyValuePair<string, object[]>> pending = new List<KeyValuePair<string, object[]>>();

	internal static PhotonStandIn Get()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("PhotonStandIn");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PhotonStandIn>();
		}
		return instance;
	}

	internal void Send(string callback, params object[] args) => pending.Add(new KeyValuePair<string, object[]>(callback, args));

	void Update()
	{
		var now = pending.ToArray();
		pending.Clear();
		foreach (var cb in now)
			foreach (MonoBehaviour mb in FindObjectsOfType(typeof(MonoBehaviour)))
			{
				MethodInfo m = mb.GetType().GetMethod(cb.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { cb.Value }); }
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			}
	}
}
