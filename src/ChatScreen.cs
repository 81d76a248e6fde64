/*
 * Mirrors ChatManager's messages as pooled balloons under messagesRoot and keeps the unread
 * indicator in step with them. Single messages arrive through OnChatMessageReceived and are
 * appended. A full history update rebuilds every balloon, but only when the set of Uuids has
 * changed. The messages list always matches what is on screen, and a reset clears both. The
 * listeners are attached in OnInitialize.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Displays chat messages on the device screen in the style of regular chat applications.
/// </summary>
public class ChatScreen : SingletonBehaviour<ChatScreen>, IEscapeRoomCore
{
    [Header("References")]
    public Transform messagesRoot;
    public ChatMessageBalloon prefabVader;
    public ChatMessageBalloon prefabPlayer;
    public ChatMessageBalloon prefabNotification;
    public GameObject unreadIndicator;

    /// <summary>
    /// Changed only through SetHasUnreadMessage, so the indicator gets one Pop or Unpop per real
    /// change.
    /// </summary>
    public bool hasUnreadMessage;

    private List<ChatMessage> messages = new List<ChatMessage>();


    public void OnEscapeRoomReset()
    {
        ClearMessages();
    }

    public void OnEscapeRoomStart()
    {
    }

    public void OnEscapeRoomPause()
    {
    }

    public void OnEscapeRoomCompleted()
    {
    }

    public void OnEscapeRoomFailed()
    {
    }

    public void OnOpenChat()
    {
        SetHasUnreadMessage(false);
    }

    public void OnUpdatedChatHistory()
    {
        var oldHistory = messages;
        var history = new List<ChatMessage>(ChatManager.Get().ChatHistory);
        // The lists are compared by Uuid only, so a history with the same Uuids in a new order or
        // with edited text causes no rebuild.
        var messagesRemoved = oldHistory.Any(m1 => !history.Any(m2 => m1.Uuid == m2.Uuid));
        var messagesAdded = history.Any(m1 => !oldHistory.Any(m2 => m1.Uuid == m2.Uuid));
        if (messagesRemoved || messagesAdded)
        {
            // ClearMessages empties the same list object oldHistory points to, and PlaceMessage
            // then refills it. Afterwards messages is replaced by the new history copy, which has
            // the same contents.
            ClearMessages();
            foreach (var message in history)
            {
                PlaceMessage(message);
            }
            messages = history;
        }
        // The unread flag is also cleared when an update adds nothing or the chat is open.
        SetHasUnreadMessage(messagesAdded && !ScannerManager.Get().IsChatOpened());
    }

    void SetHasUnreadMessage(bool hasUnreadMessage)
    {
        if (this.hasUnreadMessage != hasUnreadMessage)
        {
            this.hasUnreadMessage = hasUnreadMessage;
            // Uses DontRequireReceiver, so an indicator without Pop or Unpop handlers does not log
            // an error.
            unreadIndicator.BroadcastMessage(hasUnreadMessage ? "Pop" : "Unpop", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Called to place a chat messages on screen.
    /// </summary>
    /// <param name="message">Message to display on the chat.</param>
    public void OnChatMessageReceived(ChatMessage message)
    {
        // This check uses ChatMessage's own equality rather than the Uuid comparison above, so a
        // message already on screen is not placed twice.
        if (!messages.Contains(message))
        {
            var arController = ScannerManager.Get();
            // The unread flag is set only while the chat is closed, and cleared otherwise.
            SetHasUnreadMessage(!arController.IsChatOpened());
            PlaceMessage(message);
        }
    }

    private void PlaceMessage(ChatMessage message)
    {
        // The balloon is taken from Pool under messagesRoot using the prefab chosen for the
        // sender.
        var balloon = Pool.get(messagesRoot, GetPrefab(message.Sender));
        balloon.Setup(message.Message);
        messages.Add(message);
    }

    private ChatMessageBalloon GetPrefab(ChatMessage.SenderType sender)
    {
        switch (sender)
        {
            case ChatMessage.SenderType.FATHER:
                return prefabVader;
            case ChatMessage.SenderType.PLAYER:
                return prefabPlayer;
            case ChatMessage.SenderType.NOTIFICATION:
                return prefabNotification;
            // An unrecognised sender is shown with the father balloon.
            default:
                return prefabVader;
        }
    }

    private void ClearMessages()
    {
        // Children are first handed back to Pool. Any that remain under messagesRoot are then
        // destroyed, which Unity does at the end of the frame, so childCount does not shrink
        // during the loop.
        Pool.putChildren(messagesRoot);
        for (var i = 0; i < messagesRoot.transform.childCount; i++)
        {
            Destroy(messagesRoot.GetChild(i).gameObject);
        }
        messages.Clear();
    }

    protected override void OnInitialize()
    {
        ClearMessages();

        // Both listeners are attached once here; ClearMessages first empties any children placed
        // in the scene.
        ChatManager.Get().OnChatMessage.AddListener(OnChatMessageReceived);
        ChatManager.Get().OnUpdatedChatHistory.AddListener(OnUpdatedChatHistory);
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnDestroying()
    {
    }
}
