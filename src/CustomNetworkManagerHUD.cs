/*
 * Holds placement and visibility settings for a network HUD and caches the NetworkManager on the
 * same object; Update only checks showGUI and draws nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NetworkManager))]
public class CustomNetworkManagerHUD : MonoBehaviour
{
	public NetworkManager manager;

	[SerializeField]
	public int offsetX;
	[SerializeField]
	public int offsetY;

	bool m_ShowServer;

	[SerializeField]
	public bool showGUI = true;

	void Awake()
	{
		manager = GetComponent<NetworkManager>();
	}

	void Update()
	{
		if (!showGUI)
			return;
	}
}
