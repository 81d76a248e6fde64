/*
 * Plays the intro or outro video on clients when the server commands it, and reports back when
 * playback ends. The server sends SET_ROOM_PLAYER_VIDEO to all clients, and OnVideoStart either
 * switches to the video camera and plays, or stops. OnStop restores the normal camera and sends
 * ROOM_PLAYER_VIDEO_STOPPED, which the server turns into onVideoStopped. The playing flag makes
 * the camera switch and the stop report happen once per playback.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Video;

public class RoomVideoPlayer : SingletonBehaviour<RoomVideoPlayer>
{

	public VideoPlayer player;
	public GameObject playerContainer;
	public float stopCheckDelay;

	[ReadOnly]
	public float stopCheckTimer;

	public Camera normalCamera;
	public Camera videoCamera;

	public VideoClip introVideo;
	public string introVideoAsset;
	public VideoClip outroVideo;
	public string outroVideoAsset;

	[Header("Server event")]
	public UnityEngine.Events.UnityEvent onVideoStopped;

	private bool playing;

	protected override void OnDestroying()
	{
	}

	protected override void OnEnabling()
	{
	}

	protected override void OnInitialize()
	{
		NetworkServer.RegisterHandler((short) CustomMessageTypes.ROOM_PLAYER_VIDEO_STOPPED, OnVideoStopped);
		CustomNetworkManager.Instance.OnClientConnection.AddListener((int connectionId) =>
		{
			RegisterClientMessages();
		});

		// Registers at once when a connected client already exists, since the connection event may
		// have fired before this ran.
		if (CustomNetworkManager.Instance.IsClient && CustomNetworkManager.Instance.IsClientConnected())
		{
			RegisterClientMessages();
		}
	}

	public void SetVideos()
	{

	}

	public void RemoveVideos()
	{

	}

	public void SendPlayVideoMessage(RoomVideos video)
	{
		NetworkServer.SendToAll((short) CustomMessageTypes.SET_ROOM_PLAYER_VIDEO, new RoomVideoPlayMessage() { play = true, video = video });
	}

	public void SendStopVideoMessage()
	{
		NetworkServer.SendToAll((short) CustomMessageTypes.SET_ROOM_PLAYER_VIDEO, new RoomVideoPlayMessage() { play = false });
	}

	void OnVideoStopped(NetworkMessage netMsg)
	{
		onVideoStopped.Invoke();
	}

	void RegisterClientMessages()
	{
		var client = CustomNetworkManager.Instance.client;
		if (client == null)
		{
			return;
		}

		client.RegisterHandler((short) CustomMessageTypes.SET_ROOM_PLAYER_VIDEO, OnVideoStart);
	}

	void OnVideoStart(NetworkMessage netMsg)
	{
		RoomVideoPlayMessage msg = netMsg.ReadMessage<RoomVideoPlayMessage>();

		if (!msg.play)
		{
			player.Stop();
			OnStop();
			return;
		}

		OnPlay();

		// Any other RoomVideos value keeps the clip that is already assigned.
		switch (msg.video)
		{
			case RoomVideos.INTRO:
				player.clip = introVideo;
				break;
			case RoomVideos.OUTRO:
				player.clip = outroVideo;
				break;
		}

		player.Play();
		// Delays the end-of-video check in Update by stopCheckDelay seconds after Play.
		stopCheckTimer = stopCheckDelay;
	}

	private void Update()
	{
		stopCheckTimer -= Time.deltaTime;
		if (stopCheckTimer <= 0)
		{
			stopCheckTimer = 0;
		}

		// With stopCheckDelay 1, a video started at t=5 is first checked at about t=6; if the
		// player is not playing then, OnStop reports the end.
		if (stopCheckTimer == 0 && !player.isPlaying)
		{
			OnStop();
		}
	}

	private void OnDestroy()
	{
		OnStop();
	}

	private void OnApplicationQuit()
	{
		OnStop();
	}

	private void OnPlay()
	{
		if (playing)
		{
			return;
		}

		playing = true;
		normalCamera.gameObject.SetActive(false);
		videoCamera.gameObject.SetActive(true);
	}

	private void OnStop()
	{
		if (!playing)
		{
			return;
		}

		playing = false;
		normalCamera.gameObject.SetActive(true);
		videoCamera.gameObject.SetActive(false);

		// Without a client, the cameras are still restored; only the report is skipped.
		var client = CustomNetworkManager.Instance.client;
		if (client == null)
		{
			Debug.LogError("Can't send the room video player status; no connection");
			return;
		}
		client.Send((short) CustomMessageTypes.ROOM_PLAYER_VIDEO_STOPPED, new RoomVideoStoppedMessage());
	}
}
