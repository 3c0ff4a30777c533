/*
 * Assembles in code the objects the game needs: prefab templates, the global config, a canvas with
 * the gameplay HUD, a managers object with states and services, scenery, and a player with a
 * camera and a bow. Build runs the builders in an order where later steps read what earlier ones
 * made, then activates the roots together. StartLevel then readies one level on the built objects.
 * The example level's spawn, win and lose settings are kept as fields, so StartLevel only hands
 * them to the managers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;
using Common.Managers.Audio;
using Common.Crosspromo;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Enemies;
using Gameplay.Enemies.Movements;
using Gameplay.Player;
using Gameplay.Rules;
using Gameplay.States;

namespace Example
{
    /// <summary>
    /// Builds in code what the game's Unity scene holds. Its objects are made inactive and switched
    /// on together at the end, as a scene loads; prefabs stay under an inactive holder.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// BuildManagers registers levels 1 to 8 with LevelsManager, four levels to an icon.
        /// </summary>
        public const int LEVEL_COUNT = 8;

        /// <summary>
        /// Holds every manager and state component; PrintStates in the example reads the State
        /// components here.
        /// </summary>
        public GameObject managers;
        /// <summary>
        /// Holder for templates. It is never added to roots, so Build never activates it, and the
        /// components under it stay dormant.
        /// </summary>
        public GameObject prefabs;
        public Canvas canvas;
        public GameplayStateConnector gameplayConnector;
        public Scenery scenery;
        public Player player;
        public Camera mainCamera;
        public GameObject weapon;
        public Animator weaponAnimator;

        public GameObject arrowPrefab;
        public AnimatedEnemy enemyPrefab;
        public StaticStartPointsEnemyMovement staticMovementPrefab;
        public EaseBetweenPointsEnemyMovement pathMovementPrefab;
        public EnemyConfiguration enemyConfiguration;

        // Level 1: one target in front of the player, one kill to win, three arrows.
        public EnemiesSpawnConfiguration spawnConfiguration = new EnemiesSpawnConfiguration();
        public SerializedLevelWinRule winRule = new SerializedLevelWinRule();
        public SerializedLevelLoseRule loseRule = new SerializedLevelLoseRule();

        /// <summary>
        /// The top-level objects made by Root, in creation order; Build activates them in this same
        /// order.
        /// </summary>
        List<GameObject> roots = new List<GameObject>();

        public static Scene Build()
        {
            Scene scene = new Scene();
            // Prefabs come first because later builders look up its children by name
            // (ChooseLevelUI, TutorialUI, Points) and reuse arrowPrefab. The canvas comes before
            // the managers because CanvasManager takes its reference.
            scene.BuildPrefabs();
            scene.BuildGlobalConfig();
            scene.BuildCanvas();
            scene.BuildManagers();
            scene.BuildScenery();
            scene.BuildPlayer();
            // Activation waits until everything is wired, so components that set themselves up on
            // first activation, such as Manager registering and running Init in Awake, find their
            // fields filled. The order is GlobalConfig, Canvas, Managers, Scenery, Player.
            foreach (GameObject root in scene.roots)
            {
                root.SetActive(true);
            }
            return scene;
        }

        /// <summary>
        /// Starts a level: the player at the level's spot first, then rules, movements and spawns laid out from it.
        /// </summary>
        public void StartLevel(int levelNo)
        {
            player.ActivateWith(scenery.GetPlayerPositionTransformForLevelNo(levelNo), 0f);
            // A new achievements session is opened on each StartLevel call, before the rules are
            // set.
            Manager.Get<AchievementsManager>().NotifyNewSession();
            // Each list holds the single rule that its serialized setting returns.
            Manager.Get<RulesManager>().InitializeWithRules(
                new List<Rule> { winRule.GetRule() },
                new List<Rule> { loseRule.GetRule() });
            Manager.Get<MovementsManager>().InitializeWith(player.transform);
            Manager.Get<EnemiesSpawnersManager>().AddSpawnConfiguration(spawnConfiguration);
        }

        /// <summary>
        /// Makes a named top-level object that is inactive from the start and listed for Build's
        /// activation pass.
        /// </summary>
        GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }

        /// <summary>
        /// Parents without keeping the world position (false), so localPosition is measured from
        /// the parent; the default puts the child at the parent's origin.
        /// </summary>
        static GameObject Child(GameObject parent, string name, Vector3 localPosition = default(Vector3))
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        static Button MakeButton(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<Button>();
        }

        void BuildPrefabs()
        {
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            // The arrow template is an Arrow component with a particle trail child, which
            // Arrow.DisableParticles turns off by deactivating that child.
            arrowPrefab = Child(prefabs, "Arrow");
            arrowPrefab.AddComponent<Arrow>();
            Child(arrowPrefab, "Trail").AddComponent<ParticleSystem>();

            GameObject points = Child(prefabs, "Points");
            Child(points, "Text").AddComponent<Text>();

            // The level tile template has three alternative views named 1, 2 and 3, each with a
            // Number text and a Background image.
            GameObject level = Child(prefabs, "Level");
            foreach (string view in new[] { "1", "2", "3" })
            {
                GameObject viewGO = Child(level, view);
                // View 3 gets no Button, so it has nothing to click.
                if (view != "3") viewGO.AddComponent<Button>();
                Child(viewGO, "Number").AddComponent<Text>();
                Child(viewGO, "Background").AddComponent<Image>();
            }

            GameObject chooseLevelUI = Child(prefabs, "ChooseLevelUI");
            GameObject background = Child(chooseLevelUI, "Background");
            background.AddComponent<Image>();
            background.AddComponent<BackgroundController>();
            ChooseLevelStateConnector chooseLevel = chooseLevelUI.AddComponent<ChooseLevelStateConnector>();
            // The connector reaches its grid, tile template and buttons through these fields, and
            // all of them sit inside the same template.
            chooseLevel.levelsGrid = Child(chooseLevelUI, "Grid").AddComponent<GridLayoutGroup>();
            chooseLevel.levelPrefab = level;
            chooseLevel.scrollRect = Child(chooseLevelUI, "Scroll").AddComponent<ScrollRect>();
            chooseLevel.returnButton = MakeButton(chooseLevelUI, "Return");
            chooseLevel.soundOnOffButton = MakeButton(chooseLevelUI, "Sound");
            chooseLevel.achievementsButton = MakeButton(chooseLevelUI, "Achievements");

            GameObject tutorialUI = Child(prefabs, "TutorialUI");
            TutorialStateConnector tutorial = tutorialUI.AddComponent<TutorialStateConnector>();
            tutorial.startButton = MakeButton(tutorialUI, "Start");
            tutorial.soundOnOffButton = MakeButton(tutorialUI, "Sound");
            tutorial.achievementsButton = MakeButton(tutorialUI, "Achievements");

            // A wooden target: hit in its body, scored from its centre, dying with an animation.
            GameObject enemy = Child(prefabs, "Target");
            // Center and Body both sit 1 unit up, so the scoring point lies in the middle of the
            // hit box.
            enemyPrefab = enemy.AddComponent<AnimatedEnemy>();
            enemyPrefab.bestTargetTransform = Child(enemy, "Center", new Vector3(0f, 1f, 0f)).transform;
            GameObject body = Child(enemy, "Body", new Vector3(0f, 1f, 0f));
            // The tag is on the collider's object, which is the object Arrow reports as
            // hitGameObject.
            body.tag = "Wood";
            // A 2 by 2 box centred 1 unit up spans x from -1 to 1 and y from 0 to 2 around the
            // target's origin, and is 0.2 thick along z.
            body.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 0.2f);
            Child(enemy, "Model").AddComponent<Animator>();
            enemyPrefab.shadowTransform = Child(enemy, "Shadow").transform;

            staticMovementPrefab = Child(prefabs, "StaticPoints").AddComponent<StaticStartPointsEnemyMovement>();
            // One start point, 20 units ahead of the origin along z.
            staticMovementPrefab.startPoints.Add(new Vector3(0f, 0f, 20f));

            pathMovementPrefab = Child(prefabs, "EasePath").AddComponent<EaseBetweenPointsEnemyMovement>();
            pathMovementPrefab.speed = 2f;
            // Sets the first entry of the existing paths list to one path 10 units long across x
            // at z 25, with speed 2.
            pathMovementPrefab.paths[0].points = new List<Vector3> { new Vector3(-5f, 0f, 25f), new Vector3(5f, 0f, 25f) };

            enemyConfiguration = Child(prefabs, "Level1Enemies").AddComponent<EnemyConfiguration>();
            // The level's only enemy template and only movement, the static-points one.
            enemyConfiguration.enemies = new Enemy[] { enemyPrefab };
            enemyConfiguration.movements = new EnemyMovement[] { staticMovementPrefab };

            // The spawn and rule settings are filled here, next to the templates they refer to, so
            // StartLevel only hands them over.
            spawnConfiguration.enemyConfiguration = enemyConfiguration;
            spawnConfiguration.spawnOnStart = 1;
            winRule.ruleType = SerializedLevelWinRule.WinRuleType.TARGET_KILLS;
            winRule.killsRule.targetKills = 1;
            loseRule.ruleType = SerializedLevelLoseRule.LoseRuleType.OUT_OF_AMMO;
            loseRule.outOfAmmoRule.ammo = 3;
        }

        void BuildGlobalConfig()
        {
            // GlobalConfig is its own root and is the first one activated, ahead of the managers.
            Root("GlobalConfig").AddComponent<GlobalConfig>();
        }

        void BuildCanvas()
        {
            GameObject canvasGO = Root("Canvas");
            // The canvas that CanvasManager hands to UI states as the parent for their connectors.
            canvas = canvasGO.AddComponent<Canvas>();
            GameObject gameplayUI = Child(canvasGO, "GameplayUI");
            // These are the HUD texts that PrintStats reads after
            // RulesManager.ApplyRulesToGameplayConnector fills them.
            gameplayConnector = gameplayUI.AddComponent<GameplayStateConnector>();
            gameplayConnector.pointsText = Child(gameplayUI, "Points").AddComponent<Text>();
            gameplayConnector.killsText = Child(gameplayUI, "Kills").AddComponent<Text>();
            gameplayConnector.ammoText = Child(gameplayUI, "Ammo").AddComponent<Text>();
            gameplayConnector.timeText = Child(gameplayUI, "Time").AddComponent<Text>();
        }

        void BuildManagers()
        {
            managers = Root("Managers");
            // The state machine sits on the same object as the states, because PushState looks for
            // a state with GetComponent on its own object.
            managers.AddComponent<StateMachineManager>();

            ChooseLevelState chooseLevel = managers.AddComponent<ChooseLevelState>();
            chooseLevel.prefab = prefabs.transform.FindChild("ChooseLevelUI").GetComponent<ChooseLevelStateConnector>();
            chooseLevel.onStartSoundConfig.clip = new AudioClip { name = "start" };
            // Stays disabled until the state machine starts it, and the example lists only enabled
            // states.
            chooseLevel.enabled = false;

            TutorialState tutorial = managers.AddComponent<TutorialState>();
            tutorial.prefab = prefabs.transform.FindChild("TutorialUI").GetComponent<TutorialStateConnector>();
            tutorial.onStartSoundConfig.clip = new AudioClip { name = "tutorial" };
            tutorial.enabled = false;

            // Set while everything is still inactive, so the canvas is in place before any state
            // start asks CanvasManager for it.
            managers.AddComponent<CanvasManager>().canvas = canvas;
            managers.AddComponent<MusicManager>();
            // The AudioSource exists here because MusicManager's RequireComponent makes Unity add
            // one with it.
            managers.GetComponent<AudioSource>().clip = new AudioClip { name = "music" };
            managers.AddComponent<MixersManager>();
            // Only the choose-level id is listed, so ModelManager.HasToShowAdForState is true for
            // that state's id alone.
            managers.AddComponent<ModelManager>().statesWithAds.Add(AdsContext.ContextTypeToStringId(AdsContext.ContextType.CHOOSELEVEL));

            LevelsManager levelsManager = managers.AddComponent<LevelsManager>();
            for (int levelNo = 1; levelNo <= LEVEL_COUNT; levelNo++)
            {
                // Integer division groups four levels to an icon: levels 1 to 4 give
                // Icons/location1, and levels 5 to 8 give Icons/location2.
                string pathToIcon = "Icons/location" + (1 + (levelNo - 1) / 4);
                levelsManager.levels.Add(new LevelConfig { levelNo = levelNo, pathToIcon = pathToIcon });
                // A sprite named after the path is registered only when Resources.Load returns
                // none for that path.
                if (Resources.Load<Sprite>(pathToIcon) == null)
                {
                    Resources.Register(pathToIcon, new Sprite { name = pathToIcon });
                }
            }

            managers.AddComponent<RulesManager>();
            managers.AddComponent<SocialPlatformManager>();
            managers.AddComponent<AchievementsManager>();
            managers.AddComponent<HeyzapManagerV2>();
            managers.AddComponent<CrosspromoManager>();

            managers.AddComponent<ClipsManager>();
            EnumToClip enumToClip = managers.GetComponent<EnumToClip>();
            // After UpdateEnum, each pair in the list gets a new clip named after the pair.
            enumToClip.UpdateEnum();
            foreach (EnumToClip.NameAndClip pair in enumToClip.pairs)
            {
                pair.clip = new AudioClip { name = pair.name };
            }

            ShootingManager shooting = managers.AddComponent<ShootingManager>();
            // Shooting uses the arrow template from BuildPrefabs, and its hit particles are also
            // built under the inactive holder.
            shooting.arrowPrefab = arrowPrefab;
            shooting.hitParticles = Child(prefabs, "HitParticles");
            shooting.hitParticles.AddComponent<ParticleSystem>();

            managers.AddComponent<MovementsManager>();
            managers.AddComponent<EnemiesSpawnersManager>();
        }

        void BuildScenery()
        {
            GameObject sceneryGO = Root("Scenery");
            scenery = sceneryGO.AddComponent<Scenery>();
            GameObject ground = Child(sceneryGO, "Ground");
            // The ground box is 400 by 400 and 1 thick, centred half a unit down, so its top face
            // lies at y 0.
            BoxCollider groundCollider = ground.AddComponent<BoxCollider>();
            groundCollider.center = new Vector3(0f, -0.5f, 0f);
            groundCollider.size = new Vector3(400f, 1f, 400f);
            // Two player spots, 10 units apart along x and both 3 units above the ground's top
            // face.
            scenery.playerPositionTransforms = new Transform[]
            {
                Child(sceneryGO, "PlayerPosition0", new Vector3(10f, 3f, 0f)).transform,
                Child(sceneryGO, "PlayerPosition1", new Vector3(0f, 3f, 0f)).transform,
            };
            scenery.weatherPrefab = Child(sceneryGO, "Weather");
            // The weather template is switched off, so activating the Scenery root leaves it off.
            scenery.weatherPrefab.SetActive(false);
            ParticleSystem.ShapeModule weatherShape = scenery.weatherPrefab.AddComponent<ParticleSystem>().shape;
            weatherShape.radius = 5f;
            scenery.useWeatherSystem = true;
            scenery.weatherProbability = 1f;
        }

        void BuildPlayer()
        {
            GameObject playerGO = Root("Player");
            // All player components share this object, so the example fetches PlayerWeaponAnimator
            // and PlayerHitCamera from it with GetComponent.
            player = playerGO.AddComponent<Player>();

            PlayerInput input = playerGO.AddComponent<PlayerInput>();
            input.analog = Child(playerGO, "Analog").AddComponent<AnalogController>();
            input.analog.knob = Child(input.analog.gameObject, "Knob").transform;
            // The shoot button is nested one level down, inside a ShootPanel object.
            input.shootButton = MakeButton(Child(playerGO, "ShootPanel"), "Shoot");

            // The camera and the bow both sit 0.5 units above the player's origin, and the
            // MainCamera tag lets Camera.main find this camera.
            GameObject cameraGO = Child(playerGO, "MainCamera", new Vector3(0f, 0.5f, 0f));
            cameraGO.tag = "MainCamera";
            mainCamera = cameraGO.AddComponent<Camera>();
            playerGO.AddComponent<PlayerMainCamera>().mainCamera = mainCamera;

            PlayerHitCamera hitCamera = playerGO.AddComponent<PlayerHitCamera>();
            hitCamera.runHitAnimator = Child(playerGO, "HitCamera").AddComponent<Animator>();
            // The points text is a child of the hit camera's object, and pointsPrefab is the
            // Points template from BuildPrefabs.
            hitCamera.runHitTextContainer = Child(hitCamera.runHitAnimator.gameObject, "RunHitText");
            hitCamera.runHitText = hitCamera.runHitTextContainer.AddComponent<Text>();
            hitCamera.pointsPrefab = prefabs.transform.FindChild("Points").gameObject;

            // The bow: drawn through aim into aiming, and back to idle once the shot is done.
            weapon = Child(playerGO, "Bow", new Vector3(0f, 0.5f, 0f));
            // arrowSpawn sits 0.5 units ahead of the bow along its local z.
            Child(weapon, "arrowSpawn", new Vector3(0f, 0f, 0.5f));
            weaponAnimator = Child(weapon, "BowModel").AddComponent<Animator>();
            weaponAnimator.AddState("idle");
            weaponAnimator.AddState("aim");
            weaponAnimator.AddState("aiming");
            // Leaving the shoot state reports SHOOT_DONE through its informer.
            weaponAnimator.AddState("shoot", new WeaponAnimatorInformer { informOnExit = WeaponAnimatorInformer.InformMode.SHOOT_DONE });
            weaponAnimator.AddTransition("idle", "aim").IfBool("Aim", true);
            // With Aim held, aim leads on to aiming after 0.5 s. Dropping Aim earlier returns to
            // idle, and Shoot fires only from aiming.
            weaponAnimator.AddTransition("aim", "aiming").After(0.5f);
            weaponAnimator.AddTransition("aim", "idle").IfBool("Aim", false);
            weaponAnimator.AddTransition("aiming", "shoot").IfTrigger("Shoot");
            weaponAnimator.AddTransition("aiming", "idle").IfBool("Aim", false);
            // After a shot, 0.3 s in shoot leads back to idle.
            weaponAnimator.AddTransition("shoot", "idle").After(0.3f);

            playerGO.AddComponent<PlayerWeapon>().weaponTransform = new Transform[] { weapon.transform };
            playerGO.AddComponent<PlayerWeaponAnimator>();
            player.goActiveOnlyInGameplay = new GameObject[] { weapon };
        }
    }
}
