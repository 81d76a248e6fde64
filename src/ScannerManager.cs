using UnityEngine;

/// <summary>
/// The player device's scanner screen; it opens and closes the chat panel on button actions.
/// </summary>
public class ScannerManager : SingletonBehaviour<ScannerManager>
{
    [Header("References")]
    public GameObject chatPanel;

    public void OnButtonPress(ButtonAction action)
    {
        switch (action)
        {
            case ButtonAction.OPEN_CHAT:
                chatPanel.SetActive(true);
                ChatScreen.Get().OnOpenChat();
                break;
            case ButtonAction.CLOSE_CHAT:
                chatPanel.SetActive(false);
                break;
        }
    }

    public bool IsChatOpened()
    {
        return chatPanel.activeInHierarchy;
    }

    protected override void OnInitialize()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnDestroying()
    {
    }
}
