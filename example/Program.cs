// The start: it does Unity's part for the game's scripts. It builds the scene in code, as the scene file
// would hold it, runs its frames, and calls the scene's public methods as its buttons would.
using System;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        // Everything is built before the first frame, so that frame calls Start on every active
        // behaviour with all its references already set.
        BuildScene();
        // The id of the notification that launched the app, if one did.
        if (args.Length > 0)
            Singleton<AndroidNotificationManager>.Instance.launchNotificationId = int.Parse(args[0]);
        // This first frame runs each active behaviour's Start and then its Update, and moves
        // Time.time on by one step of 0.02 s at time scale 1, so the first screen already shows
        // time 0.02 s.
        PlayerLoop.Frame();
        PrintScreen();
        // Reads commands until end of input, when ReadLine gives null; the loop's third clause
        // prints the screen after every command, failed ones included, because the catch lets the
        // iteration finish.
        for (string line; (line = Console.ReadLine()) != null; PrintScreen())
        {
            try
            {
                // RemoveEmptyEntries drops repeated spaces, so "frames  10" gives two words and a
                // blank line gives none, which Run ignores.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps whatever the called method throws in a
                // TargetInvocationException, so the inner message is the one shown; either way the
                // loop goes on to the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    // "frames N", or "Component.method [arguments]" as a Button's OnClick calls it.
    static void Run(string[] words)
    {
        if (words.Length == 0)
            return;
        // "frames N" runs N frames; a count of 0 or less runs none, and a missing count throws,
        // which Main reports.
        if (words[0] == "frames")
        {
            for (int i = int.Parse(words[1]); i > 0; i--)
                PlayerLoop.Frame();
            return;
        }
        // The first word splits on dots: "StoreManager.addCoins" gives the type StoreManager and
        // the method addCoins; with no dot, both names come from the same word.
        var name = words[0].Split('.');
        // Types are looked up by full name in the assembly that holds IntegrationManager; an
        // unknown name gives null here rather than an exception.
        var type = typeof(IntegrationManager).Assembly.GetType(name[0]);
        // FindObjectOfType searches only active objects, so a component under the inactive Prefabs
        // root, such as the GenericPopUp there, can't be called this way.
        var target = type == null ? null : Object.FindObjectOfType(type);
        // A method is matched by name and parameter count only; GetMethods also returns inherited
        // and static public methods, and the first match wins.
        var method = type?.GetMethods().FirstOrDefault(m => m.Name == name.Last() && m.GetParameters().Length == words.Length - 1);
        if (target == null || method == null)
            throw new ArgumentException("no " + words[0] + " with " + (words.Length - 1) + " arguments in the scene");
        // Each word is converted to its parameter's type: enums by member name, everything else
        // through Convert.ChangeType, so "StoreManager.addCoins 50" passes the int 50, and a word
        // that won't convert throws.
        var arguments = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, words[i + 1]) : Convert.ChangeType(words[i + 1], p.ParameterType));
        method.Invoke(target, arguments.ToArray());
    }

    /// <summary>
    /// Lists every object that is active in the hierarchy, with its path from the root and what its
    /// Text, Image and Button show, for example Canvas/HUD/Topbar/Coins "0".
    /// </summary>
    static void PrintScreen()
    {
        // The time scale reads 0 while a pause is on; frames then no longer move Time.time.
        Console.WriteLine($"--- time {Time.time:0.00} s, time scale {Time.timeScale}");
        // Objects come in creation order, so a parent prints before its children; destroyed
        // objects have already left the list.
        foreach (var o in PlayerLoop.Objects.Where(o => o.activeInHierarchy))
        {
            var line = o.name;
            for (var parent = o.transform.parent; parent != null; parent = parent.parent)
                line = parent.name + "/" + line;
            if (o.GetComponent<Text>() is Text text)
                line += " \"" + text.text + "\"";
            // fillAmount is kept within 0 to 1, and the colour prints by name for white and grey.
            if (o.GetComponent<Image>() is Image image)
                line += $" fill {image.fillAmount:0.00} {image.color}";
            if (o.GetComponent<Button>() is Button button)
                line += button.interactable ? " [button]" : " [button disabled]";
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Components are added first and their fields filled afterwards; AddComponent calls Awake at
    /// once, so an Awake sees none of these fields, while Start, on the first frame, sees all of
    /// them.
    /// </summary>
    public static void BuildScene()
    {
        // Prefabs are assets, outside the running scene.
        var prefabs = Child("Prefabs", null, false).transform;
        // Prefabs is inactive, so the popup and the weapon prefabs under it stay out of
        // FindObjectOfType, the screen and the frame loop; Instantiate copies have no parent and
        // keep their own active flag, so they do run.
        var popUp = Child("PopUp", prefabs).AddComponent<GenericPopUp>();
        popUp.titleText = Child("Title", popUp.transform).AddComponent<Text>();
        popUp.messageText = Child("Message", popUp.transform).AddComponent<Text>();
        // The OK label's object also carries the Button, so the popup's button and its text are
        // one object.
        popUp.buttonText = Child("OkButton", popUp.transform).AddComponent<Text>();
        popUp.buttonText.gameObject.AddComponent<Button>();

        var canvas = Child("Canvas", null);
        var integration = Child("IntegrationManager", null).AddComponent<IntegrationManager>();
        integration.hasAnalytics = integration.hasGoogleMobileAds = integration.hasUnityAds = integration.hasHeyzappAds = true;
        integration.hasLocalNotification = integration.hasInappPurchases = integration.hasChartboostAds = integration.hasServices = true;
        integration.NeedPopup = true;
        integration.PopUpObj = popUp.gameObject;
        integration.CanvasObj = canvas;
        integration.UnityAds_AndroidID = "1000001";
        integration.UnityAds_zoneID = "rewardedVideo";
        integration.HeyzappID = "heyzap-publisher";
        integration.AppID = "chartboost-app";
        integration.AppSignature = "chartboost-signature";
        integration.AnalyticsID = "UA-0000000-1";
        integration.Settings = new[] { AdUnits(IntegrationManager.myPlatform.typeOfPlatform.Google, "android"),
            AdUnits(IntegrationManager.myPlatform.typeOfPlatform.IOS, "ios"), AdUnits(IntegrationManager.myPlatform.typeOfPlatform.Windows, "wp8") };
        // 3600 seconds is one hour and 86400 seconds one day.
        integration.notificationmanager = new[] {
            new IntegrationManager.NotificationManager { Description = "Your free coins are waiting", Seconds = 3600 },
            new IntegrationManager.NotificationManager { Description = "Come back and fly again", Seconds = 86400 } };
        integration.Description = "Playing right now";
        integration.ShareType = IntegrationManager.typeOfSharing.Native_Text;
        // A blank 512x512 texture; a share made with it is logged as "with a 512x512 image".
        integration.ShareTexture = new Texture2D(512, 512, TextureFormat.RGB24, false);
        // The store's catalogue, as its console holds it.
        foreach (var (id, price) in new[] { ("cp_1", "$0.99"), ("cp_2", "$1.99"), ("cp_3", "$3.99"), ("remove_ads", "$2.99") })
            AndroidInAppPurchaseManager.Client.Inventory.Products.Add(new GoogleProductTemplate { SKU = id, LocalizedPrice = price });

        // GameController, SceneController and StoreManager share this object, which is how
        // UIController below gets the StoreManager through GetComponent.
        var game = Child("GameController", null);
        var gameController = game.AddComponent<GameController>();
        var scene = gameController.ref_sceneController = game.AddComponent<SceneController>();
        game.AddComponent<StoreManager>();
        canvas.AddComponent<MainMenuUiController>().canvasObj = canvas;

        // Player is a root object; its Transform is both the scene's player position and the
        // weapons' launcher, so projectiles start where the player is.
        var player = Child("Player", null);
        scene.ref_playerPosition = player.transform;
        gameController.playerHealth = player.AddComponent<PlayerHealth>();
        var weapons = player.AddComponent<WeaponController>();
        weapons.launcher = player.transform;
        // The order matters because WeaponController.CurrentWeapon indexes this array.
        weapons.weapons = new[] { Child("Missile", prefabs), Child("GunBullet1", prefabs), Child("GunBullet2", prefabs) };
        scene.ref_canonAnimation = Child("Cannon", player.transform).AddComponent<Animation>();

        var hud = scene.ref_hud = Child("HUD", canvas.transform);
        // PauseWindow and Joystick2 start inactive until SceneController's methods switch them on.
        scene.ref_pauseWindow = Child("PauseWindow", canvas.transform, false);
        scene.ref_joystick = Child("Joystick", hud.transform);
        scene.ref_joystick2 = Child("Joystick2", hud.transform, false);
        var topbar = Child("Topbar", hud.transform);
        topbar.AddComponent<TopbarScore>();
        var coins = Child("Coins", topbar.transform).AddComponent<StoreUIController>();
        coins.totalCoinsText = coins.gameObject.AddComponent<Text>();
        // Fills the coin text once, after totalCoinsText is set; on a fresh run PlayerPrefs has no
        // TotalCoins, so it shows 0.
        coins.updateTotalCoinsText();

        var ui = hud.AddComponent<UIController>();
        ui.ref_machineGunHeater = Child("MachineGunHeater", hud.transform).AddComponent<Image>();
        // The missile loader starts hidden with fill 0, while the heater keeps the Image default
        // of 1.
        ui.ref_missileGunLoader = Child("MissileLoader", hud.transform, false).AddComponent<Image>();
        ui.ref_missileGunLoader.fillAmount = 0;
        ui.ref_store = game.GetComponent<StoreManager>();
        // Store, StorePopUp and MedikitStore start closed; StorePopUp sits under Store, so it
        // shows only when both are active.
        ui.ref_storeRoot = Child("Store", canvas.transform, false);
        ui.ref_storePOP = Child("StorePopUp", ui.ref_storeRoot.transform, false);
        ui.ref_storeGeneric = Child("MedikitStore", canvas.transform, false);
        ui.ref_missleBtn = Button("MissileButton", hud.transform, 900);
        ui.ref_machineBtn = Button("MachineGunButton", hud.transform, 1100);
        // Each button starts at its arcade place, missile at x 900 and machine gun at 1100; the
        // realistic places are at 100 and 300.
        ui.ref_missleBtnPOs = new[] { Place("MissileArcade", hud.transform, 900), Place("MissileRealistic", hud.transform, 100) };
        ui.ref_machineBtnPOs = new[] { Place("MachineGunArcade", hud.transform, 1100), Place("MachineGunRealistic", hud.transform, 300) };

        var video = Child("VideoToContinue", canvas.transform).AddComponent<VideoToContinue>();
        video.isVideoOption = true;
        video.ref_videoSlider = Child("Slider", Child("Countdown", video.transform).transform).AddComponent<Image>();
        // Button returns the Transform, so GetComponent fetches the Button it added; the same
        // object then also gets the Image.
        video.ref_videoBtn = Button("WatchVideoButton", video.transform, 640).GetComponent<Button>();
        video.videoBtn = video.ref_videoBtn.gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// Makes a named object under parent, or at the root when parent is null, with the given active
    /// flag; the constructor registers it with the frame loop.
    /// </summary>
    static GameObject Child(string name, Transform parent, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent, false);
        child.SetActive(active);
        return child;
    }

    static Transform Place(string name, Transform parent, float x)
    {
        var place = Child(name, parent).transform;
        // Every place and button sits at height 100; only x differs.
        place.position = new Vector3(x, 100, 0);
        return place;
    }

    static Transform Button(string name, Transform parent, float x)
    {
        var button = Place(name, parent, x);
        button.gameObject.AddComponent<Button>();
        return button;
    }

    /// <summary>
    /// Builds one platform's Admob ids from a prefix: "wp8" gives wp8-banner, wp8-interstitial and
    /// wp8-rewarded.
    /// </summary>
    static IntegrationManager.myPlatform AdUnits(IntegrationManager.myPlatform.typeOfPlatform platform, string name) =>
        new IntegrationManager.myPlatform { PlatformType = platform, AdmobBannerID = name + "-banner",
            AdmobInterstetialID = name + "-interstitial", AdmobRewardedVideoID = name + "-rewarded" };
}
