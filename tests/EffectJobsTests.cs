/*
 * Drives the controller's visual effects and the edge swipe through scripted frames, then reads
 * the scene objects back by name. Some effects are started by Run commands and others by direct
 * static or pool calls. The swipe checks set the role to CLIENT first, so the player panel and its
 * chat are live. The effect checks end by counting pooled objects that are inactive again. The
 * motion checks compare positions and angles before and after timed waits or single frame steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The edge swipe and the effects, on a controller whose player panel shows once the role is CLIENT.
public class EffectJobsTests : AppTest
{
    [Fact]
    public void EdgeSwipesCloseAndOpenTheChatOnlyFromTheirBandAndFarEnough()
    {
        Load();
        // A left-to-right swipe from 100 to 900 must leave the chat closed. The short wait lets
        // the role change bring up the player panel first.
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.1", "mouse down 100 500", "mouse up 900 500");
        Assert.False(Find("ChatPanel").activeSelf);
        // Neither swipe may open the chat: the first starts at 800, outside the edge band, and the
        // second covers only 300 px.
        Run("mouse down 800 500", "mouse up 100 500", "mouse down 1800 500", "mouse up 1500 500");
        Assert.False(Find("ChatPanel").activeSelf);
        // From 1800 to 900 is both inside the right band and far enough. The 0.3 s wait gives the
        // panel time to open.
        Run("mouse down 1800 500", "mouse up 900 500", "wait 0.3");
        Assert.True(Find("ChatPanel").activeSelf);
    }

    [Fact]
    public void FlashesAndConfettiPlayOnceThenGoBackToThePool()
    {
        Load();
        Run("send Flash FlashNow", "wait 0.1");
        Assert.True(Find<Image>("Flash").color.a > 0.5f);
        // After completing the room and exploding confetti, the Confetti holder has 12 children
        // and the first flash has faded to alpha 0.
        Run("send EscapeRoomManager SendCompleteEscapeRoomMessage", "wait 0.5", "send Confetti Explode");
        Assert.Equal((12, 0f), (Find("Confetti").transform.childCount, Find<Image>("Flash").color.a));
        PartyManager.FlashUI(Color.red, 0.5f);
        PartyManager.Confetti(Vector3.zero);
        // A flash is taken straight from the pool and started in red for one second, so UIFlash is
        // checked mid-fade and again after it ends.
        var flash = Pool.get(Find<PartyManager>("PartyManager").originalFlash.gameObject);
        flash.GetComponent<FlashScript>().Initialize(Color.red, 1);
        Run("wait 0.2");
        Assert.InRange(Find<Image>("UIFlash").color.a, 0.3f, 0.9f);
        Run("wait 2");
        Assert.Equal(0, Find<Image>("UIFlash").color.a);
        Assert.Equal(0, Find("Confetti").transform.childCount);
        // Two seconds later every effect has been returned to the pool: 14 of its children are
        // inactive.
        Assert.Equal(14, Find("Pool").transform.Cast<Transform>().Count(t => !t.gameObject.activeSelf));
    }

    [Fact]
    public void ShakersComeBackToRestWhileFlyersAndRotatorsKeepMoving()
    {
        Load();
        var cam = Find("MainCamera").transform;
        var model = Find("Model").transform.eulerAngles;
        var spin = Find("Spinner").transform.eulerAngles.z;
        // Shakes every registered shaker along x with strength 1. After 0.1 s the camera is more
        // than 2 units off, and 0.5 s later it is back at exactly zero.
        Shaker.ShakeAll(Vector3.right, 1);
        Run("wait 0.1");
        Assert.True(cam.localPosition.x > 2);
        Run("wait 0.5");
        Assert.Equal(Vector3.zero, cam.localPosition);
        // During the same 0.6 s the Model has rotated and the Spinner has advanced 72 degrees
        // about z, to one decimal.
        Assert.NotEqual(model, Find("Model").transform.eulerAngles);
        Assert.Equal(72, Find("Spinner").transform.eulerAngles.z - spin, 1);
        // Object.Destroy takes effect at the end of the frame, so the wait lets the component go
        // before ShakeAll runs again.
        Object.Destroy(Find<Shaker>("MainCamera"));
        Run("wait 0.1");
        Shaker.ShakeAll(Vector3.right, 1);                                  // a destroyed shaker is no longer reached
        var logo = Find("Logo").transform;
        // Sums the Logo's movement over 30 single frame steps, giving the length of its path.
        float Path() { float d = 0; for (int i = 0; i < 30; i++) { var p = logo.localPosition; commands.Step(); d += (logo.localPosition - p).magnitude; } return d; }
        float normal = Path();
        // SpeedUp(9, 1) must more than double the distance covered in the same 30 frames.
        Find<RandomFlyScript>("Logo").SpeedUp(9, 1);
        Assert.True(Path() > 2 * normal);
    }

    [Fact]
    public void FlashlightToggleScrollHackAndLineDoTheirUiWork()
    {
        Load();
        var messages = (RectTransform)Find("Messages").transform;
        var nudged = messages.offsetMax;
        // Toggling photos nudges Messages' offsetMax by V2.up and hides PhotoScreen. The hint and
        // the model are placed so the ModelLine between them gets a known layout.
        Run("send PhotosToggle Toggle", "set HintText RectTransform.anchoredPosition 0,0", "set Model Transform.position -660,-140,0", "wait 0.1");
        Assert.Equal(nudged - V2.up, messages.offsetMax);
        Assert.False(Find("PhotoScreen").activeSelf);
        var line = (RectTransform)Find("ModelLine").transform;
        // The line sits at (150, 200), is 2 wide and 500 long, and is turned 323.13 degrees.
        Assert.Equal((new Vector2(150, 200), new Vector2(2, 500)), (line.anchoredPosition, line.sizeDelta));
        Assert.Equal(323.13f, line.eulerAngles.z, 1);
        // Flashlight at speed 10: over 30 stepped frames, between 13 and 15 are fully lit, and the
        // speed label reads 10.
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.1", "send Flashlight SetSpeed 10", "send Flashlight StartFlashing");
        var alphas = Enumerable.Range(0, 30).Select(i => { commands.Step(); return Find<Image>("FlashlightLight").color.a; }).ToList();
        Assert.InRange(alphas.Count(a => a == 1), 13, 15);
        Assert.Equal("10", Find<Text>("FlashlightSpeed").text);
    }
}
