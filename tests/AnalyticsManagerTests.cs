using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using Service = UnityEngine.Analytics.Analytics;

public class AnalyticsManagerTests : EngineTest
{
    /// <summary>
    /// This runs after the EngineTest constructor, so the manager's reset is added on top of the
    /// fresh engine and temp PlayerPrefs folder.
    /// </summary>
    public AnalyticsManagerTests() { Restart(); }

    // A new run of the app: the manager's statics start empty and its scene object loads the saved stack.
    static void Restart()
    {
        // The two private statics are cleared through reflection so that an event stack or open
        // events left by an earlier test cannot carry into this one.
        const BindingFlags S = BindingFlags.NonPublic | BindingFlags.Static;
        Host.Reset();
        typeof(AnalyticsManager).GetField("eventStack", S).SetValue(null, null);
        ((IList)typeof(AnalyticsManager).GetField("currentEvents", S).GetValue(null)).Clear();
        // Building the scene object is what makes the manager load the saved stack, so the second
        // Restart in a test re-sends whatever was saved before it.
        Host.LoadScene(() => new GameObject("Analytics").AddComponent<AnalyticsManager>());
    }

    /// <summary>
    /// Each recorded event becomes "name:result", in arrival order, so a single array comparison
    /// checks both the order and the service answers.
    /// </summary>
    static string[] Sent() => Service.Events.Select(e => e.name + ":" + e.result).ToArray();

    [Fact]
    public void EventsAreSentInOrderWithTypedParameters()
    {
        // The false flag comes back as Gender.Female here, and true gives Gender.Male in the next
        // test.
        AnalyticsManager.SetUser("ana", false, 1990);
        AnalyticsManager.NewEvent("roomStarted");
        AnalyticsManager.AddParameter("room", "lab");
        // Opening hintShown while roomStarted is still open nests it, and the first SendEvent
        // sends the most recently opened event.
        AnalyticsManager.NewEvent("hintShown");
        AnalyticsManager.AddParameter("hint", 2);
        AnalyticsManager.SendEvent();
        // These parameters go to roomStarted, which is open again once hintShown has been sent.
        AnalyticsManager.AddParameter("timeLeft", 12.5f);
        AnalyticsManager.AddParameter("master", true);
        AnalyticsManager.SendEvent();
        Assert.Equal(new[] { "hintShown:Ok", "roomStarted:Ok" }, Sent());
        var room = Service.Events[1];
        Assert.Equal(("ana", Gender.Female, 1990), (room.userId, room.gender, room.birthYear));
        // The int, string, float and bool parameters keep their types in the sent data.
        Assert.Equal(2, Service.Events[0].data["hint"]);
        Assert.Equal("lab", room.data["room"]);
        Assert.Equal(12.5f, room.data["timeLeft"]);
        Assert.Equal(true, room.data["master"]);
    }

    [Fact]
    public void RateLimitedEventIsKeptWithOneMarkerAndSurvivesARestart()
    {
        AnalyticsManager.SetUser("bo", true, 1985);
        // Two queued rate-limit answers make one SendEvent produce two attempts, and both show in
        // Sent.
        Service.NextAnswers.Enqueue(AnalyticsResult.TooManyRequests);
        Service.NextAnswers.Enqueue(AnalyticsResult.TooManyRequests);
        AnalyticsManager.NewEvent("roomCompleted");
        AnalyticsManager.AddParameter("seconds", 42);
        AnalyticsManager.SendEvent();
        Assert.Equal(new[] { "roomCompleted:TooManyRequests", "roomCompleted:TooManyRequests" }, Sent());
        Host.Frame(0.1f); // its Update saves the stack

        Restart();
        // After the restart the saved event is sent again and succeeds, followed by one
        // analyticsTooManyRequests marker carrying the saved user, even though the event was
        // refused twice.
        Assert.Equal(new[] { "roomCompleted:Ok", "analyticsTooManyRequests:Ok" }, Sent());
        Assert.Equal(42, Service.Events[0].data["seconds"]);
        var marker = Service.Events[1];
        Assert.Equal(("bo", Gender.Male, 1985), (marker.userId, marker.gender, marker.birthYear));
    }

    [Fact]
    public void FailedEventIsDroppedWithAnErrorReportThatIsNotReportedAgain()
    {
        // An empty user id is sent as "nameless", as the final assert shows.
        AnalyticsManager.SetUserID("");
        Service.NextAnswers.Enqueue(AnalyticsResult.InvalidData);
        Service.NextAnswers.Enqueue(AnalyticsResult.NotInitialized);
        AnalyticsManager.NewEvent("photoTaken");
        AnalyticsManager.SendEvent();
        AnalyticsManager.NewEvent("chatOpened");
        AnalyticsManager.SendEvent();
        // The InvalidData reply produces one analyticsError report; that report itself fails with
        // NotInitialized but is not reported again, photoTaken is not retried, and chatOpened then
        // goes through.
        Assert.Equal(new[] { "photoTaken:InvalidData", "analyticsError:NotInitialized", "chatOpened:Ok" }, Sent());
        Assert.Equal("photoTaken", Service.Events[1].data["event"]);
        Assert.Equal("InvalidData", Service.Events[1].data["error"]);
        Assert.Equal("nameless", Service.Events[0].userId);
    }
}
