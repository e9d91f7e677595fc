// Stand-in for the Unity player's scene files (Assets/Scenes/*.unity): what each scene holds, as the
// code that loads it and the screens that run in it expect. No scene files are written: each scene
// is a build() registered with the engine stand-in's SceneRegistry, in build order (SceneDefineIndex).
//
// Start: the objects that live through every later load (GameCore under a UIRoot, and the managers
// whose Start calls DontDestroyOnLoad). Every other scene: one root object named after the scene
// with a UIPanel and the scene's one root screen component (the `...Action` that
// SceneLoader.GetRootUIComponent<T>() or the scene's flow finds). The scene's art is missing: the
// engine stand-in makes what build() creates blank placeholders (the children a screen looks up by
// path are made when asked for) and fills the screen's serialized fields when it is added. Screen types are looked up by name in the
// game's assembly, so a screen that is not written (or not built) yet leaves the scene with its
// root only (see Missing).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;

namespace GamePlayerHost
{
    public static class Scenes
    {
        /// <summary>Scene name (in build order, as SceneDefineIndex numbers them) -> root screen
        /// component type names, first one found wins.</summary>
        public static readonly (string scene, string[] screen)[] Table =
        {
            (SceneNameDefine.Start, new string[0]),
            ("ArenaGuildRanking", new[] { "UIArenaGuildRankingAction" }),
            ("ArenaRanking", new[] { "UIArenaRankingAction" }),
            ("ArenaRankRanking", new[] { "UIArenaRankRankingAction" }),
            ("ArenaResult", new[] { "ArenaResultAction" }),
            ("ArenaTop", new[] { "ArenaTopAction" }),
            ("Battle", new[] { "Battle.BattleUIAction" }),
            ("BattleArena", new[] { "Battle.BattleUIArenaAction" }),
            ("BookTop", new[] { "BookListAction" }),
            ("CoinShopTop", new[] { "CoinShopTopAction" }),
            ("CoinShopTradeList", new[] { "CoinShopTradeListAction" }),
            ("ComposeBasePageList", new[] { "ComposeBasePageAction" }),
            ("ComposeExecute", new[] { "ComposeExecuteAction" }),
            ("ComposeInfo", new[] { "ComposeInfoAction" }),
            ("ComposeItemList", new[] { "ComposeItemListAction" }),
            ("ComposeLimitBasePageList", new[] { "ComposeLimitBasePageAction" }),
            ("ComposeLimitExecute", new[] { "ComposeExecuteAction" }),
            ("ComposeLimitInfoNew", new[] { "ComposeLimitInfoNewAction" }),
            ("ComposeLimitResult", new[] { "ComposeResultAction" }),
            ("ComposeMaterialPageList", new[] { "ComposeMaterialPageAction" }),
            ("ComposeResult", new[] { "ComposeResultAction" }),
            ("CoopBattle", new[] { "Battle.BattleUICoopAction" }),
            ("CoopBattleResult", new[] { "UICoopResultAction" }),
            ("CoopBattleResultFailed", new[] { "UICoopResultFailedAction" }),
            ("CoopTop", new[] { "UICoopTopAction" }),
            ("Debug", new[] { "DebugWindowAction" }),
            ("DebugEffectEdit", new[] { "DebugEffectEditAction" }),
            ("DebugPlaySound", new[] { "DebugPlaySoundAction" }),
            ("DebugQuestion", new[] { "DebugQuestionAction" }),
            ("DebugViewer", new[] { "DebugViewer" }),
            ("DownLoad", new[] { "UINetworkDownloadAction" }),
            ("DungeonExList", new[] { "DungeonListAction" }),
            ("DungeonList", new[] { "DungeonListAction" }),
            ("DungeonResult", new[] { "DungeonResultAction" }),
            ("DungeonResultFailed", new[] { "UIDungeonResultFailedAction" }),
            ("DungeonTowerList", new[] { "DungeonTowerListAction" }),
            ("EasyStory", new[] { "EasyStoryManager" }),
            ("EasyStoryLoader", new[] { "EasyStoryLoader" }),
            ("EvolutionBasePageList", new[] { "EvolutionBasePageAction" }),
            ("EvolutionExecute", new[] { "EvolutionExecuteAction" }),
            ("EvolutionInfo", new[] { "EvolutionInfoAction" }),
            ("EvolutionResult", new[] { "EvolutionResultAction" }),
            ("FriendList", new[] { "FriendListPageAction" }),
            ("GachaEx", new[] { "GachaExecuteActionEx" }),
            ("GachaExecuteResultEx", new[] { "GachaExecuteResultActionEx" }),
            ("GachaSelectList", new[] { "GachaSelectListAction" }),
            ("GachaTop", new[] { "GachaUITopAction" }),
            ("GachaTopTicket", new[] { "GachaUITopTicketAction" }),
            ("GuildApplyList", new[] { "GuildApplyListAction" }),
            ("GuildCreate", new[] { "GuildCreateAction" }),
            ("GuildInviteList", new[] { "GuildInviteListAction" }),
            ("GuildMemberList", new[] { "GuildMemberListAction" }),
            ("GuildSearchInviteResult", new[] { "SearchInviteResultAction" }),
            ("GuildSearchResult", new[] { "SearchGuildResultAction" }),
            ("GuildSelfApplyList", new[] { "GuildSelfApplyListAction" }),
            ("GuildSelfInviteList", new[] { "GuildSelfInviteListAction" }),
            ("GuildSetting", new[] { "GuildSettingAction" }),
            ("GuildTop", new[] { "GuildTopAction" }),
            ("GuildTopPre", new[] { "GuildTopPreAction" }),
            ("HelperList", new[] { "HelperListAction" }),
            ("Home", new[] { "HomeMainAction" }),
            ("ItemHavePage", new[] { "ItemHavePageAction" }),
            ("ItemSellPage", new[] { "ItemSellPageAction" }),
            ("MailList", new[] { "MailListAction" }),
            ("MissionList", new[] { "OrderListAction" }),
            ("OtherMenuList", new[] { "MenuListAction" }),
            ("QuestResult", new[] { "QuestResultAction" }),
            ("ReviewList", new[] { "DungeonReviewListAction" }),
            ("Splash", new[] { "SplashAction" }),
            ("TapNavigator", new[] { "TapNavigator" }),
            ("Title", new[] { "TitleAction" }),
            ("TitleConfirm", new[] { "TitleConfirmAction" }),
            ("TownTop", new[] { "TownTopAction" }),
            ("TutorialName", new[] { "TutorialNameAction" }),
            ("UnitEditPageList", new[] { "PartyEditPageListAction" }),
            ("UnitEquipPage", new[] { "UnitEquipPageAction" }),
            ("UnitPageList", new[] { "UnitPageListAction" }),
            ("UnitSellPageList", new[] { "UnitSellPageAction" }),
            ("UnitTop", new[] { "UnitTopAction" }),
            ("VideoPlayer", new[] { "VideoLoader" }),
            ("WorldEventList", new[] { "WorldEventListAction" }),
            ("WorldExList", new[] { "WorldListAction" }),
            ("WorldList", new[] { "WorldListAction" }),
        };

        /// <summary>The objects of scene Start, in the order they are made: GameCore first (its Awake
        /// sets GameCore.instance, which the others read), then the managers.</summary>
        public static readonly string[] StartObjects =
        {
            "GameCore",
            "GameManager",
            "SoundManager",
            "ClickManager",
            "CacheTextureManager",
            "Transition.TransitionManager",
            "GameInputSupportDataManager",
            "WSManager",
        };

        /// <summary>The splash images that SplashAction fades through (its children's UITextures).</summary>
        public const int SplashImages = 1;

        /// <summary>Registers every scene with the engine stand-in (again after Engine.Reset()).</summary>
        public static void RegisterAll()
        {
            Prefabs.RegisterAll();
            foreach (var (scene, screen) in Table)
            {
                if (scene == SceneNameDefine.Start) SceneRegistry.Register(scene, BuildStart);
                else
                {
                    var names = screen;
                    var name = scene;
                    SceneRegistry.Register(scene, () => BuildScreen(name, names));
                }
            }
        }

        /// <summary>A type of the game (or of the stand-ins) by its full name; null when it is not built.</summary>
        public static Type GameType(string fullName)
        {
            return typeof(SceneNameDefine).Assembly.GetType(fullName)
                ?? typeof(GameObject).Assembly.GetType(fullName);
        }

        /// <summary>The screen type a scene gets, or null when none of its names is built yet.</summary>
        public static Type ScreenType(string scene)
        {
            foreach (var (s, names) in Table)
                if (s == scene)
                    return names.Select(GameType).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
            return null;
        }

        /// <summary>Scenes whose root screen component is not in the game's build (yet).</summary>
        public static IEnumerable<string> Missing()
        {
            foreach (var (scene, names) in Table)
                if (names.Length > 0 && ScreenType(scene) == null) yield return scene + " (" + string.Join(" or ", names) + ")";
            foreach (var name in StartObjects)
                if (GameType(name) == null) yield return SceneNameDefine.Start + " (" + name + ")";
        }

        static void BuildStart()
        {
            foreach (var name in StartObjects)
            {
                var type = GameType(name);
                if (type == null) continue;
                var go = new GameObject(type.Name);
                if (type.Name == "GameCore") go.AddComponent<UIRoot>();
                go.AddComponent(type);
            }
        }

        static void BuildScreen(string scene, string[] names)
        {
            var root = new GameObject(scene);
            root.AddComponent<UIPanel>();
            if (scene == "Splash")
            {
                for (int i = 1; i <= SplashImages; i++)
                {
                    var image = new GameObject("Image" + i);
                    image.transform.SetParent(root.transform, false);
                    image.AddComponent<UITexture>();
                }
            }
            var type = ScreenType(scene);
            if (scene == "GuildTop") GuildChat(root);
            if (type != null) root.AddComponent(type);
            // the Title and the DownLoad scene, before login, have no header or footer
            if ((scene == "Title" || scene == "DownLoad") && type != null) NoHeaderFooter(root.GetComponent(type));
            // the arena's and the co-op battle are the quiz battle's screen with their own parts beside it
            if (scene == "BattleArena" || scene == "CoopBattle") root.AddComponent(GameType("Battle.BattleUIAction"));
            if (scene == "VideoPlayer") WireMovieEnd(root);
            if (scene == "DownLoad" && type != null) DownloadMovie(root, root.GetComponent(type));
            if (scene == "GachaEx" || scene == "GachaExecuteResultEx") GachaLayout(root, type);
        }

        static void NoHeaderFooter(Component screen)
        {
            const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            foreach (var name in new[] { "headerPrefab", "footerPrefab" }) screen.GetType().GetField(name, Any)?.SetValue(screen, null);
        }

        // What the gacha scenes hold that no placeholder can guess: the draw's 3D camera, the effects'
        // two particle children, the colliders its taps are told apart by (btn_skip, skip_animation),
        // and the result's slots (10 draws and a bonus one). The result's root is GachaNewResultEx,
        // which the draw finds, hides while it plays and shows at its end.
        const int GachaSlots = 11;
        static void GachaLayout(GameObject root, Type type)
        {
            if (type == null) return;
            var screen = root.GetComponent(type);
            GameObject Field(string name) => type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(screen) as GameObject;
            void SetArray<T>(string name, Func<int, T> make, int n) =>
                type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(screen, Enumerable.Range(0, n).Select(make).ToArray());
            GameObject Child(GameObject parent, string name)
            {
                var go = new GameObject(name);
                go.transform.SetParent(parent.transform, false);
                return go;
            }
            if (root.name == "GachaEx")
            {
                Child(root, "MainCamera").AddComponent<Camera>();
                Child(root, "skip_animation").AddComponent<BoxCollider>();
                Child(Field("btnAllSkip"), "btn_skip").AddComponent<BoxCollider>();
                foreach (var name in new[] { "effectImpactFlash", "cubeEffectConverge", "cubeEffectBurst", "cubeEffectNormal" })
                    for (int i = 0; i < 2; i++) Child(Field(name), "Particle" + i).AddComponent<ParticleSystem>();
                SetArray("unitBackEffects", i => Child(root, "unitBackEffect" + i).AddComponent<ParticleSystem>(), 2);
            }
            else
            {
                root.name = "GachaNewResultEx";
                GameObject Slot(string name)
                {
                    var slot = Child(root, name);
                    Child(slot, "flame_efect_00001").AddComponent<SpriteRenderer>();
                    slot.SetActive(false);
                    return slot;
                }
                SetArray("UnitDolls", i => Slot("UnitDoll" + i), GachaSlots);
                SetArray("ItemIcons", i => Slot("ItemIcon" + i), GachaSlots);
            }
        }

        // The guild top holds its chat tab: the chat screen on a child that the top shows or hides. Its
        // list is the grid on the screen's scroll objects (ScrollPanel/Objects), where the messages are added.
        static void GuildChat(GameObject root)
        {
            var type = GameType("GuildChatAction");
            if (type == null) return;
            var chat = new GameObject("GuildChat");
            chat.transform.SetParent(root.transform, false);
            var screen = chat.AddComponent(type);
            const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            var objects = (GameObject)type.GetProperty("Objects", Any).GetValue(screen);
            var scroll = (GameObject)type.GetProperty("ScrollPanel", Any).GetValue(screen);
            type.GetField("Grid", Any).SetValue(screen, objects.GetComponent<UIGrid>() ?? objects.AddComponent<UIGrid>());
            type.GetField("Scroll", Any).SetValue(screen, scroll.GetComponent<UIScrollView>() ?? scroll.AddComponent<UIScrollView>());
        }

        // The tutorial's movie (TutorialController.PlayMovie loads this scene): its end is wired in
        // the scene, as nothing in the code listens to it, to the step that follows the movie,
        // TutorialController.TutorialManga (which nothing in the code calls).
        static void WireMovieEnd(GameObject root)
        {
            var playerType = GameType("VideoPlayerEx");
            var field = playerType?.GetField("OnVideoFinished");
            if (field == null) return;
            foreach (var player in root.GetComponentsInChildren(playerType, true))
                if (field.GetValue(player) is UnityEngine.Events.UnityEvent finished)
                    finished.AddListener(() => StartOnCore("TutorialController", "TutorialManga"));
        }

        // The movie that plays on the DownLoad scene while the files download (with IS_ACTIVE_VIDEO_BG_DL,
        // UserController.Route then skips the movie scene; the scene holds it whatever the define says): the
        // screen's video object (_video, which it hides when a tutorial's download ends) plays movie_1 (VideoLoader
        // through its VideoPlayerEx), and NetworkDownloadVideoAction, told by that player, hides the scene's
        // background and shows the video object while it plays.
        static void DownloadMovie(GameObject root, Component screen)
        {
            const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            var loaderType = GameType("VideoLoader");
            var actionType = GameType("NetworkDownloadVideoAction");
            if (loaderType == null || actionType == null) return;
            var video = (GameObject)screen.GetType().GetField("_video", Any).GetValue(screen);
            var bg = (Component)GameType("CommonUIAction").GetField("_bgSprite", Any).GetValue(screen);
            var loader = video.AddComponent(loaderType);
            var player = (Component)loaderType.GetField("videoPlayerEx", Any).GetValue(loader);
            var action = root.AddComponent(actionType);
            var field = actionType.GetField("videoPlayer", Any);
            UnityEngine.Object.DestroyImmediate(((Component)field.GetValue(action)).gameObject);
            field.SetValue(action, player);
            actionType.GetField("objList", Any).SetValue(action, new List<GameObject> { bg.gameObject });
            actionType.GetField("playObjList", Any).SetValue(action, new List<GameObject> { video });
        }

        // GameCore.instance.StartCoroutine(GameCore.instance.LoadC<controller>().method()).
        static void StartOnCore(string controller, string method)
        {
            var core = GamePlayer.CoreInstance() as MonoBehaviour;
            var type = GameType(controller);
            if (core == null || type == null) return;
            var load = core.GetType().GetMethod("LoadC")?.MakeGenericMethod(type);
            var target = load?.Invoke(core, null);
            var routine = type.GetMethod(method, System.Type.EmptyTypes)?.Invoke(target, null) as System.Collections.IEnumerator;
            if (routine != null) core.StartCoroutine(routine);
        }
    }
}
