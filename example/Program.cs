/*
 * Builds a small level in code, then plays out one short run and prints the time taken and the
 * gold total. Main registers BuildLevel under the scene name it loads. BuildLevel creates every
 * object and stores the key components in the static fields. Main then makes the player touch the
 * start line, the crab and the barrel in turn, letting time pass between each.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part for one short run: a level scene built in code, the player's touches on the
/// start line, a crab and a barrel, and time passing.
/// </summary>
public static class Program
{
    /// <summary>
    /// These fields stay null until BuildLevel runs, so Main reads them only after loading the
    /// scene and taking a first step.
    /// </summary>
    static LevelDataScript levelData;
    static GameSettingsScript settings;
    static PlayerController player;
    static StartScript startLine;
    static CrabeScript crab;
    static ExplodeBarrilScript barrel;

    public static void Main()
    {
        Host.AddScene("level", BuildLevel);
        SceneManager.LoadScene("level");
        Host.Step(0.5f);

        // CharacterController derives from Collider, so this finds the controller added in
        // BuildLevel and passes it as the touching collider.
        Collider touch = player.GetComponent<Collider>();
        // SendMessage calls OnTriggerEnter by name, as a trigger contact would, with the player's
        // collider as the argument.
        startLine.SendMessage("OnTriggerEnter", touch);
        Host.Step(2f);

        // The crab stands at (0, 0, 20), so the player is moved to (0, 1, 20), one unit above it,
        // before the touch.
        player.transform.position = crab.transform.position + new Vector3(0, 1, 0);
        crab.SendMessage("OnTriggerEnter", touch);
        Host.Step(1f);

        barrel.SendMessage("OnTriggerEnter", touch);
        Host.Step(1.5f);

        System.Console.WriteLine("Time run: " + levelData.GetTime().ToString("0.00") + " s");
        // MyGold is read from PlayerPrefs, so the printed total also holds gold stored by earlier
        // runs.
        System.Console.WriteLine("Gold: " + settings.MyGold);
    }

    /// <summary>
    /// A child created with a parent moves with that parent's transform.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// The names GameSettings, LevelData, Boost and Voulpy are the ones other scripts look up with
    /// GameObject.Find, so renaming any of them breaks those lookups.
    /// </summary>
    static void BuildLevel()
    {
        settings = Make("GameSettings").AddComponent<GameSettingsScript>();
        levelData = Make("LevelData").AddComponent<LevelDataScript>();
        // BoostScript.Start hides the bar only on level 2 while the tutorial is pending, so on
        // level 1 the bar shows.
        levelData.level = 1;
        BoostScript boost = Make("Boost").AddComponent<BoostScript>();
        boost.mainGO = Make("BoostBar");
        // The order shield, sleep, speed matches indices 0, 1 and 2 in BoostScript.RefreshValue.
        boost.values = new[] { Make("shield").AddComponent<UnityEngine.UI.Text>(), Make("sleep").AddComponent<UnityEngine.UI.Text>(), Make("speed").AddComponent<UnityEngine.UI.Text>() };
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        Make("gold_sounds").AddComponent<AudioSource>();
        Make("box_sound").AddComponent<AudioSource>();

        GameObject voulpy = Make("Voulpy");
        // The trigger scripts act only on colliders tagged Player.
        voulpy.tag = "Player";
        player = voulpy.AddComponent<PlayerController>();
        voulpy.AddComponent<CharacterController>();

        GameObject start = Make("StartLine");
        start.AddComponent<AudioSource>();
        startLine = start.AddComponent<StartScript>();
        startLine.gunAnim = Make("Gun", start).AddComponent<Animator>();
        startLine.playParticles = Make("Smoke", start).AddComponent<ParticleSystem>();

        GameObject crabGO = Make("Crab");
        crabGO.transform.position = new Vector3(0, 0, 20);
        crabGO.AddComponent<BoxCollider>();
        crabGO.AddComponent<Rigidbody>();
        crab = crabGO.AddComponent<CrabeScript>();
        crab.animator = crabGO.AddComponent<Animator>();
        crab.move_particles = Make("MoveParticles", crabGO).AddComponent<ParticleSystem>();
        crab.particleHit = Make("HitParticles", crabGO).AddComponent<ParticleSystem>();
        crab.die_particles = Make("DieParticles", crabGO).AddComponent<ParticleSystem>();
        crab.goldCanvas = Make("GoldCanvas", crabGO);
        crab.magnet = Make("Magnet", crabGO);
        crab.clipDie = new[] { Make("CrabDie", crabGO).AddComponent<AudioSource>() };
        crab.surpriseSounds = Make("Surprise", crabGO).AddComponent<AudioSource>();

        GameObject barrelGO = Make("Barrel");
        barrelGO.transform.position = new Vector3(0, 0, 30);
        barrel = barrelGO.AddComponent<ExplodeBarrilScript>();
        barrel.explodeParticles = Make("Explosion", barrelGO).AddComponent<ParticleSystem>();
        barrel.goldCanvas = Make("GoldOne", barrelGO);
        barrel.goldCanvasFive = Make("GoldFive", barrelGO);
        barrel.anim = barrelGO.AddComponent<Animator>();
    }
}
