// Does the Unity host's part for a scene: creates the GameObjects and components in code, sets the
// actions' fields as the inspector would, runs the frames (Start, Update, LateUpdate) and prints
// the parameters the actions wrote.
using System;
using CYVATRA.Shop;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Actions.Physics2D;
using elbeRo.StateMachine.Actions.PlayerPrefs;
using elbeRo.StateMachine.Actions.Rigidbody2D;
using elbeRo.StateMachine.Actions.Scene;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

internal static class Program
{
    private static void Main()
    {
        // The scene and the jumps pref are set before the dolphin exists, so every read in the
        // frame loop already finds them.
        SceneManager.LoadScene("Reef");
        PlayerPrefs.SetInt("Dolphin.Jumps", 7);

        // A ray along +x from the origin meets the near wall's face at x = 4.5 before the far
        // wall's at 9.5.
        AddWall("Near wall", 5);
        AddWall("Far wall", 10);

        // A new GameObject starts at the origin, so the wall distances are measured from there.
        var dolphin = new GameObject("Dolphin");
        dolphin.AddComponent<UnityEngine.Rigidbody2D>();
        dolphin.AddComponent<State>();
        var raycast = dolphin.AddComponent<Raycast>();
        // direction.value is a serialized property path: the value field inside the action's
        // direction field, as the inspector shows it.
        Set(raycast, "direction.value", new Vector2(1, 0));
        var setVelocity = dolphin.AddComponent<SetVelocity>();
        Set(setVelocity, "velocity.value", new Vector2(3, 4));
        var getVelocity = dolphin.AddComponent<GetVelocity>();
        // Only GetVelocity gets everyFrame switched on; the other actions keep the value their
        // fields start with.
        Set(getVelocity, "everyFrame", true);
        var jumps = dolphin.AddComponent<GetPlayerPrefInt>();
        Set(jumps, "key.value", "Dolphin.Jumps");
        var scene = dolphin.AddComponent<GetActiveSceneName>();

        // Three frames. Start goes out on the first only, ahead of Update and LateUpdate, in
        // Unity's order; SendMessage reaches every component on the dolphin that has the method.
        for (int frame = 1; frame <= 3; frame++)
        {
            if (frame == 1)
                dolphin.SendMessage("Start");
            dolphin.SendMessage("Update");
            dolphin.SendMessage("LateUpdate");

            // Results are read after LateUpdate through the same kind of path; each sits in a
            // value field.
            var hit = (RaycastHit2D)Get(raycast, "hitInfo.value");
            Console.WriteLine($"frame {frame}: raycast hit {hit.collider.name} at {hit.point}, distance {hit.distance:F2}; " +
                $"velocity {Get(getVelocity, "velocity.value")}; jumps {Get(jumps, "result.value")}; scene {Get(scene, "scene.value")}");
        }

        // The scenarios share PlayerPrefs, the static managers and the objects left in the scene,
        // so each starts from the state the ones before it left.
        Shop();
        PowerUp();
        ShopScreen();
        StarterPackOffer();
        Dialog();
        SharedLevel();
        GhostRun();
        Quest();
    }

    // A timed quest to win three shows: each won show counts, and the third finishes the quest.
    private static void Quest()
    {
        CYVATRA.Game.Missions.QuestManager.StartNewQuest();
        var quest = CYVATRA.Game.Missions.QuestManager.CurrentQuest;
        Console.WriteLine($"quest: {quest.GetLocalizedDescription()}, {quest.Controller.GetRemainingTimeString()} left");
        // Added before any show is played, so a finish during the loop below is heard.
        elbeRo.EventSystems.EventSystem.Instance.AddListener<CYVATRA.Game.Missions.Events.QuestFinished>(e => Console.WriteLine($"quest: finished, {e.Quest.QuestState}"));
        var reef = Resources.Load<CYVATRA.Level.RegularLevelData>("Levels/Reef1");
        // Each pass starts and finishes the same level with true, a win; Progress is printed after
        // each pass.
        for (int show = 0; show < 3; show++)
        {
            CYVATRA.Level.LevelManager.StartLevel(reef);
            CYVATRA.Level.LevelManager.FinishLevel(true);
            Console.WriteLine($"quest: {quest.Progress} of {quest.TargetValue}");
        }
    }

    // The shop after a level: the costume the coins can buy, a try-out of a better costume and the
    // tempt-buy offer, read from the shipped settings.
    private static void Shop()
    {
        // Subscribed first, so a costume change made by the try-out steps below is printed.
        CostumeManager.OnCostumeChanged += c => Console.WriteLine($"shop: now wearing {c.name}");
        // The coin balance is written straight into the CreditsCoin pref before the shop reads
        // anything.
        PlayerPrefs.SetInt("CreditsCoin", 450);
        Console.WriteLine($"shop: wearing {CostumeManager.CurrentCostume.name}; 450 coins buy at most {CostumeManager.GetNewCostume().name}");
        var tryOut = ShopManager.GetTryOutCostume(random: false);
        // The chosen costume is stored as the current try-out before FinishTryOutCostume is
        // called.
        ShopManager.CurrentTryOutCostume = tryOut;
        Console.WriteLine($"shop: trying out {tryOut.name}, try-outs used today {ShopManager.UsedTryOutAmount}");
        ShopManager.FinishTryOutCostume();
        // nextMenu goes in by ref: TryShowTemptBuy can replace it, and it and the offered item are
        // printed only when the call returns true.
        string nextMenu = "LevelSelect";
        if (ShopManager.TryShowTemptBuy(ref nextMenu))
            Console.WriteLine($"shop: next menu {nextMenu} offers {((UnityEngine.Object)ShopManager.CurrentShopItem).name}");
    }

    // The shop screen as the scene holds it: the outfit menu with its tabs and the buy menu with the
    // costume preview. The shop opens on the outfits, a locked costume's tile opens its preview and
    // the buy button there pays with coins and wears it.
    private static void ShopScreen()
    {
        // The shop stays inactive while its parts are added under it, so Unity holds back their
        // Awake and OnEnable until SetActive(true), when every field already holds its object.
        var shop = new GameObject("Shop");
        shop.SetActive(false);
        // Each grid gets a template object for its tiles; templates are root objects, not children
        // of the shop.
        var outfits = Part<CYVATRA.UI.Shop.ShopGrid>(shop, ("itemPrefab", Template<CYVATRA.UI.Shop.ShopItem>()));
        var sales = Part<CYVATRA.UI.Shop.SalesGrid>(shop, ("packItemPrefab", Template<CYVATRA.UI.Shop.UIShopPackItem>()));
        // The upgrade bar segment is a plain root object with a UISprite.
        var segment = new GameObject("Segment");
        segment.AddComponent<UISprite>();
        // Each category is its own child of the shop holding its grid; the powers grid and its
        // tile template are built inline.
        Wire<CYVATRA.UI.Shop.UIShopOutfitMenu>(shop, ("upgradeBarSegment", segment),
            ("outfits", Part<CYVATRA.UI.Shop.ShopCategory>(shop, ("categoryGrid", outfits))),
            ("powers", Part<CYVATRA.UI.Shop.ShopCategory>(shop, ("categoryGrid", Part<CYVATRA.UI.Shop.ShopPowersGrid>(shop, ("gridPowerPrefab", Template<ShopPowerItem>()))))),
            ("sales", Part<CYVATRA.UI.Shop.ShopCategory>(shop, ("categoryGrid", sales))));
        shop.SetActive(true);
        // Built active, so its components wake at once, then switched off before the shop opens.
        var buyMenu = new GameObject("ShopBuy");
        var preview = Part<CYVATRA.UI.Shop.SingleCostumePreview>(buyMenu);
        Wire<CYVATRA.UI.Shop.UIShopBuyMenu>(buyMenu, ("costumePreview", preview));
        buyMenu.SetActive(false);

        // Opens the shop on the outfit tab; GetComponentsInChildren skips inactive objects by
        // default, so only active tiles are listed.
        CYVATRA.UI.Shop.AbstractShopMenu.ActivateMenuWithCategory(CYVATRA.UI.Shop.ShopCategoryType.Outfits);
        foreach (var tile in outfits.GetComponentsInChildren<CYVATRA.UI.Shop.ShopItem>())
            Console.WriteLine($"shop screen: {tile.Costume.name} {(tile.Costume.IsUnlocked ? "owned" : "costs " + ((UILabel)Get(tile, "priceLabel")).text)}");
        // Clicks the second tile, index 1, with the OnClick message a button receives.
        outfits.GetItem(1).gameObject.SendMessage("OnClick");
        // The current menu's name shows where the click led; the price comes from the preview's
        // costs label.
        Console.WriteLine($"shop screen: {elbeRo.UI.Window.MenuManager.Instance.CurrentMenu.name} shows {((UILabel)Get(preview, "costsLabel")).text} coins");
        // Pressing buy on the preview; the next line reads the current menu and the coin credits
        // afterwards.
        preview.BuyButton.SendMessage("OnClick");
        Console.WriteLine($"shop screen: back in {elbeRo.UI.Window.MenuManager.Instance.CurrentMenu.name}, {LocalPlayer.GetCredits(MoneyType.Coin)} coins left");
        // Switches to the sale tab; the pack tiles are then read from the sales grid.
        CYVATRA.UI.Shop.AbstractShopMenu.ActivateMenuWithCategory(CYVATRA.UI.Shop.ShopCategoryType.Sale);
        foreach (var tile in sales.GetComponentsInChildren<CYVATRA.UI.Shop.UIShopPackItem>())
            Console.WriteLine($"shop screen: sales tab shows {((UILabel)Get(tile, "packName")).text}, {((UILabel)Get(tile, "airtime")).text}, {((UILabel)Get(tile, "speed")).text}");
    }

    // The level-complete screen's offer: the fifth level played offers the starter pack in its dialog.
    private static void StarterPackOffer()
    {
        // A root object with no parent; Wire fills its empty child fields.
        var dialog = Part<CYVATRA.UI.Dialogues.UISpecialOfferDialog>(null);
        // Switching off and on runs the dialog's OnDisable and OnEnable again, now that every
        // child field holds an object.
        dialog.gameObject.SetActive(false);
        dialog.gameObject.SetActive(true);
        // Played counts run 1 to 5 with null as the second argument; a line prints only for a
        // count where the call returns true.
        for (int played = 1; played <= 5; played++)
            if (CYVATRA.Shop.Packages.PackageDatabase.TryShowStarterPackOffer(played, null))
                Console.WriteLine($"offer: after level {played}, {((UILabel)Get(dialog, "packNameLabel")).text} with {((UILabel)Get(dialog, "coinsLabel")).text} bonus coins");
    }

    /// <summary>
    /// A new object named after T, placed under parent when one is given; a null parent fails
    /// Unity's bool test and leaves it a root object.
    /// </summary>
    private static T Part<T>(GameObject parent, params (string field, object value)[] fields) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.parent = parent ? parent.transform : null;
        return Wire<T>(go, fields);
    }

    /// <summary>A component on go whose empty object and component fields get children of their
    /// own, as the scene holds them; a GameObject child is a button with a collider.</summary>
    private static T Wire<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        // Fields given by name are set first, so the loop below finds them filled and leaves them
        // alone.
        T component = go.AddComponent<T>();
        foreach (var (field, value) in fields)
            Set(component, field, value);
        // Walks from T up through its base classes, stopping before MonoBehaviour; DeclaredOnly
        // reads each class's own fields once, and a base class's private fields are only visible
        // on that class.
        for (Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                bool isObject = field.FieldType == typeof(GameObject);
                // A field is filled only when it has SerializeField, is empty by Unity's test
                // (null or destroyed), and is a GameObject or a non-abstract Component type; only
                // non-public fields are listed, so public ones are never reached.
                if (!field.IsDefined(typeof(SerializeField), false) || field.GetValue(component) as UnityEngine.Object
                    || !(isObject || typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract))
                    continue;
                // An empty serialized UILabel field named priceLabel gets a child priceLabel with
                // a Collider and a UILabel, and the field then points to that label.
                var child = new GameObject(field.Name);
                child.transform.parent = go.transform;
                // Every child gets the Collider, whatever the field's type, before the field's own
                // component is added.
                child.AddComponent<Collider>();
                field.SetValue(component, isObject ? child : child.AddComponent(field.FieldType));
            }
        return component;
    }

    private static GameObject Template<T>() where T : Component, new()
    {
        // Built with no parent and switched off after wiring, so the template is an inactive root
        // object ready for a prefab field.
        GameObject template = Part<T>(null).gameObject;
        template.SetActive(false);
        return template;
    }

    // A falling dolphin with the parachute power-up switched on: the backpack goes on, the canopy
    // opens and holds the fall, then the power-up is switched off again.
    private static void PowerUp()
    {
        // The manager's list holds two power-ups loaded from Resources; Parachute, enabled below,
        // is the first.
        Set(new GameObject("PowerUps").AddComponent<CYVATRA.PowerUp.PowerUpManager>(), "powerUps", new System.Collections.Generic.List<CYVATRA.PowerUp.PowerUpBase>
            { Resources.Load<CYVATRA.PowerUp.PowerUpBase>("PowerUps/Parachute"), Resources.Load<CYVATRA.PowerUp.PowerUpBase>("PowerUps/DoubleJump") });

        var dolphin = new GameObject("Player");
        dolphin.AddComponent<CYVATRA.Game.Dolphin.Dolphin>();
        var body = dolphin.AddComponent<Rigidbody>();
        dolphin.AddComponent<CYVATRA.PowerUps.DolphinPowerUpController>();
        // The attach point is the dolphin's only child, in place before Awake and OnEnable are
        // sent.
        new GameObject("Attach_Parachute").transform.parent = dolphin.transform;
        dolphin.SendMessage("Awake");
        dolphin.SendMessage("OnEnable");

        CYVATRA.PowerUp.PowerUpManager.Instance.EnablePowerUp(CYVATRA.PowerUp.PowerUpType.Parachute, true);
        // The first object under the attach point once the parachute is enabled.
        Transform attached = dolphin.transform.GetChild(0).GetChild(0);
        Console.WriteLine($"power-up: parachute on, {attached.gameObject.name} on {attached.parent.gameObject.name}");
        // Sixty units up and falling at 8 per second, so the canopy has a fall to act on.
        dolphin.transform.position = new Vector3(0, 60, 0);
        body.velocity = new Vector3(0, -8, 0);
        // BroadcastMessage reaches the dolphin and every descendant, so components under the
        // attach point get LateUpdate too.
        dolphin.BroadcastMessage("LateUpdate");
        Console.WriteLine($"power-up: falling at -8, canopy scale {attached.GetChild(0).localScale}, velocity now {body.velocity}");
        CYVATRA.PowerUp.PowerUpManager.Instance.EnablePowerUp(CYVATRA.PowerUp.PowerUpType.Parachute, false);
        // After switching off, the backpack's active flag and the attach point's child count show
        // what stayed.
        Console.WriteLine($"power-up: parachute off, backpack active {attached.gameObject.activeSelf}, attached {dolphin.transform.GetChild(0).childCount}");
    }

    // The daily reward dialog: shown with the coins collected, then closed by its close button.
    private static void Dialog()
    {
        var go = new GameObject("DailyLoginRewardDialogue");
        var dialog = go.AddComponent<CYVATRA.UI.Dialogues.DailyLoginRewardDialogue>();
        var close = new GameObject("Close");
        close.transform.parent = go.transform;
        close.AddComponent<Collider>();
        var coins = new GameObject("Coins").AddComponent<UILabel>();
        coins.transform.parent = go.transform;
        // Both fields are set before Awake is sent, so Awake finds the close button and the label
        // in place.
        Set(dialog, "closeButton", close);
        Set(dialog, "coinsLabel", coins);
        go.SendMessage("Awake");
        // Shows with 750; the coins label's text and the object's active flag are read right
        // after.
        dialog.Show(750);
        Console.WriteLine($"dialog: shown, active {go.activeSelf}, coins label {coins.text}");
        // The close button is clicked by message, as a button with a collider receives it.
        close.SendMessage("OnClick");
        Console.WriteLine($"dialog: closed, active {go.activeSelf}");
    }

    // The level editor's level shared through the cloud store (kept on this machine), then loaded
    // back into the custom level slot as a player who downloaded it would.
    private static void SharedLevel()
    {
        // Wired while inactive and activated afterwards, as the shop is.
        var loading = new GameObject("LoadingDialogue");
        loading.SetActive(false);
        Set(loading.AddComponent<CYVATRA.LevelEditor.UI.Dialogues.LoadingDialogue>(), "messageLabel", new GameObject("Message").AddComponent<UILabel>());
        loading.SetActive(true);
        // Every value of the trick, its id and its x, y and z position, is stored as a string.
        var trick = new System.Collections.Generic.Dictionary<string, string> { { "Id", "1" }, { "PositionX", "4" }, { "PositionY", "2" }, { "PositionZ", "0" } };
        // Tricksets and Data use collection initializers, which call Add on the collections
        // SaveData already holds instead of assigning new ones: Tricksets gets one list holding
        // the trick, Data two entries.
        CYVATRA.LevelEditor.Utilities.CurrentEditorLevel = new CYVATRA.LevelEditor.Level.SaveData
        {
            Id = "my-reef-show", Creator = SystemInfo.deviceUniqueIdentifier,
            Tricksets = { new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> { trick } },
            Data = { { "World", 1 }, { "Regular", 1 } },
        };
        // Latest starts as an empty array; the callback reads entry 0 of whatever Latest holds
        // after sharing.
        CYVATRA.LevelEditor.Utilities.LevelCache.Set(CYVATRA.LevelEditor.UI.Listings.LevelType.Latest, new CYVATRA.LevelEditor.Level.SaveData[0]);
        CYVATRA.LevelEditor.Utilities.ShareLevel(() =>
        {
            var shared = CYVATRA.LevelEditor.Utilities.LevelCache.Get(CYVATRA.LevelEditor.UI.Listings.LevelType.Latest)[0];
            // Only the new id's length is printed.
            Console.WriteLine($"level editor: shared, submitted {shared.Submitted}, new id {shared.Id.Length} characters long");
            CYVATRA.LevelEditor.Utilities.LoadLevel(CYVATRA.LevelEditor.Utilities.CustomLevel, shared);
            // The first trickset in order, cast to the obstacle trickset type to reach its trick
            // prefabs and time bonus.
            var trickset = (CYVATRA.Show.Tricks.ObstacleTrickset)CYVATRA.LevelEditor.Utilities.CustomLevel.OrderedTricksets[0];
            Console.WriteLine($"level editor: loaded {trickset.TrickPrefabs[0].Prefab.name} at {trickset.TrickPrefabs[0].Position}, bonus {trickset.TimeBonus} s, {CYVATRA.LevelEditor.Utilities.CustomLevel.ShowType}");
        });
    }

    // A ghost run: the ghost swims its recorded path step by step until physics takes over.
    private static void GhostRun()
    {
        // Half a second per physics step, set before the ghost is built.
        Time.fixedDeltaTime = 0.5f;
        var go = new GameObject("Ghost");
        // Inactive while all its components are added, so their Awake and OnEnable wait for
        // SetActive(true); Start is then sent by hand.
        go.SetActive(false);
        go.AddComponent<Rigidbody>();
        go.AddComponent<CYVATRA.Physics.Buoyancy>();
        go.AddComponent<CYVATRA.Game.Dolphin.DolphinCostume>();
        go.AddComponent<CYVATRA.Game.Dolphin.DolphinBendController>();
        go.AddComponent<CYVATRA.Game.Dolphin.DolphinBend>();
        go.AddComponent<CYVATRA.Multiplayer.GhostSpawner>();
        go.AddComponent<CYVATRA.Multiplayer.GhostControls>();
        var ghost = go.AddComponent<CYVATRA.Multiplayer.Ghost>();
        go.SetActive(true);
        go.SendMessage("Start");
        var recording = new CYVATRA.Multiplayer.GhostTricksetRecording();
        // Two points one second apart, from (0, -2, 0) to (6, 4, 0); taking one FixedUpdate as one
        // 0.5 s step, they span two steps, and the third step comes after the recording's last
        // point.
        recording.TimePoints.Add(new CYVATRA.Multiplayer.TimePoint { time = 0, position = new Vector3(0, -2, 0) });
        recording.TimePoints.Add(new CYVATRA.Multiplayer.TimePoint { time = 1, position = new Vector3(6, 4, 0) });
        // StartRun gets the ghost, its data with costume id 3 and the recording.
        CYVATRA.Multiplayer.GhostManager.StartRun(ghost, new CYVATRA.Multiplayer.GhostData { CostumeId = 3, Speed = 0.8f, AirTime = 0.7f }, recording);
        Console.WriteLine($"ghost: wearing {ghost.GetComponent<CYVATRA.Multiplayer.GhostSpawner>().Spawned.name}");
        // Each FixedUpdate message is one step; the isKinematic flag decides whether a step prints
        // "on its path" or "under physics".
        for (int step = 1; step <= 3; step++)
        {
            go.SendMessage("FixedUpdate");
            Console.WriteLine($"ghost: step {step} at {ghost.CachedRigidbody.position}, {(ghost.CachedRigidbody.isKinematic ? "on its path" : "under physics")}");
        }
    }

    private static void AddWall(string name, float x)
    {
        var wall = new GameObject(name);
        wall.transform.position = new Vector3(x, 0, 0);
        // A 1 by 4 box reaches 0.5 units to each side in x and 2 in y, so the ray along y = 0
        // crosses it.
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
    }

    /// <summary>
    /// Builds a new SerializedObject on each call; path is a serialized property path such as
    /// direction.value, and the value is written boxed.
    /// </summary>
    private static void Set(UnityEngine.Object target, string path, object value) =>
        new SerializedObject(target).FindProperty(path).boxedValue = value;

    /// <summary>
    /// Reads the boxed value at the same kind of path; callers cast it to the type they expect.
    /// </summary>
    private static object Get(UnityEngine.Object target, string path) =>
        new SerializedObject(target).FindProperty(path).boxedValue;
}
