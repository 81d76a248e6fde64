/*
 * Routes typed network messages through UnityEngine.Networking. The server can send to all clients
 * or to one connection, and a client can send to the server. Received messages are read by a
 * generic handler registered per message ID, then raised on separate client and server events
 * together with the sender's connection id. Handlers are registered in OnInitialize, and the
 * client ones again on each client connection, since the client may not exist yet at startup.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkMessageManager : SingletonBehaviour<NetworkMessageManager> {
    #region attributes
    #region client
    public NetworkMessageEvent<EscapeRoomStateMessage> OnClientEscapeRoomStateMessage = new NetworkMessageEvent<EscapeRoomStateMessage>();
    #endregion client
    #region server
    public NetworkMessageEvent<EscapeRoomStateMessage> OnServerEscapeRoomStateMessage = new NetworkMessageEvent<EscapeRoomStateMessage>();
    #endregion server
    #endregion attributes

    #region functions
    #region sending
    /// <summary>
    /// Refused with a warning unless CustomNetworkManager reports this instance as the server. The
    /// ID from GetMessageID selects the handler on the receiving side.
    /// </summary>
    public void SendToAll(DortezaMessageBase msg) {
        if (!CustomNetworkManager.Instance.IsServer) {
            Debug.LogWarning("Only server is allowed to send " + msg.GetType().Name + " to all.");
            return;
        }

        Debug.Log("Sending " + msg.GetType().Name + " to all");
        NetworkServer.SendToAll(msg.GetMessageID(), msg);
    }
    public void SendTo(DortezaMessageBase msg, int connectionId) {
        if (!CustomNetworkManager.Instance.IsServer) {
            Debug.LogWarning("Only server is allowed to send " + msg.GetType().Name + " to a specific client.");
            return;
        }

        Debug.Log("Sending " + msg.GetType().Name + " to connectionId " + connectionId);
        NetworkServer.SendToClient(connectionId, msg.GetMessageID(), msg);
    }
    /// <summary>
    /// Needs an existing client object on CustomNetworkManager; otherwise the message is dropped
    /// with a warning.
    /// </summary>
    public void SendToServer(DortezaMessageBase msg) {
        var netClient = CustomNetworkManager.Instance.client;

        if (netClient == null) {
            Debug.LogWarning("No client connected to send message " + msg.GetType().Name);
            return;
        }

        Debug.Log("Sending " + msg.GetType().Name + " to server");
        netClient.Send(msg.GetMessageID(), msg);
    }
    #endregion sending
    #region receiving
    private void RegisterServerMessages() {
        NetworkServer.RegisterHandler((short)DortezaMessageID.EscapeRoomStateMessage, HandleServerMessage<EscapeRoomStateMessage>);
    }
    private void RegisterClientMessages() {
        var netClient = CustomNetworkManager.Instance.client;

        if (netClient == null) {
            return;
        }

        netClient.RegisterHandler((short)DortezaMessageID.EscapeRoomStateMessage, HandleClientMessage<EscapeRoomStateMessage>);
    }

    /// <summary>
    /// Uses -1 as the connection id when the message has no connection. The cast goes through
    /// object because a generic T cannot be cast straight to a concrete class, and each new message
    /// type needs its own branch here and in HandleServerMessage.
    /// </summary>
    public void HandleClientMessage<T>(NetworkMessage netMsg) where T : DortezaMessageBase, new() {
        var msg = netMsg.ReadMessage<T>();

        int connectionId = netMsg.conn == null ? -1 : netMsg.conn.connectionId;

        System.Type type = typeof(T);

        if (type == typeof(EscapeRoomStateMessage)) {
            OnClientEscapeRoomStateMessage.Invoke((EscapeRoomStateMessage)(object)msg, connectionId);
        }
    }
    public void HandleServerMessage<T>(NetworkMessage netMsg) where T : DortezaMessageBase, new() {
        var msg = netMsg.ReadMessage<T>();
        
        // Unlike the client handler, this reads conn without a null check, so every server-side
        // message is expected to carry a connection.
        int connectionId = netMsg.conn.connectionId;

        System.Type type = typeof(T);

        if (type == typeof(EscapeRoomStateMessage)) {
            OnServerEscapeRoomStateMessage.Invoke((EscapeRoomStateMessage)(object)msg, connectionId);
        }
    }
    #endregion receiving

    protected override void OnDestroying() { }
    protected override void OnEnabling() { }
    protected override void OnInitialize() {
        RegisterServerMessages();
        RegisterClientMessages();
        // The connection argument is ignored. Registering again on each connection binds the
        // handlers to the client that exists at that time.
        CustomNetworkManager.Instance.OnClientConnection.AddListener((int c) => { RegisterClientMessages(); });
    }
    #endregion functions
}
