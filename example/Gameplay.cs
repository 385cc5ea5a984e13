// The host's part: the Gameplay scene. The player starts facing +z; a static enemy stands straight
// ahead, a patrolling one walks a path to its left, out of its line of fire, a wall is ahead-left and a metal box ahead-right.
using System.Collections.Generic;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public const int PlayerLayer = 8, EnemyLayer = 9, WallLayer = 10, GunLayer = 11;

    static void Gameplay()
    {
        var manager = Make("Gamemanager", tag: "Gamemanager"); // first, so its Awake reads the menu's gun choice
        var prefabs = Make("Prefabs", active: false);
        var mixer = new AudioMixer("Master");
        AudioMixerSnapshot Snapshot(string name) => new AudioMixerSnapshot(mixer, name);
        DummyCameraSnapshots = (Snapshot("Slow Motion"), Snapshot("Normal"));

        // ---- HUD ----
        var hud = Make("HUD");
        Text Label(string name, string text = "") => Add<Text>(Make(name, hud, tag: name), "text", text);
        Label("Ammo Count"); Label("Kill"); Label("HpText"); Label("LevelNo");
        Make("Health Bar", hud, tag: "Health Bar");
        Add<RawImage>(Make("Demage", hud, tag: "Demage"), "color", new Color(1, 1, 1, 0));
        var scope = Make("Sniper Scope", hud, tag: "Sniper Scope");
        Add<GUITexture>(scope, "color", new Color(1, 1, 1, 0));
        Add<Multi_Resolution_Issue>(scope, "_definedResoulution", new Vector2(0.5f, 0.5f));
        Add<GUITexture>(Make("Cross Hair", hud, tag: "Cross Hair"), "color", Color.white);
        Add<TouchZone>(Make("Touch Zone", hud), "_horizontalAxis", "Mouse X", "_verticalAxis", "Mouse Y", "_senstivity", 0.1f);
        Add<Left_Right_Btn>(Make("Left", hud), "is_Left", true);
        Add<Left_Right_Btn>(Make("Right", hud));
        Map(hud, prefabs);
        var dialogs = Make("Dialogs", hud, active: false);
        var win = Make("Win Dialog", dialogs, active: false);
        var next = Make("Next Button", win);

        // ---- Player, cameras and guns ----
        var playerObject = Make("Player", tag: "Player", layer: PlayerLayer);
        var player = playerObject.transform;
        var camera = Make("Main Camera", playerObject, tag: "MainCamera", position: new Vector3(0, 0.8f, 0));
        Add<Camera>(camera);
        var skybox = Add<Skybox>(camera);
        Add<AudioSource>(camera);
        Add<HeadBob>(camera, "_headBobSpeedWalking", 1f, "_headBobSpeedRunning", 1.5f, "_headBobAmmountX", 0.05f, "_headBobAmmountY", 0.05f,
            "_singleFootStepLength", 1f, "_footStepSoundTarget", 1f, "_walkingFootStepSoundSpeed", 2f, "_runningFootStepSoundSpeed", 3f,
            "_footStepsSound", new[] { Clip("step 1"), Clip("step 2"), Clip("step 3") });
        Add<Camera>(Make("Weapon Camera", camera, tag: "Weapon Camera"), "cullingMask", 1 << GunLayer);
        var holder = Make("Weapon Holder", camera, layer: GunLayer); // bobs the guns, which GunController aims
        Add<GunLocalBob>(holder, "_bobSpeedIdle", 0.01f, "_bobSpeedWalking", 0.1f, "_bobSpeedRunning", 0.15f, "_bobSpeedJumping", 0.05f,
            "_bobSmoothing", 5f, "_bobJumpSmoothing", 5f);
        var rifle = Gun(holder, "Rifle", 0, GunController.Weapon_Type.Rifle, GunController.Shooting_Mode.Auto, GunController.Loading_Mode.PostLoad, true);
        var sniper = Gun(holder, "Sniper", 1, GunController.Weapon_Type.Sniper, GunController.Shooting_Mode.Single, GunController.Loading_Mode.Preload, false);
        Set(rifle.GetComponent<GunController>(), "_nextGun", sniper);
        Set(sniper.GetComponent<GunController>(), "_nextGun", rifle);
        Add<FPSController>(playerObject, "_walkSpeed", 3f, "_runSpeed", 6f, "_strafeSpeed", 3f, "_jumpSpeed", 5f, "_walking", true,
            "_localCharacterControllerSettings", new FPSController.AdvancedCharacterControllerSettings
            { _gravityMultiplier = 2, _zeroFrictionMaterial = new PhysicMaterial("zero friction"), _highFrictionMaterial = new PhysicMaterial("high friction") });
        Add<Player_Camera_Control>(playerObject, "_cameraTransfrom", camera.transform, "_yRotationsRange", new Vector2(-60, 60),
            "_xRotationsRange", new Vector2(-180, 180), "_horizontalAxisSnippingMode", 0.3f, "_verticalAxisSnippingMode", 0.3f,
            "_xInputSpeed", 1f, "_yInputSpeed", 1f, "_rotationalDamping", 10f);
        Add<PlayerHealth>(playerObject, "_playerMaxHealth", 500f, "_demangeAmmount", 0.3f, "_demageSmoothOut", 2f);
        Add<MouseLock>(playerObject);
        Add<Rigidbody>(playerObject);
        Add<CapsuleCollider>(playerObject);
        for (int i = 0; i < 5; i++)
            Add<DummyPosition>(Make("Hit Location " + i, playerObject, tag: "Hit Locations", position: new Vector3(i % 2 == 0 ? -2 : 2, i * 0.4f - 0.8f, 1 + i % 3)), "_size", 0.2f);

        // ---- Pool ----
        var bullet = Make("Bullet", prefabs, active: false); // saved inactive: Pools leaves bullets as they are
        Add<Bullet>(bullet, "_bulletLifeInterval", 2f, "_bulletSpeed", 100f, "_bulletImpactForce", 5f, "_bulletDemage", 4f,
            "_localLayerMask", (LayerMask)(1 | 1 << WallLayer | 1 << EnemyLayer | 1 << PlayerLayer));
        GameObject Effect(string name)
        {
            var fx = Make(name, prefabs);
            Add<ParticleSystem>(fx);
            Add<FXPools>(fx, "_dActivationTime", 1f, "_impactSound", new[] { Clip(name + " 1"), Clip(name + " 2") });
            return fx;
        }
        var decal = Make("Decal", prefabs);
        Add<BulletDecals>(decal, "_decalLifeInterval", 5f);
        Add<FPSRandomRotateAngle>(decal);
        Add<Pools>(Make("Pool", tag: "Pool"), "_bulletsToInstantiate", 40, "_metalPrefabsToInstantiate", 3, "_wallPrefabsToInstantiate", 3,
            "_bulletDecalsToInstantiate", 5, "_bloodEffectsToInstantiate", 3, "_bulletPrefab", bullet, "_metalPrefab", Effect("Metal Impact"),
            "_wallPrefab", Effect("Wall Impact"), "_bulletDecals", decal, "_bloodEffect", Effect("Blood Impact"));

        // ---- Environments, level, Gamemanager ----
        var environments = new[] { "Desert", "Jungle", "Snow" }.Select(n => Environment(n, prefabs)).ToArray();
        var level = Level(prefabs, Unit(prefabs, "Terrorist", Enemy.Enemy_Type.Dynamic, true, Vector3.zero));
        Add<Gamemanager>(manager,
            "_levels", Enumerable.Repeat(level, 30).ToArray(),
            "_dialogsContainer", dialogs, "_winDialog", win, "_nextButton", next,
            "_loseDialog", Make("Lose Dialog", dialogs, active: false),
            "_pauseDialog", Make("Pause Dialog", dialogs, active: false),
            "_resume", Snapshot("Resume"), "_pause", Snapshot("Pause"), "_buttonClick", Clip("button"),
            "_weaponContainer", new[] { new Texture("gun 0"), new Texture("gun 1"), new Texture("gun 2") },
            "_gunmaterial", new Material("Gun"),
            "_playerHealth", Enumerable.Range(0, 30).Select(i => 100f + 10 * i).ToArray(),
            "Environment_obj", environments,
            "_playerPosition", new[] { new Vector3(5, 1, 0), new Vector3(5.2f, 1, 0), new Vector3(4.8f, 1, 0) },
            "skybox", skybox,
            "skyboxmat", new[] { new Material("Desert Sky"), new Material("Jungle Sky"), new Material("Snow Sky") });
        Add<Hashes>(Make("Hashes"));
    }

    static (AudioMixerSnapshot slow, AudioMixerSnapshot normal) DummyCameraSnapshots;

    static GameObject Gun(GameObject holder, string name, int number, GunController.Weapon_Type type,
        GunController.Shooting_Mode mode, GunController.Loading_Mode loading, bool active)
    {
        var rest = new Vector3(0.25f, -0.25f, 0.5f);
        var gun = Make(name, holder, layer: GunLayer, active: active, position: rest);
        var animation = Add<Animation>(gun);
        string[] clips = { "shoot", "reload", "take in", "take out" };
        float[] lengths = { 0.1f, 1.5f, 0.5f, 0.5f };
        for (int i = 0; i < 4; i++) animation.AddClip(clips[i], lengths[i]);
        var particles = Add<ParticleSystem>(Make("Muzzle Flash", gun, layer: GunLayer));
        var light = Make("Muzzle Light", gun, layer: GunLayer, active: false);
        Add<Light>(light, "intensity", 0f);
        Add<ShootingPhysicalFlash>(light, "_lightMaxIntensity", 8f, "_lifeTime", 0.05f);
        Make("Muzzle Point", gun, tag: "Muzzle Point", position: new Vector3(0, 0.05f, 0.6f));
        Add<GunController>(gun,
            "_localAnimationProperties", new GunController.AnimationProperties { _animationList = clips, _animationSpeed = 1 },
            "_localShootingClips", new GunController.ShootingClips { _shootingClip = Clip(name + " shot"), _reloadingClip = Clip("reload"),
                _weaponChangeClip = Clip("change"), _aimingMode = Clip("aim"), _emptyGun = Clip("empty") },
            "_localAimingProperties", new GunController.AimingProperties { _defaultPosition = rest, _aimingPosition = new Vector3(0, -0.15f, 0.4f),
                _aimInSmoothing = 10, _aimOutSmoothing = 10 },
            "_localShootingFx", new GunController.ShootingFX { _shootingSystem = particles, _physicalLight = light },
            "_localShootingProperties", new GunController.ShootingProperties { _ammoCount = type == GunController.Weapon_Type.Sniper ? 10 : 90,
                _ammoPerClip = type == GunController.Weapon_Type.Sniper ? 5 : 30, _currentClipCount = type == GunController.Weapon_Type.Sniper ? 5 : 30,
                _localLayerMask = 1 | 1 << WallLayer | 1 << EnemyLayer },
            "_autoGunProperties", new GunController.GunMode { _shootingInterval = 1, _increment = 10 },
            "_gunType", type,
            "_localSniperScopeProperties", new GunController.SniperScopeProperties { _textureFadeInAmmount = 1, _textureFadeOutAmmount = 0,
                _textureTransitionSpeed = 10, _textureTransitionOutSpeed = 10, _zoomInSmoothing = 10, _fieldOfViewNormal = 60, _zoomFieldOfView = 15,
                _targetLayerMask = 0, _gunHiddingDistance = 30, _gunVisibilityDistance = 40 },
            "_gunMode", mode, "_preloadTime", 0.5f, "_loadingMode", loading,
            "_currentGun", gun, "_gunEnableTime", 0.5f, "_gunDisableTime", 0.5f, "_weaponNum", number);
        Add<WeaponMovements>(gun, "_weaponMovementAmplitude", 2f, "_smoothingSpeed", 5f);
        if (type == GunController.Weapon_Type.Rifle)
        {
            var hands = Make("Hands", gun, layer: GunLayer);
            Add<Animator>(hands);
            Add<HandIK_Control>(hands, "_activateIK", true, "_IKPostionWeight", 1f, "_IKRotationWeight", 0.8f,
                "LeftHand", Make("Left Hand Target", gun, position: new Vector3(-0.05f, -0.05f, 0.3f)).transform,
                "RightHand", Make("Right Hand Target", gun, position: new Vector3(0.05f, -0.08f, -0.1f)).transform);
        }
        return gun;
    }

    static GameObject Environment(string name, GameObject prefabs)
    {
        var environment = Make(name, prefabs);
        Add<BoxCollider>(Make("Ground", environment, position: new Vector3(0, -0.5f, 0)), "size", new Vector3(200, 1, 200));
        Add<BoxCollider>(Make("Wall", environment, tag: "Wall", layer: WallLayer, position: new Vector3(-5, 2, 10)), "size", new Vector3(4, 4, 0.5f));
        Add<BoxCollider>(Make("Metal Box", environment, tag: "Metal", position: new Vector3(15, 2, 10)), "size", new Vector3(2, 4, 2));
        var smoke = Make("Smoke", environment, position: new Vector3(-20, 0, 30));
        Add<ParticleSystem>(smoke);
        Add<FPSDemoReactivator>(smoke, "StartDelay", 1f, "TimeDelayToReactivate", 3f);
        return environment;
    }

    static GameObject Path(GameObject parent, string name, params Vector3[] points)
    {
        var path = Make(name, parent);
        Add<PathManager>(path, "waypoints", points.Select((p, i) => Make("Waypoint " + i, path, position: p).transform).ToArray());
        return path;
    }

    static GameObject Level(GameObject prefabs, GameObject terrorist)
    {
        var level = Make("Level", prefabs);
        var mind = Make("Central Mind", level, tag: "Central Mind");
        Add<AudioSource>(mind);
        Unit(mind, "Enemy Static", Enemy.Enemy_Type.Static, false, new Vector3(5, 1, 15));
        var patrol = Unit(mind, "Enemy Patrol", Enemy.Enemy_Type.Dynamic, false, new Vector3(-6, 1, 22));
        var route = Path(mind, "Patrol Path", new Vector3(-6, 1, 22), new Vector3(-4, 1, 22), new Vector3(-2, 1, 22), new Vector3(0, 1, 22));
        var rest = new UnityEvent();
        rest.persistentCalls.Add(new PersistentCall { target = patrol.GetComponent<Enemy>(), methodName = "putEnemyToRest" });
        Add<splineMove>(patrol, "pathContainer", route.GetComponent<PathManager>(),
            "events", new List<UnityEvent> { new UnityEvent(), new UnityEvent(), rest, new UnityEvent() });
        var spawns = Enumerable.Range(0, 3).Select(i => Path(mind, "Spawn Path " + i,
            new Vector3(-10 + 10 * i, 1, 40), new Vector3(-10 + 10 * i, 1, 34), new Vector3(-8 + 10 * i, 1, 28), new Vector3(-8 + 10 * i, 1, 24))
            .GetComponent<PathManager>()).ToArray();
        Add<CentralMind>(mind, "_enemiesToKill", 4, "_maximumInSceneEnemiesCount", 2, "_gameOverInterval", 2f,
            "_gameStartEnemyClips", new[] { Clip("go go go") }, "_enemySighted", Clip("enemy sighted"), "_localSpawnPaths", spawns,
            "_terroristGameObject", terrorist, "_shootingMinWayPointRange", 1, "_shootingMaxWayPointRange", 3,
            "_instantiationPoint", Make("Instantiation Point", mind, position: new Vector3(0, 1, 40)).transform);
        return level;
    }

    static GameObject Unit(GameObject parent, string name, Enemy.Enemy_Type type, bool terrorist, Vector3 position)
    {
        var enemy = Make(name, parent, tag: "Enemy", layer: EnemyLayer, position: position);
        Add<Animator>(enemy, "runtimeAnimatorController", EnemyController);
        Add<splineMove>(enemy);
        Add<MapMarker>(enemy);
        Add<AudioSource>(enemy);
        Add<CapsuleCollider>(enemy);
        var ragdoll = Make("Ragdoll", enemy, active: false);
        var body = Add<Rigidbody>(ragdoll, "mass", 2f);
        Add<DummyCamera>(Make("Dummy Camera", ragdoll), "_dActivationTime", 0.3f, "_slowTime", 0.3f,
            "_slowMotion", DummyCameraSnapshots.slow, "_normal", DummyCameraSnapshots.normal);
        var blood = Make("Blood Projector", enemy, active: false);
        Add<AutoDestroy>(blood, "_interval", 5f);
        var light = Make("Shooting Light", enemy, active: false, position: new Vector3(0, 0.5f, 0.8f));
        Add<Light>(light, "intensity", 0f);
        Add<ShootingPhysicalFlash>(light, "_lightMaxIntensity", 6f, "_lifeTime", 0.05f);
        Add<Enemy>(enemy, "_dynamicTerrorist", terrorist, "_enemyMaxHealth", 100f, "_healthDecreaseFactor", new[] { 34f, 100f, 50f },
            "_localEnemyType", type, "_localBloodProjector", blood, "_shootingInterval", 1f, "_shootImpactFactor", 5f,
            "_shootingLight", light, "_localParticleSystem", Add<ParticleSystem>(Make("Enemy Muzzle", enemy)),
            "_bulletSpawnPoint", Make("Bullet Spawn Point", enemy, position: new Vector3(0, 0.5f, 0.8f)).transform,
            "_bulletHitPositions", new Transform[4], "_fireAssistanceclip", Clip("need backup"),
            "_localAlertPosition", Enemy.Enemy_Alert_Position.Standing,
            "_doll", new Enemy.EnemyRagDoll { _ragRigidBody = body, _ragDollReference = ragdoll });
        return enemy;
    }

    /// <summary>The enemy's animator controller (engine data): states, behaviours, transitions in order.</summary>
    static AnimatorController EnemyController => new AnimatorController()
        .AddState("Patrol", Set(new AnimatorWaypointController(), "_movementSpeed", 2f))
        .AddState("Look Around", Set(new AnimatorWaypointController(), "_stopState", true, "_idleInterval", 2f))
        .AddState("Alert Sprint", Set(new AnimatorWaypointController(), "_movementSpeed", 5f))
        .AddState("Idle", new CharacterToRest())
        .AddState("Aim", Set(new SetLocalRotation(), "_rotationalSmoothing", 5f))
        .AddState("Shoot", Set(new ShootingDecision(), "_shootingOptions", new[] { "Burst", "Single" }))
        .AddState("Burst", Set(new ShootingFX_Control(), "_localAudioClip", Clip("burst"), "_awakeningTime", 0.2f, "_repetitionInterval", 0.1f, "_repetitionStatus", true))
        .AddState("Single", Set(new ShootingFX_Control(), "_localAudioClip", Clip("single"), "_awakeningTime", 0.2f))
        .WhenBool("Patrol", "Alert Sprint", "Alert", true)
        .OnTrigger("Patrol", "Look Around", "Idle")
        .WhenBool("Look Around", "Aim", "Alert", true)
        .OnTrigger("Look Around", "Patrol", "Patrol")
        .OnTrigger("Alert Sprint", "Idle", "Idle")
        .WhenBool("Alert Sprint", "Aim", "Moving", false)
        .After("Alert Sprint", "Aim", 3)
        .WhenBool("Idle", "Aim", "Alert", true)
        .OnTrigger("Aim", "Shoot", "Shoot")
        .OnTrigger("Shoot", "Burst", "Burst")
        .OnTrigger("Shoot", "Single", "Single")
        .After("Burst", "Aim", 1)
        .After("Single", "Aim", 1);

    static void Map(GameObject hud, GameObject prefabs)
    {
        var map = Make("Mini Map", hud);
        Set(map.AddComponent<RectTransform>(), "sizeDelta", new Vector2(200, 200));
        var arrow = Make("Map Arrow", map);
        arrow.AddComponent<RectTransform>();
        Add<Image>(arrow);
        var icon = Make("Marker Icon", prefabs);
        Add<Image>(icon);
        Add<MiniMap>(map, "_innerMap", Add<InnerMap>(map), "_mapArrow", Add<MapArrow>(arrow),
            "_markerIconPrefab", icon.AddComponent<RectTransform>(), "_mapScale", 5f);
    }
}
