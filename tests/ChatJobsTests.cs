/*
 * Runs the chat on the host device through Commands. It checks that an incoming message adds a
 * balloon and shows the unread indicator until a bullet hit on the open-chat button opens the
 * panel, that a reset clears the balloons, that a client without a connection sends nothing, and
 * that a key chord plays a sample conversation.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The chat on the host device: balloons, the unread indicator, the chat buttons and the debug chat.
public class ChatJobsTests : AppTest
{
    /// <summary>
    /// These are the names of Messages' active children, so balloons that have been deactivated do
    /// not count.
    /// </summary>
    static string[] Balloons => Kids("Messages");
    static bool Unread => Find<ChatScreen>("ChatScreen").hasUnreadMessage;

    [Fact]
    public void MessageIntoTheClosedChatPopsTheIndicatorUntilTheChatButtonOpensIt()
    {
        Load();
        Run(ShowPlayerPanel, "send PlayerPanel Enable", "select CloseChatButton", "send BulletManager OnButtonHit", "wait 0.3");
        Assert.False(Find("ChatPanel").activeSelf);
        // The chat panel is closed at this point, so the message is left unread and the indicator
        // is fully opaque.
        Run("send ChatManager SendChatMessage Look behind the painting", "wait 0.3");
        Assert.Equal(new[] { "FatherBalloon(Clone)" }, Balloons);
        Assert.Equal("Look behind the painting", Find<Text>("Message").text);
        Assert.True(Unread);
        Assert.Equal(1, Find<Image>("UnreadIndicator").color.a);
        Run("select OpenChatButton", "send BulletManager OnButtonHit", "wait 0.1");
        Assert.False(Find("ChatPanel").activeSelf);                         // not before actionDelay
        Run("wait 0.4");
        Assert.True(Find("ChatPanel").activeSelf);
        // Opening the chat marks the message read and makes the indicator transparent.
        Assert.False(Unread);
        Assert.Equal(0, Find<Image>("UnreadIndicator").color.a);
        Run("send EscapeRoomManager SendResetEscapeRoomMessage", "wait 0.1");
        Assert.Empty(Balloons);
    }

    [Fact]
    public void MessageIntoTheOpenChatIsReadAndWithoutAConnectionNoneIsSent()
    {
        Load();
        // The chat panel is open after loading, so a new message is read right away.
        Run("send ChatManager SendChatMessage One", "wait 0.3");
        Assert.Single(Balloons);
        Assert.False(Unread);
        // As CLIENT with no connection, the message is only logged as unsendable and adds no
        // balloon.
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.3", "send ChatManager SendChatMessage Two", "wait 0.3");
        Assert.True(Logged("Client not connected; Cannot send chat message!"));
        Assert.Single(Balloons);
    }

    [Fact]
    public void FunctionKeyHeldWhileDIsReleasedPlaysTheSampleChat()
    {
        Load();
        // D on its own does nothing; the sample chat needs F1 held while D is released.
        Run("key D", "wait 1");
        Assert.Empty(Balloons);
        Run("key F1 D", "wait 11.9");
        // At 11.9 s four balloons are shown, and by 12.3 s the fifth has appeared, in the listed
        // order.
        Assert.Equal(4, Balloons.Length);
        Run("wait 0.4");
        Assert.Equal(new[] { "Father", "Player", "Notification", "Father", "Player" }.Select(s => s + "Balloon(Clone)"), Balloons);
    }
}
