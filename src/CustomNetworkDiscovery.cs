/*
 * Runs LAN discovery according to role: the controller broadcasts as a discovery server, and every
 * other role listens as a client. A heard broadcast makes the client connect to its sender, and
 * each role change reruns UpdateMode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NetworkManager))]
public class CustomNetworkDiscovery : NetworkDiscovery
{

	// Use this for initialization
	void Start()
	{
		UpdateMode();
		RoleManager.Get().RoleChangedEvent += (s, e) =>
		{
			UpdateMode();
		};
	}

	public void UpdateMode()
	{
		if (RoleManager.Get().role == GameRole.CONTROLLER)
		{
			if (!isServer)
			{
				// A discovery already running in the other mode is stopped and its host removed
				// before it is reinitialised in the new mode.
				if (running)
				{
					StopBroadcast();
					NetworkTransport.RemoveHost(0);
				}

				Initialize();
				StartAsServer();
			}
		}
		else
		{
			if (!isClient)
			{
				if (running)
				{
					StopBroadcast();
					NetworkTransport.RemoveHost(0);
				}

				Initialize();
				StartAsClient();
			}
		}
	}

	public override void OnReceivedBroadcast(string fromAddress, string data)
	{
		StartCoroutine(TryConnectDelayed(fromAddress));
	}

	public IEnumerator TryConnectDelayed(string fromAddress)
	{
		// The connection is checked only after the 0.25 s wait, and once a client is connected,
		// later broadcasts are ignored.
		yield return new WaitForSeconds(0.25f);
		if (!CustomNetworkManager.Instance.IsClientConnected())
		{
			Debug.Log("Connecting to discovered host: " + fromAddress);
			CustomNetworkManager.Instance.networkAddress = fromAddress;
			NetworkManager.singleton.StartClient();
		}
	}
}
