/*
 * Test helpers that build the game's scenes in code and start each test from a fresh state.
 * Scene.Load calls Host.Reset, puts every captured mutable static field back to its value after
 * class constructors ran, registers the build action under a scene name and loads scene 0.
 * Level.Load passes Scene.Load a build action that fills a Level object with the components it
 * creates, so tests can reach the settings, player, boost bar and panels directly. Touch simulates
 * the player entering a trigger by sending the trigger message by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scenes in code, as the engine does from a scene file, and starts each test anew.</summary>
static class Scene
{
    // The game's static fields as a fresh run of the program has them.
    static readonly Dictionary<FieldInfo, object> statics = typeof(GameSettingsScript).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t =>
        {
            // Class constructors run before capture, so the saved values are the initialized ones
            // and not type defaults.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        })
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    /// <summary>A new run: nothing left from the last test; the scene is built and loaded as scene 0.</summary>
    public static void Load(Action build, string name = "level")
    {
        Host.Reset();
        // Reference-typed fields get back the same object they held at capture, so changes made
        // inside such an object are not undone.
        foreach (var pair in statics) pair.Key.SetValue(null, pair.Value);
        Host.AddScene(name, build);
        SceneManager.LoadScene(0);
    }

    public static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        // Objects created inactive, such as popups, stay inactive until game code activates them.
        go.SetActive(active);
        return go;
    }

    public static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    public static T[] Many<T>(int count, GameObject parent = null) where T : Component
    {
        // Names are the type name plus an index: Many<Text>(3) makes Text0, Text1 and Text2.
        return Enumerable.Range(0, count).Select(i => Make<T>(typeof(T).Name + i, parent)).ToArray();
    }

    /// <summary>A popup root: an inactive object with its Animator.</summary>
    public static GameObject Popup(string name = "popup")
    {
        var go = Go(name, null, false);
        go.AddComponent<Animator>();
        return go;
    }

    public static GameSettingsScript Settings()
    {
        return Make<GameSettingsScript>("GameSettings");
    }

    /// <summary>The player touches the target's trigger.</summary>
    public static void Touch(Component target, Component player)
    {
        // SendMessage calls OnTriggerEnter on every component of the target's object that has it,
        // passing the player's Collider. In a Level, that Collider is the player's
        // CharacterController.
        target.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
    }
}

/// <summary>A level scene with what its scripts look up: settings, level data, boost bar, player, panels.</summary>
class Level
{
    public GameSettingsScript settings;
    public LevelDataScript data;
    public PlayerController player;
    public BoostScript boost;
    public PanelRezScript rez;
    public PanelNoLifeScript noLife;
    public PanelGemsScript gems;
    public MissionsLevelScript missions;

    public static Level Load(int level = 1, Action<Level> extra = null)
    {
        var l = new Level();
        // The lambda captures l, so its fields are filled only when the build action runs, not
        // when Load returns.
        Scene.Load(() =>
        {
            l.Build(level);
            // extra runs after Build, so it can adjust or add to objects whose fields are already
            // set.
            extra?.Invoke(l);
        });
        return l;
    }

    void Build(int level)
    {
        settings = Scene.Settings();
        Scene.Make<BonusSettingsScript>("BonusSettings");
        data = Scene.Make<LevelDataScript>("LevelData");
        data.level = level;
        boost = Scene.Make<BoostScript>("Boost");
        boost.mainGO = Scene.Go("boostBar");
        // Three Text components are created as children of no object and given to the boost bar.
        boost.values = Scene.Many<Text>(3);
        player = Scene.Make<PlayerController>("Voulpy");
        player.tag = "Player";
        // CharacterController is a Collider, so Touch has one to pass.
        player.gameObject.AddComponent<CharacterController>();
        var shield = player.gameObject.AddComponent<ShieldPlayerScript>();
        // The shield object is a child of the player and starts inactive.
        shield.shieldGO = Scene.Go("shield", player.gameObject, false);
        Scene.Make<MissionsDataScript>("MissionsData");
        missions = Scene.Make<MissionsLevelScript>("Missions");
        var medals = Scene.Go("MedalReference");
        medals.AddComponent<MedalReferenceScript>();
        medals.AddComponent<ChallengeReferenceScript>();
        var camera = Scene.Make<Camera>("Main Camera");
        // The MainCamera tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        Scene.Make<AudioSource>("gold_sounds");
        Scene.Make<AudioSource>("box_sound");
        var respawns = Scene.Go("AllRespawn");
        Scene.Make<MeshRenderer>("respawn1", respawns).transform.position = new Vector3(10, 0, 0);
        // Two respawn points sit under AllRespawn at x = 10 and x = 50.
        Scene.Make<MeshRenderer>("respawn2", respawns).transform.position = new Vector3(50, 0, 0);

        gems = Scene.Make<PanelGemsScript>("PanelGems");
        gems.mainGO = Scene.Popup("gemsPopup");
        noLife = Scene.Make<PanelNoLifeScript>("PanelNoLife");
        noLife.mainGO = Scene.Go("noLifePopup", null, false);
        noLife.timer = Scene.Make<Text>("timer");
        noLife.priceButton = Scene.Make<Text>("price");
        noLife.loadingGO = Scene.Go("loading", null, false);
        noLife.colorRed = Color.red;
        noLife.panelGems = gems;
        // The level data and the respawn panel are wired to the panels they use, and both panels
        // share the gems panel.
        data.panelNoLife = noLife;
        rez = Scene.Make<PanelRezScript>("PanelRez");
        rez.mainGO = Scene.Popup("rezPopup");
        rez.circle = Scene.Make<Image>("circle");
        rez.priceGO = Scene.Go("price");
        rez.freeGO = Scene.Go("free");
        rez.panelGems = gems;
        rez.animatorCircle = Scene.Make<Animator>("circleAnim");
        rez.arrowHelpAnim = Scene.Make<Animator>("arrow");
        rez.emeraldRez = Scene.Go("emeraldRez");
        rez.rewardedRez = Scene.Go("rewardedRez");
        player.panelRez = rez;
    }
}
