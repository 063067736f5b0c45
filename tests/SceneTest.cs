using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The world and the scripts' state are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as the app does: a clean world, IntegrationManager's singleton fields cleared, and the
// scene that the start builds, not yet run.
public abstract class SceneTest
{
    protected readonly IntegrationManager im;
    protected readonly UIController ui;
    protected readonly VideoToContinue video;
    protected readonly SceneController scene;

    protected SceneTest()
    {
        PlayerLoop.Reset();
        foreach (var field in new[] { "_instance", "ObjCreated" })
            typeof(IntegrationManager).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Program.BuildScene();
        im = Object.FindObjectOfType<IntegrationManager>();
        ui = Object.FindObjectOfType<UIController>();
        video = Object.FindObjectOfType<VideoToContinue>();
        scene = Object.FindObjectOfType<SceneController>();
    }

    protected static void Frames(int count)
    {
        for (; count > 0; count--)
            PlayerLoop.Frame();
    }

    protected static int Coins => PlayerPrefs.GetInt("TotalCoins");

    protected static int Count(string name) => PlayerLoop.Objects.Count(o => o.name == name);

    // The titles of the popups on screen, oldest first.
    protected static string[] Popups() =>
        PlayerLoop.Objects.Where(o => o.name == "MyPopup").Select(o => o.GetComponent<GenericPopUp>().titleText.text).ToArray();
}
