/*
 * Drives a loaded scene through xunit facts covering received photo previews, the tracked model's
 * pose over its anchors, positioner constraint estimates and Dummy icon syncing. Each test calls
 * Load first, finds scene objects, and then changes them directly or through Run command strings
 * whose waits let frame updates apply before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Received photos, AR positioning and the Dummy icon.
public class SceneJobsTests : AppTest
{
    // A 3x2 red PNG.
    const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==";

    /// <summary>
    /// Passes when the vectors lie within 0.01 of each other, which absorbs float error after
    /// transforms.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

    [Fact]
    public void ReceivedPhotosShowProgressThenThePhotoUntilReset()
    {
        Load();
        var screen = Find<ReceivedPhotoScreen>("PhotoScreen");
        var a = new PhotoData("a") { Completeness = 0.25f };
        screen.OnPhotoPartReceived(a);
        screen.OnPhotoPartReceived(new PhotoData("b") { Completeness = 0.5f });
        a.Completeness = 0.75f;
        // Resending the same PhotoData updates its existing preview, so two photos make two
        // children and the first shows 0.75.
        screen.OnPhotoPartReceived(a);
        var photos = Find("Photos").transform;
        var preview = photos.GetChild(0).GetComponent<PhotoPreviewController>();
        Assert.Equal((2, 0.75f), (photos.childCount, preview.progress.fillAmount));
        a.RawData = Convert.FromBase64String(Png);
        a.StoragePath = "a.png";
        screen.OnPhotoDataComplete(a);
        Assert.Equal((3, 2, 1f, "a.png"), (preview.photo.sprite.texture.width, preview.photo.sprite.texture.height, preview.progress.fillAmount, preview.storagePath));
        // Changing StoragePath after completion still shows through preview.storagePath, so the
        // preview reflects later edits to this PhotoData.
        a.StoragePath = "photos/a.png";
        Assert.Equal("photos/a.png", preview.storagePath);
        // The reset message must clear every preview.
        Run("send EscapeRoomManager SendResetEscapeRoomMessage", "wait 0.1");
        Assert.Equal(0, photos.childCount);
    }

    [Fact]
    public void TrackedModelSitsAtTheMeanPoseOfItsActiveAnchorsScaledWithThem()
    {
        Load();
        var model = Find("TrackedModel").transform;
        var world = Find("ARWorld").transform;
        Run("wait 0.1");
        // With the default world the model sits at the anchors' mean; a y of 100/3 there and 0
        // once Anchor2 is off fit Anchor2 alone contributing 100.
        Near(new Vector3(200, 100 / 3f, 10), model.position);
        Assert.Equal(Vector3.one, model.localScale);
        Run("set ARWorld Transform.localScale 2,2,2", "set ARWorld Transform.localEulerAngles 0,90,0", "wait 0.1");
        Near(world.TransformPoint(new Vector3(200, 100 / 3f, 10)), model.position);
        // A 90 degree yaw of the world turns the model's forward onto world right.
        Near(Vector3.right, model.TransformDirection(Vector3.forward));
        Near(2 * Vector3.one, model.localScale);
        Find("Anchor2").SetActive(false);
        Run("wait 0.1");
        Near(world.TransformPoint(new Vector3(200, 0, 10)), model.position);
        Find("Anchor1").SetActive(false);
        Find("Anchor3").SetActive(false);
        Run("wait 0.1");
        // With no active anchors the model is expected at -1000 on every axis.
        Near(-1000 * Vector3.one, model.position);
    }

    [Fact]
    public void ConstraintsEstimateTheMovedModelOnlyFromTwoOtherAnchors()
    {
        Load();
        var cs = new[] { 1, 2, 3 }.Select(i => Find<PositionerConstraint>("Anchor" + i)).ToList();
        Assert.False(cs[0].HasBasis(cs, new List<int> { 0, 1 }));
        Run("set ARWorld Transform.localScale 2,2,2", "set ARWorld Transform.localEulerAngles 0,0,90", "wait 0.1");
        var all = new List<int> { 0, 1, 2 };
        Assert.True(cs[0].HasBasis(cs, all));
        // The estimate holds sums, so dividing center and scaling by count gives means, expected
        // to match Model's position and the world scale of 2.
        var e = cs[0].CalculateEstimatedPositioning(cs, all);
        Near(Find("Model").transform.position, e.center / e.count);
        Assert.Equal(2, e.scaling / e.count, 3);
    }

    [Fact]
    public void DummyTakesANewIconValueAndRestoresItsIconByNameWhenTheValuesMove()
    {
        Load();
        var dummy = Find<Dummy>("ARWorld");
        // Setting the icon to Flash must also set iconName and iconNumber 2, and setting iconName
        // back selects the enum by name.
        Run("set ARWorld Dummy.icon Flash", "wait 0.1");
        Assert.Equal(("Flash", 2), (dummy.iconName, dummy.iconNumber));
        Run("set ARWorld Dummy.iconName Star", "wait 0.1");
        Assert.Equal(Dummy.DummyIcon.Star, dummy.icon);
    }
}
