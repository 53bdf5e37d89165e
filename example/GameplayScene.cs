/*
 * Builds the Gameplay scene in code, one object at a time. BuildPrefabs runs first and fills
 * static template fields that the later steps read: bullets, soldiers, helicopters, the mission
 * prefabs, the wreck and the store's counter items. Build then creates the controllers, player,
 * camera, mission points and GameManager with its level lists, and calls BuildHud,
 * BuildWeaponStore, BuildWorld and BuildEnemies in that order. BuildEnemies finds CityTarget by
 * name, so BuildWorld must come before it. Obj and Box are the shared helpers, and objects sit far
 * apart so that each trigger is reached on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.Events;
using AldeVia;
using VALSANO;
using VALSANO.Enemy;
using static Scenes;

/// <summary>
/// Scene 1 "Gameplay" as its scene file sets it up: the player and controllers, the mission points,
/// the HUD with its panels, the weapon store, the world triggers, the enemies and the gadgets, each
/// a plain-named object away from the others so that typed commands reach it alone.
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// Template objects, filled once by BuildPrefabs and shared by the level list, the bullets, the
    /// soldiers, the helicopters and the city target's wreck.
    /// </summary>
    static GameObject ultimateMission, gangMission, enemyBullet, heliBullet, tankBullet, hitEffect,
        ragdoll, specialEnemy, wreck, heliFire;
    /// <summary>
    /// Counter items the store hands over, one per entry of weapons, at the same index.
    /// </summary>
    static GameObject[] boughtGuns, boughtAmmo;

    /// <summary>
    /// This order fixes the index shared by keeper items, store entries, UI rows, prices and
    /// counter items; the prices table in BuildWeaponStore needs one row per weapon.
    /// </summary>
    static readonly WeaponType[] weapons = { WeaponType.Pistol, WeaponType.Rifle };

    public static void Build()
    {
        // Must come first: Bullet, Soldier, Heli and the Level entries below read the static
        // template fields, which would otherwise still be null.
        BuildPrefabs();

        // The game controller wakes first: GameManager's Awake reads its player.
        var gc = Obj("GameController", null, Vector3.zero).AddComponent<GameController>();
        // A 2-unit solid box with a kinematic Rigidbody, so it takes part in trigger contacts
        // while goto moves it by position.
        var player = Obj("Player", null, Vector3.zero);
        player.tag = "Player";
        Box(player, Vector3.one * 2, false);
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<PlayerCollisionHandler>();
        gc.player = player;
        gc.RefClass.MissionManager = Obj("MissionManager", null, Vector3.zero).AddComponent<MissionManager>();

        var cam = Obj("MainCamera", null, new Vector3(0, 3, -6));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<vThirdPersonCamera>();

        var spawn = Obj("PlayerSpawn", null, Vector3.zero);
        Obj("vGameController", null, Vector3.zero).AddComponent<Invector.vGameController>().spawnPoint = spawn.transform;

        // Mission points, 100 apart along x.
        var inventory = Obj("MissionInventory", null, Vector3.zero).transform;
        // kinds and names are parallel arrays. The points land at x = 100, 200, 300 and 400, each
        // a 6×4×6 trigger under MissionInventory.
        var kinds = new[] { MissionPoint.LevelType.Ultimate_Killing, MissionPoint.LevelType.Kill_Gangsters,
            MissionPoint.LevelType.Vehicle_Steeling_Roaming, MissionPoint.LevelType.Bike_Steeling_Roaming };
        var names = new[] { "Ultimate", "Gangsters", "Vehicle", "Bike" };
        for (int i = 0; i < kinds.Length; i++)
        {
            var point = Obj("MissionPoint_" + names[i], inventory, new Vector3(100 * (i + 1), 0, 0));
            Box(point, new Vector3(6, 4, 6), true);
            point.AddComponent<MissionPoint>().typeOfLevel = kinds[i];
        }

        // UIManager exists before GameManager so that gm.uiManager can be set at once.
        var hud = Panel("HUD", null).transform;
        var ui = hud.gameObject.AddComponent<UIManager>();

        // Placed at z = -50, away from everything else. MissionContainer is made its child before
        // the GameManager component is added.
        var gmGo = Obj("GameManager", null, new Vector3(0, 0, -50));
        Obj("MissionContainer", gmGo.transform, Vector3.zero);
        var gm = gmGo.AddComponent<GameManager>();
        gm.uiManager = ui;
        gm.MissionInventory = inventory;
        gm.RandomPlayerPositions = new[] { spawn.transform };
        // Both ultimate levels share the ultimateMission template. The gangster level's target of
        // 3 matches the three gangsters that BuildPrefabs puts in gangMission.
        gm.UltimateKills = new[]
        {
            new Level { typeOfLevel = Level.LevelType.Ultimate_Killing, titleOfLevel = "Boss Hunt",
                objectiveOfLevel = "Kill the gang boss before he leaves town", timeToComplete = 30, rewardOfLevel = 500,
                MissionPrefab = ultimateMission },
            new Level { typeOfLevel = Level.LevelType.Ultimate_Killing, titleOfLevel = "Witness",
                objectiveOfLevel = "Silence the witness at the docks", timeToComplete = 25, rewardOfLevel = 400,
                MissionPrefab = ultimateMission },
        };
        gm.GangsterKills = new[]
        {
            new Level { typeOfLevel = Level.LevelType.Kill_Gangsters, titleOfLevel = "Turf War",
                objectiveOfLevel = "Kill 3 rival gangsters", target = 3, timeToComplete = 60, rewardOfLevel = 600,
                MissionPrefab = gangMission },
        };
        gm.Vehicle_Roaming = new[]
        {
            new Level { typeOfLevel = Level.LevelType.Vehicle_Steeling_Roaming, titleOfLevel = "Joy Ride",
                objectiveOfLevel = "Steal a car and drive it around", timeToComplete = 20, rewardOfLevel = 200,
                activatePolice = true },
        };
        gm.Bike_Roaming = new[]
        {
            new Level { typeOfLevel = Level.LevelType.Bike_Steeling_Roaming, titleOfLevel = "Wheelie",
                objectiveOfLevel = "Steal a bike and ride it around", timeToComplete = 20, rewardOfLevel = 150 },
        };

        var police = Obj("CreateAI", null, new Vector3(0, 0, -100)).AddComponent<CreateAI>();
        // Three cars, 10 units apart along x under CreateAI, each labelled and left inactive.
        police.policeVehicles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            police.policeVehicles[i] = Obj("PoliceCar" + (i + 1), police.transform, new Vector3(10 * i, 0, 0));
            Label("Siren", police.policeVehicles[i].transform, "Police car " + (i + 1) + " is after you");
            police.policeVehicles[i].SetActive(false);
        }

        // These run after gm and gc are set up, because their buttons bind GameManager and
        // UIGameController methods and their fields are written into gc and ui.
        BuildHud(hud, ui, gm, gc);
        BuildWeaponStore(hud, gc);
        BuildWorld(player);
        BuildEnemies();
    }

    static void BuildHud(Transform hud, UIManager ui, GameManager gm, GameController gc)
    {
        ui.CashTxt = Label("CashTxt", hud, "0");
        ui.CivilianKillsTxt = Label("CivilianKillsTxt", hud, "0");
        ui.TimerHUD = Panel("TimerHUD", hud, false);
        ui.TimerTxt = Label("TimerTxt", ui.TimerHUD.transform, "00h 00m 00s");
        ui.KillsHUD = Panel("KillsHUD", hud, false);
        ui.TargetKillsTxt = Label("TargetKillsTxt", ui.KillsHUD.transform, "0/0");
        ui.RideTimerHUD = Panel("RideTimerHUD", hud, false);
        ui.RideTimerTxt = Label("RideTimerTxt", ui.RideTimerHUD.transform, "00h 00m 00s");
        // ShootBtn and TankPad both call gm.FirePlayerVehicle; they are hidden together with
        // ActionBtn, which gets no callback here.
        ui.ShootBtn = Button("ShootBtn", hud, gm.FirePlayerVehicle).gameObject;
        ui.ShootBtn.SetActive(false);
        ui.TankTouchPad = Button("TankPad", hud, gm.FirePlayerVehicle).gameObject;
        ui.TankTouchPad.SetActive(false);
        gm.ActionBtn = Button("ActionBtn", hud).gameObject;
        gm.ActionBtn.SetActive(false);

        // The offer: a message box whose button opens the mission body.
        var call = Panel("MissionCall", hud, false).transform;
        var offer = ui.MissionReceived = call.gameObject.AddComponent<MissionCall>();
        offer.MessageBox = Panel("MessageBox", call);
        Label("MessageText", offer.MessageBox.transform, "You have a new mission offer");
        offer.MissionBody = Panel("MissionBody", call, false);
        // The only callback wired inside the offer; Accept and Decline are handed to MissionCall
        // without one.
        Button("OpenMission", offer.MessageBox.transform, () =>
        {
            offer.MessageBox.SetActive(false);
            offer.MissionBody.SetActive(true);
        });
        var body = offer.MissionBody.transform;
        offer.ObjectiveTxt = Label("ObjectiveTxt", body);
        offer.RewardTxt = Label("RewardTxt", body);
        offer.TimeTxt = Label("MissionTimeTxt", body);
        offer.AcceptBtn = Button("AcceptMission", body);
        offer.DeclineBtn = Button("DeclineMission", body);

        var done = Panel("MissionCompleted", hud, false).transform;
        var completed = ui.MissionCompleted = done.gameObject.AddComponent<MissionCompleted>();
        Label("CompletedTitle", done, "Mission completed");
        completed.objTxt = Label("CompletedObjective", done);
        completed.descriptionTxt = Label("CompletedDescription", done);
        completed.rewardTxt = Label("CompletedReward", done);
        completed.AcceptBtn = Button("CompletedAccept", done);
        completed.RestartBtn = Button("CompletedRestart", done);
        // The completed panel has a Next button, which the failed panel below lacks.
        completed.NextButton = Button("CompletedNext", done);

        var fail = Panel("MissionFailed", hud, false).transform;
        var failed = ui.MissionFailed = fail.gameObject.AddComponent<MissionFailed>();
        Label("FailedTitle", fail, "Mission failed");
        failed.objTxt = Label("FailedObjective", fail);
        failed.descriptionTxt = Label("FailedDescription", fail);
        failed.rewardTxt = Label("FailedBonus", fail);
        failed.AcceptBtn = Button("FailedAccept", fail);
        failed.RestartBtn = Button("FailedRestart", fail);

        // The dead and busted panels share a layout: the video panel starts visible and the pay
        // panel starts hidden.
        var dead = Panel("PlayerDead", hud, false).transform;
        var deadUI = ui.playerDeadUI = dead.gameObject.AddComponent<PlayerDeadUI>();
        deadUI.TimeTxt = Label("DeadTimeTxt", dead);
        deadUI.descriptionTxt = Label("DeadDescription", dead);
        deadUI.fineTxt = Label("DeadFee", dead);
        deadUI.WatchVideoPanel = Panel("DeadVideoPanel", dead);
        deadUI.WatchVideoBtn = Button("DeadWatchVideo", deadUI.WatchVideoPanel.transform);
        deadUI.PayCashPanel = Panel("DeadPayPanel", dead, false);
        deadUI.PayFineBtn = Button("DeadPayFee", deadUI.PayCashPanel.transform);

        var busted = Panel("Busted", hud, false).transform;
        var bustedUI = ui.Busted = busted.gameObject.AddComponent<BustedPolice>();
        bustedUI.TimeTxt = Label("BustedTimeTxt", busted);
        bustedUI.descriptionTxt = Label("BustedDescription", busted);
        bustedUI.fineTxt = Label("BustedFine", busted);
        bustedUI.WatchVideoPanel = Panel("BustedVideoPanel", busted);
        bustedUI.WatchVideoBtn = Button("BustedWatchVideo", bustedUI.WatchVideoPanel.transform);
        bustedUI.PayCashPanel = Panel("BustedPayPanel", busted, false);
        bustedUI.PayFineBtn = Button("BustedPayFine", bustedUI.PayCashPanel.transform);

        var threat = Panel("PoliceThreat", hud, false).transform;
        var fine = ui.PoliceThreat = threat.gameObject.AddComponent<PoliceFine>();
        fine.iconPolice = Image("PoliceIcon", threat);
        fine.ThreatLevelFiller = Image("ThreatFiller", threat, true);
        // Starts at 0, so once PoliceThreat is shown, look prints the filler as "fill 0.00".
        fine.ThreatLevelFiller.fillAmount = 0;
        fine.payingFineBtn = Button("PayPoliceFine", threat);

        var callPanel = Panel("CallPanel", hud, false).transform;
        // MissionCaller sits inside CallPanel, and both start hidden.
        var caller = Panel("MissionCaller", callPanel, false);
        var mc = ui.MissionCaller = caller.AddComponent<MissionCaller>();
        mc.callerMessages = new[] { "Boss: I have a job for you, come to the marker.", "Boss: The gang is moving, are you in?" };
        mc.playerMessages = new[] { "Me: On my way.", "Me: Give me a minute." };
        mc.callerMsg = Label("CallerMsg", caller.transform);
        mc.playerMsg = Label("PlayerMsg", caller.transform);
        mc.yesBtn = Button("CallYes", caller.transform);
        mc.noBtn = Button("CallNo", caller.transform);

        var pausePanel = Panel("PausePanel", hud, false).transform;
        var pause = pausePanel.gameObject.AddComponent<GameplayPause>();
        pause.TitleTxt = Label("PauseTitle", pausePanel, "Paused");
        pause.DescriptionTxt = Label("PauseDescription", pausePanel, "Leave this mission?");
        // The slider spans 0.1 to 5. Engine.Wire receives its onValueChanged and UpdateSensTxt, so
        // "set SensSlider 2" reaches the pause script.
        pause.SensSlider = Slider("SensSlider", pausePanel, 0.1f, 5f);
        pause.SensTxt = Label("SensTxt", pausePanel);
        Engine.Wire(pause.SensSlider.onValueChanged, pause.UpdateSensTxt);
        pause.NoBtn = Button("PauseNo", pausePanel);
        pause.YesBtn = Button("PauseYes", pausePanel);
        // PauseBtn only shows the panel; hiding it is left to the pause script's own buttons.
        Button("PauseBtn", hud, () => pausePanel.gameObject.SetActive(true));

        // Joysticks and pads: positions are screen points.
        var joy = Panel("Joystick", hud).AddComponent<DynamicJoystick>();
        joy.JoystickBase = Image("JoystickBase", joy.transform);
        joy.JoystickBase.rectTransform.anchoredPosition = new Vector2(150, 150);
        joy.Stick = Image("JoystickStick", joy.transform);
        // The stick starts centred on the base at (150, 150); the helicopter stick sits at (800,
        // 150).
        joy.Stick.rectTransform.anchoredPosition = joy.JoystickBase.rectTransform.anchoredPosition;
        var heli = Image("HeliStick", hud);
        heli.rectTransform.anchoredPosition = new Vector2(800, 150);
        heli.gameObject.AddComponent<HeliInputJoystick>();
        gc.RefClass.touchPad = Image("TouchPad", hud).gameObject.AddComponent<TouchPad>();

        var info = Panel("UIGameController", hud).AddComponent<UIGameController>();
        // InfoBtn, InfoClose and RestartBtn call UIGameController's ShowInfo, HideInfo and
        // RestartGame.
        info.InfoButton = Button("InfoBtn", info.transform, info.ShowInfo).gameObject;
        info.InfoPanel = Panel("InfoPanel", info.transform);
        Label("InfoText", info.InfoPanel.transform, "Walk into a mission point to get a mission.");
        Button("InfoClose", info.InfoPanel.transform, info.HideInfo);
        info.RestartButton = Button("RestartBtn", info.transform, info.RestartGame).gameObject;
    }

    static void BuildWeaponStore(Transform hud, GameController gc)
    {
        // The store is a 6×4×6 trigger at z = 100. The keeper and the camera look-at point stand 5
        // units in front of it.
        var storeGo = Obj("WeaponStore", null, new Vector3(0, 0, 100));
        Box(storeGo, new Vector3(6, 4, 6), true);
        var store = storeGo.AddComponent<MissionWeaponStore>();
        store.cameraLookAt = Obj("StoreCameraLookAt", storeGo.transform, new Vector3(0, 2, 5)).transform;

        var keeperGo = Obj("StoreKeeper", storeGo.transform, new Vector3(0, 0, 5));
        var animator = keeperGo.AddComponent<Animator>();
        var keeper = store.storeKeeper = keeperGo.AddComponent<StoreKeeper>();
        // The hand-over clip: the keeper picks the item up, then puts it on the counter.
        Engine.AddAnimationEvent(animator, "Item", 1f, "PickItem");
        Engine.AddAnimationEvent(animator, "Item", 2f, "DropItem");

        keeper.storeItem = new StoreKeeper.StoreItem[weapons.Length];
        store.weaponStore = new MissionWeaponStore.WeaponStore[weapons.Length];
        var gunPoint = Obj("GunShowPoint", storeGo.transform, new Vector3(-1, 1, 4)).transform;
        var ammoPoint = Obj("AmmoShowPoint", storeGo.transform, new Vector3(1, 1, 4)).transform;
        for (int i = 0; i < weapons.Length; i++)
        {
            // The keeper's in-hand gun and ammo, one unit above the keeper, start hidden; the
            // store entries pair them with the counter templates at the same index.
            var held = keeper.storeItem[i] = new StoreKeeper.StoreItem { name = weapons[i].ToString(), weaponType = weapons[i],
                gun = Obj("Keeper" + weapons[i], keeperGo.transform, Vector3.up), ammo = Obj("Keeper" + weapons[i] + "Ammo", keeperGo.transform, Vector3.up) };
            Label("InHand", held.gun.transform, "Keeper holds a " + weapons[i]);
            Label("InHand", held.ammo.transform, "Keeper holds " + weapons[i] + " ammo");
            held.gun.SetActive(false);
            held.ammo.SetActive(false);
            // Every weapon shares the two show points: guns at x = -1 and ammo at x = 1 on the
            // counter.
            store.weaponStore[i] = new MissionWeaponStore.WeaponStore { WeaponName = weapons[i].ToString(), weaponType = weapons[i],
                gunPrefab = boughtGuns[i], ammoPrefab = boughtAmmo[i], gunShowPoint = gunPoint, ammoShowPoint = ammoPoint };
        }

        // The permission prompt is handed to gc.ui. StoreYes opens the store panel and hides the
        // prompt; StoreNo only hides it.
        var permission = gc.ui.storePermission = Panel("StorePermission", hud, false);
        var panel = Panel("WeaponStorePanel", hud, false).transform;
        Label("StoreQuestion", permission.transform, "Enter the weapon store?");
        Button("StoreYes", permission.transform, () => { panel.gameObject.SetActive(true); permission.SetActive(false); });
        Button("StoreNo", permission.transform, () => permission.SetActive(false));

        var storeUI = panel.gameObject.AddComponent<MissionWeaponStoreUI>();
        // Rows follow the weapons order: Pistol 300 with ammo 50, Rifle 8000 with ammo 150.
        var prices = new[] { new[] { 300, 50 }, new[] { 8000, 150 } };
        storeUI.weaponStoreUI = new MissionWeaponStoreUI.WeaponStoreUI[weapons.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            // Lambdas capture variables, not values. Without this copy, every Buy button would see
            // i after the loop ended (2) and index past the arrays.
            int index = i;
            string w = weapons[i].ToString();
            storeUI.weaponStoreUI[i] = new MissionWeaponStoreUI.WeaponStoreUI { WeaponName = w, weaponType = weapons[i],
                weaponPrice = prices[i][0], ammoPrice = prices[i][1],
                weaponPriceText = Label(w + "Price", panel), ammoPriceText = Label(w + "AmmoPrice", panel) };
            Button("Buy" + w, panel, () => storeUI.ShowGun(index));
            Button("Buy" + w + "Ammo", panel, () => storeUI.ShowAmmo(index));
        }
        Button("CloseWeaponStore", panel, () => panel.gameObject.SetActive(false));
        var noCash = storeUI.notEnoughCashPanel = Panel("NotEnoughCash", hud, false);
        Label("NotEnoughCashText", noCash.transform, "Not enough cash!");
        Button("NotEnoughCashOk", noCash.transform, () => noCash.SetActive(false));
    }

    static void BuildWorld(GameObject player)
    {
        // Triggers along z = 100: Gift at x = 100, Door at 200, LowerGround at 300, then
        // checkpoints at 400 and 500.
        var gift = Obj("Gift", null, new Vector3(100, 0, 100));
        Box(gift, new Vector3(2, 2, 2), true);
        gift.AddComponent<GiftCollecter>();
        Label("GiftLabel", gift.transform, "Gift: 100 cash");

        var door = Obj("Door", null, new Vector3(200, 0, 100));
        Box(door, new Vector3(4, 4, 4), true);
        // The door leaf is a child at local (0, 1.5, 2) inside a 4-unit trigger.
        door.AddComponent<AutomaticDoorSystem>().doorLeaf = Obj("DoorLeaf", door.transform, new Vector3(0, 1.5f, 2)).transform;

        var ground = Obj("LowerGround", null, new Vector3(300, 0, 100));
        Box(ground, new Vector3(6, 1, 6), true);
        ground.AddComponent<LowerGround>().depth = 2;

        for (int i = 1; i <= 2; i++)
        {
            // i = 1 gives a CommandoFight checkpoint at (400, 0, 100) with its objects at z = 110;
            // i = 2 gives EleminateEnemy at x = 500. Each has a camera follow point 5 up and 5
            // back.
            var cp = Obj("MissionCheckPoint" + i, null, new Vector3(300 + 100 * i, 0, 100));
            var check = cp.AddComponent<MissionCheckPoint>();
            check.priorityIndex = i;
            check.missionType = i == 1 ? MissionTypes.CommandoFight : MissionTypes.EleminateEnemy;
            check.missionObject = Obj("MissionObjects" + i, null, new Vector3(300 + 100 * i, 0, 110));
            Label("Objective", check.missionObject.transform, "Level " + i + " mission objects");
            check.CamFollowObj = Obj("CamFollow" + i, cp.transform, new Vector3(0, 5, -5));
        }

        // Tagged Tank and firing TankBullet, whose only target tag is Helicopter.
        var tank = Obj("Tank", null, new Vector3(500, 0, 280));
        tank.tag = "Tank";
        Box(tank, new Vector3(4, 2, 6), false);
        var car = tank.AddComponent<CarComponents>();
        car.myVehicle = CarComponents.vehicleType.Tank;
        car.bulletPrefab = tankBullet;
        // With no parent or rotation on Tank, the fire point sits at world (500, 1, 284). The
        // gunship's second waypoint, (510, 20, 310), lies (10, 19, 26) away from it, the vector
        // used below.
        car.firePoint = Obj("TankFirePoint", tank.transform, new Vector3(0, 1, 4)).transform;
        // The gun is raised at the gunship hovering at (510, 20, 310).
        car.firePoint.rotation = Quaternion.LookRotation(new Vector3(10, 19, 26));

        // Tagged CityTarget, which is HeliBullet's target tag, and found by this name in
        // BuildEnemies. Its health of 20 is twice HeliBullet's damage of 10.
        var target = Obj("CityTarget", null, new Vector3(500, 0, 340));
        target.tag = "CityTarget";
        Box(target, new Vector3(4, 4, 4), false);
        var damage = target.AddComponent<KS_DamageManager>();
        damage.health = 20;
        damage.destroyedPrefab = wreck;
        Label("TargetLabel", target.transform, "City target standing");

        var wheel = Obj("Wheel", null, new Vector3(700, 1, 0));
        // The wheel's Rigidbody has gravity off, so it holds its place at y = 1.
        var body = wheel.AddComponent<Rigidbody>();
        body.useGravity = false;
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 20;
        controller.motionVectorRenderer = Obj("WheelMotionVectors", wheel.transform, Vector3.zero).AddComponent<MeshRenderer>();

        var look = Obj("LookAtObject", null, new Vector3(800, 0, 0)).AddComponent<LookAtTargetController>();
        // Targets the player's transform, so it follows goto moves.
        look.Target = player.transform;
    }

    static void BuildEnemies()
    {
        // The soldier patrols along x = 0; the ambush point lies ahead of its muzzle on that line.
        var pathGo = Obj("SoldierPath", null, Vector3.zero);
        // The patrol waypoints at z = 300 and 294 are 6 apart; the soldier starts on the first
        // one.
        var path = pathGo.AddComponent<SWS.PathManager>();
        path.waypoints = new[]
        {
            Obj("SoldierWaypoint1", pathGo.transform, new Vector3(0, 0, 300)).transform,
            Obj("SoldierWaypoint2", pathGo.transform, new Vector3(0, 0, 294)).transform,
        };
        Obj("SoldierAmbush", null, new Vector3(0, 0, 310));
        var soldier = Soldier<_EnemyAIController>("EnemySoldier", null, new Vector3(0, 0, 300));
        soldier.path = path;
        soldier.type = VALSANO.Type.Terrorist;

        // The gunship hovers by the city target and fires on its timer.
        var gunship = Heli("GunshipHeli", new Vector3(500, 20, 310), 10, 2);
        gunship.heliType = HeliAIController.HeliType.Fire;
        gunship.workOn = HeliAIController.WorkOn.Time;
        gunship.delayTime = 5;
        // Looked up by name, which is why BuildWorld must run first and the target must still be
        // active.
        gunship.cityTarget = GameObject.Find("CityTarget").transform;
        // Empty because the gunship only fires and drops no one.
        gunship.specialEnemy.Enemies = new HeliAIController.Enemy[0];

        // The ground the commandos rope down to, under the helicopter's route.
        Box(Obj("HeliDropGround", null, new Vector3(240, -0.5f, 300)), new Vector3(120, 1, 40), false);
        // Five waypoints 40 apart at y = 30: x = 200, 240, 280, 320 and 360.
        var heli = Heli("Helicopter", new Vector3(200, 30, 300), 40, 5);
        heli.heliType = HeliAIController.HeliType.SpecialEnemy;
        heli.workOn = HeliAIController.WorkOn.SWS;
        heli.specialEnemy.specialEnemyPrefab = specialEnemy;
        heli.specialEnemy.spawnPoint = new Transform[4];
        var sides = new[] { "Left1", "Left2", "Right1", "Right2" };
        for (int i = 0; i < 4; i++)
            heli.specialEnemy.spawnPoint[i] = Obj("RopePoint" + sides[i], heli.transform, new Vector3(i < 2 ? -2 : 2, -1, i % 2 == 0 ? 1 : -1)).transform;
        // Waypoint calls: every waypoint works, the last one ends the flight.
        var move = heli.GetComponent<SWS.splineMove>();
        // The 5 here equals the waypoint count passed to Heli above, one event per waypoint.
        for (int i = 0; i < 5; i++)
        {
            var e = new UnityEvent();
            if (i < 4) Engine.Wire(e, heli.WorkOnSWS);
            else Engine.Wire(e, heli.DestroyAtTheEnd);
            move.events.Add(e);
        }
        // Two commandos, with priorities 1 and 2, drop from the Left_1 and Right_2 sides.
        heli.specialEnemy.Enemies = new[]
        {
            new HeliAIController.Enemy { name = "Commando1", priortyIndex = 1, enemyType = VALSANO.Type.Commando, spawnSide = HeliAIController.SpawnSide.Left_1 },
            new HeliAIController.Enemy { name = "Commando2", priortyIndex = 2, enemyType = VALSANO.Type.Commando, spawnSide = HeliAIController.SpawnSide.Right_2 },
        };
    }

    static HeliAIController Heli(string name, Vector3 start, float step, int points)
    {
        // The path lies along +x from start, one waypoint every step units. The helicopter starts
        // on the first waypoint and is tagged Helicopter, the tag TankBullet aims at.
        var pathGo = Obj(name + "Path", null, Vector3.zero);
        var path = pathGo.AddComponent<SWS.PathManager>();
        path.waypoints = new Transform[points];
        for (int i = 0; i < points; i++)
            path.waypoints[i] = Obj(name + "Waypoint" + (i + 1), pathGo.transform, start + new Vector3(step * i, 0, 0)).transform;

        var go = Obj(name, null, start);
        go.tag = "Helicopter";
        Box(go, new Vector3(4, 2, 6), false);
        var body = go.AddComponent<Rigidbody>();
        // The body is kinematic and has no gravity, so it only moves where splineMove carries it.
        body.isKinematic = true;
        body.useGravity = false;
        go.AddComponent<AudioSource>();
        var move = go.AddComponent<SWS.splineMove>();
        move.pathContainer = path;
        move.speed = 5;
        var heli = go.AddComponent<HeliAIController>();
        heli.startMove = true;
        heli.heliDestroyType = HeliAIController.HeliDestroyType.Normal;
        // Engine here is the nested HeliAIController type, not the static Engine that Commands
        // calls. Power starts at 100, and its bar sits under a panel created hidden.
        heli.engine = new HeliAIController.Engine { power = 100, fireParticle = heliFire, destroySound = new AudioClip { name = "HeliCrash" } };
        heli.engine.powerBar = Image(name + "PowerBar", Panel(name + "PowerBarBG", go.transform, false).transform, true);
        // Bullets leave a point 3 units below the body, with a range of 60.
        heli.fire = new HeliAIController.FireGameObject { bulletPrefab = heliBullet, range = 60,
            firePoint = Obj(name + "FirePoint", go.transform, new Vector3(0, -3, 0)), fireSound = new AudioClip { name = "HeliGun" } };
        // Left empty for the caller to fill, or to clear as the gunship does.
        heli.specialEnemy = new HeliAIController.SpecialEnemy();
        return heli;
    }

    /// <summary>A soldier: agent, animator, sound, body, muzzle, a hidden health bar and its ragdoll.</summary>
    static T Soldier<T>(string name, Transform parent, Vector3 pos) where T : _EnemyAIController
    {
        var go = Obj(name, parent, pos);
        go.tag = "Enemy";
        Box(go, new Vector3(1, 2, 1), false);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        var ai = go.AddComponent<T>();
        // Starts in the patrol state. The muzzle below sits 1 up and 1 ahead of the body.
        ai.state = State.PETROLING;
        ai.petrollingPoints = new Transform[1];
        ai.bullet = enemyBullet;
        ai.spawnPoint = Obj(name + "Muzzle", go.transform, new Vector3(0, 1, 1)).transform;
        ai.reloadTime = 2;
        ai.fireSound = new AudioClip { name = "Rifle" };
        // Starts at full health, 100 of 100. The health bar below hangs under a panel created
        // hidden.
        ai.life = new _EnemyAIController.Life { health = 100, currentHealth = 100, ragdoll = ragdoll,
            deadSound = new AudioClip { name = "Scream", length = 1.5f } };
        ai.life.healthBar = Image(name + "HealthBar", Panel(name + "HealthBarBG", go.transform, false).transform, true);
        return ai;
    }

    static void BuildPrefabs()
    {
        // Unity's equality treats destroyed objects as null, so templates are rebuilt only when
        // missing and reused when Build runs again.
        if (ultimateMission != null) return;
        var holder = Prefabs;
        // hitEffect, heliFire and ragdoll come first because Bullet, Destroyables, Heli and
        // Soldier read them.
        hitEffect = Obj("HitEffect", holder, Vector3.zero);
        heliFire = Obj("HeliFire", holder, Vector3.zero);
        ragdoll = Obj("Ragdoll", holder, Vector3.zero);
        // Damage and targets per bullet: EnemyBullet deals 10 to Player, HeliBullet 10 to
        // CityTarget, TankBullet 50 to Helicopter.
        enemyBullet = Bullet("EnemyBullet", 10, "Player");
        heliBullet = Bullet("HeliBullet", 10, "CityTarget");
        tankBullet = Bullet("TankBullet", 50, "Helicopter");

        ultimateMission = Obj("UltimateMission", holder, Vector3.zero);
        Label("Target", Obj("GangBoss", ultimateMission.transform, new Vector3(0, 0, 10)).transform, "Gang boss");
        gangMission = Obj("GangMission", holder, Vector3.zero);
        // The three gangsters stand at x = 3, 6 and 9, at z = 10.
        for (int i = 1; i <= 3; i++) Label("Target", Obj("Gangster" + i, gangMission.transform, new Vector3(3 * i, 0, 10)).transform, "Gangster " + i);

        var se = Soldier<SpecialEnemyAI>("SpecialEnemy", holder, Vector3.zero);
        // The template is kept inactive; HeliAIController receives it as specialEnemyPrefab.
        se.gameObject.SetActive(false);
        specialEnemy = se.gameObject;

        wreck = Obj("TargetWreck", holder, Vector3.zero);
        var parts = wreck.AddComponent<Destroyables>();
        parts.ExplosionEffect = hitEffect;
        parts.forceMode = ForceMode.Impulse;
        parts.BodyParts = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three parts at local x = -1, 0 and 1, one unit up, each labelled so look can list
            // them.
            parts.BodyParts[i] = Obj("WreckPart" + (i + 1), wreck.transform, new Vector3(i - 1, 1, 0));
            Label("PartLabel", parts.BodyParts[i].transform, "Wreck part " + (i + 1));
        }

        boughtGuns = new GameObject[weapons.Length];
        boughtAmmo = new GameObject[weapons.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            boughtGuns[i] = Obj("Bought" + weapons[i], holder, Vector3.zero);
            boughtAmmo[i] = Obj("Bought" + weapons[i] + "Ammo", holder, Vector3.zero);
            Label("OnCounter", boughtGuns[i].transform, weapons[i] + " on the counter");
            Label("OnCounter", boughtAmmo[i].transform, weapons[i] + " ammo on the counter");
        }
    }

    /// <summary>
    /// Each bullet is tagged Bullet: a 0.2×0.2×0.5 box with a gravity-free Rigidbody and a lifetime
    /// of 3. targets lists the tags it hits.
    /// </summary>
    static GameObject Bullet(string name, float damage, params string[] targets)
    {
        var go = Obj(name, Prefabs, Vector3.zero);
        go.tag = "Bullet";
        Box(go, new Vector3(0.2f, 0.2f, 0.5f), false);
        go.AddComponent<Rigidbody>().useGravity = false;
        var mover = go.AddComponent<KS_BulletMover>();
        mover.Lifetime = 3;
        mover.damage = damage;
        mover.hitEffect = hitEffect;
        mover.targetTag = targets;
        return go;
    }

    static GameObject Obj(string name, Transform parent, Vector3 pos)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, and pos is then assigned as localPosition, so pos is
        // relative to the parent, or a world position when there is none.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Trigger boxes report contacts without blocking movement; solid ones collide.
        box.isTrigger = trigger;
        return box;
    }
}
