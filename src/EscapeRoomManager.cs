/*
 * Holds the escape room state and spreads every change in three steps: each Send...Message method
 * sets the state, broadcasts the matching OnEscapeRoom... message to all root objects of the
 * active scene, then sends the state over the network. As server it sends to all connections; with
 * a client connection it sends to the server. Received state messages go through SetState, which
 * ignores the state already held, so a peer that gets its own state back does not send it again.
 * Each new server connection is sent the current state. Clients can ask the server to complete the
 * room through message id 59.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// This class is a singleton manager for (starting, pausing, stopping) an escape room.
/// </summary>
public class EscapeRoomManager : SingletonBehaviour<EscapeRoomManager>
{
    /// <summary>
    /// Network message id shared by SendCompleteEscapeRoom and the server handler registered in
    /// RegisterServerMessages; both sides must use the same value.
    /// </summary>
    private const short MsgCompleteEscapeRoom = 59;

    /// <summary>
    /// Inspector buttons that call the start, stop and reset methods by name.
    /// </summary>
    [Buttons("Start", nameof(SendStartEscapeRoomMessage), "Stop", nameof(SendStopEscapeRoomMessage), "Reset", nameof(SendResetEscapeRoomMessage))]
    public Nothing debug;

    public EscapeRoomState state = EscapeRoomState.PAUSED;
    [Header("Server event")]
    public UnityEvent onEscapeRoomCompleted;

    protected override void OnDestroying()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnInitialize()
    {
        RegisterServerMessages();
        NetworkMessageManager.Get().OnClientEscapeRoomStateMessage.AddListener(OnEscapeRoomStateMessage);
        // Brings each newly connected client up to date by sending it the current state.
        CustomNetworkManager.Instance.OnServerConnection.AddListener(
            (connId) => NetworkMessageManager.Get().SendTo(GetCurrentStateMessage(), connId));
    }

    public void OnEscapeRoomStateMessage(EscapeRoomStateMessage msg, int connectionId)
    {
        // The connection id is ignored; every incoming state goes through the same transition path
        // as local calls.
        SetState(msg.escapeRoomState);
    }

    public void SendStartEscapeRoomMessage()
    {
        state = EscapeRoomState.PLAYING;
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            go.BroadcastMessage("OnEscapeRoomStart", SendMessageOptions.DontRequireReceiver);
        }
        SendEscapeRoomState();
    }

    public void SendResetEscapeRoomMessage()
    {
        state = EscapeRoomState.CLEARED;
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            go.BroadcastMessage("OnEscapeRoomReset", SendMessageOptions.DontRequireReceiver);
        }
        SendEscapeRoomState();
    }

    /// <summary>
    /// Does the same as SendPauseEscapeRoomMessage: PAUSED state and an OnEscapeRoomPause
    /// broadcast.
    /// </summary>
    public void SendStopEscapeRoomMessage()
    {
        state = EscapeRoomState.PAUSED;
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            go.BroadcastMessage("OnEscapeRoomPause", SendMessageOptions.DontRequireReceiver);
        }
        SendEscapeRoomState();
    }

    public void SendPauseEscapeRoomMessage()
    {
        state = EscapeRoomState.PAUSED;
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            go.BroadcastMessage("OnEscapeRoomPause", SendMessageOptions.DontRequireReceiver);
        }
        SendEscapeRoomState();
    }

    public void SendCompleteEscapeRoomMessage()
    {
        state = EscapeRoomState.COMPLETED;
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            go.BroadcastMessage("OnEscapeRoomCompleted", SendMessageOptions.DontRequireReceiver);
        }
        SendEscapeRoomState();
    }
    public void SendFailedEscapeRoomMessage()
    {
        state = EscapeRoomState.FAILED;
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            go.BroadcastMessage("OnEscapeRoomFailed", SendMessageOptions.DontRequireReceiver);
        }
        SendEscapeRoomState();
    }

    /// <summary>
    /// The parameter shadows the field; the comparison is against this.state, so repeated states do
    /// nothing.
    /// </summary>
    public void SetState(EscapeRoomState state)
    { 
        if(state != this.state)
        {
            switch (state)
            {
                case EscapeRoomState.CLEARED:
                    SendResetEscapeRoomMessage();
                    break;
                case EscapeRoomState.COMPLETED:
                    SendCompleteEscapeRoomMessage();
                    break;
                case EscapeRoomState.FAILED:
                    SendFailedEscapeRoomMessage();
                    break;
                case EscapeRoomState.PAUSED:
                    SendPauseEscapeRoomMessage();
                    break;
                case EscapeRoomState.PLAYING:
                    SendStartEscapeRoomMessage();
                    // A state value not listed here is ignored.
                    break;
            }
        }
    }

    /// <summary>
    /// Completes the room locally and sends the state first, then raises the inspector event.
    /// </summary>
    public void CompleteEscapeRoom()
    {
        SendCompleteEscapeRoomMessage();
        onEscapeRoomCompleted.Invoke();
    }

    EscapeRoomStateMessage GetCurrentStateMessage()
    {
        return new EscapeRoomStateMessage()
        {
            escapeRoomState = state
        };
    }

    public void SendEscapeRoomState()
    {
        // On a host, where this is the server and also has a client connection, both branches run.
        if (CustomNetworkManager.Instance.IsServer)
        {
            NetworkMessageManager.Get().SendToAll(GetCurrentStateMessage());
        }
        var clientConn = CustomNetworkManager.Instance.client;
        if (clientConn != null)
        {
            NetworkMessageManager.Get().SendToServer(GetCurrentStateMessage());
        }
    }

    public void SendCompleteEscapeRoom()
    {
        // Without a client connection the request is only logged and dropped.
        var conn = CustomNetworkManager.Instance.client;
        if (conn == null)
        {
            Debug.LogError("Can't send end escape room message; no connection");
            return;
        }
        conn.Send(MsgCompleteEscapeRoom, new CompleteEscapeRoomMessage());
    }

    void RegisterServerMessages()
    {
        NetworkServer.RegisterHandler(MsgCompleteEscapeRoom,
            OnCompleteEscapeRoomMessage);
    }

    /// <summary>
    /// The message content is not read; receiving the id alone completes the room on the server.
    /// </summary>
    void OnCompleteEscapeRoomMessage(NetworkMessage netMsg)
    {
        CompleteEscapeRoom();
    }

    public void DebugChat()
    {
        // Stops every coroutine on this behaviour, so pressing the key again restarts the sequence
        // instead of running two at once.
        StopAllCoroutines();
        StartCoroutine(DebugchatSequence());
    }

    /// <summary>
    /// Feeds five scripted messages straight into ChatScreen, one from each sender type and a
    /// notification, 0.25 s and then 3 s apart, bypassing ChatManager.
    /// </summary>
    IEnumerator DebugchatSequence()
    {
        yield return new WaitForSeconds(0.25f);
        var message = new ChatMessage(ChatMessage.SenderType.FATHER, "Hallo Cornelis. Dit is je vader. Je kan mij hier om advies vragen als je er niet uit komt. Let op: het kost je wel 1 minuut van je tijd.");
        ChatScreen.Get().OnChatMessageReceived(message);
        yield return new WaitForSeconds(3);
        message = new ChatMessage(ChatMessage.SenderType.PLAYER, "Hoe komen we door de 3e deur, vader?");
        ChatScreen.Get().OnChatMessageReceived(message);
        yield return new WaitForSeconds(3);
        message = new ChatMessage(ChatMessage.SenderType.NOTIFICATION, "5 miljoen seconden aftrekken");
        ChatScreen.Get().OnChatMessageReceived(message);
        yield return new WaitForSeconds(3);
        message = new ChatMessage(ChatMessage.SenderType.FATHER, "Vind de 3e sleutel door het 5e wiel op het oosten te draaien.");
        ChatScreen.Get().OnChatMessageReceived(message);
        yield return new WaitForSeconds(3);
        message = new ChatMessage(ChatMessage.SenderType.PLAYER, "We begrijpen de 4e kamer niet. Wat doet de pop met het cijferslot?");
        ChatScreen.Get().OnChatMessageReceived(message);
    }

    void Update()
    {
        // Only in debug builds: releasing D together with the function key condition from
        // InputUtils plays the sample chat.
        if (Debug.isDebugBuild && InputUtils.IsFunctionKey()
            && Input.GetKeyUp(KeyCode.D))
            DebugChat();
    }

}
