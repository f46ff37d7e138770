/*
 * xUnit facts that build either a level (Level.Load with a level number) or a bare scene
 * (Scene.Load), attach the game's scripts to new GameObjects inside the build lambda, then move
 * simulated time on with Host.Step and check script state, animator states, PlayerPrefs and the
 * lines written to Host.Log. The static helpers build one kind of game object each and return the
 * script or animator that the fact drives. Trap and TntScene also store what they make in instance
 * fields, so they must run in the same fact before Die or the TNT checks read those fields. xUnit
 * creates a new LevelTests for each fact, so these fields never carry over between facts. Most
 * timing checks come in pairs of steps that bracket an expected delay, for example 1.9 s then 0.2
 * s more for a two-second wait.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void StartLineFiresGunStartsTimerAndHidesBoostBar()
    {
        StartScript start = null;
        var level = Level.Load(1, l =>
        {
            var go = Scene.Go("StartLine");
            go.AddComponent<AudioSource>();
            start = go.AddComponent<StartScript>();
            start.gunAnim = Scene.Make<Animator>("gun");
            start.playParticles = Scene.Make<ParticleSystem>("smoke");
        });
        // The boost bar must be visible before the start line is touched, because the last check
        // expects the same object to be hidden.
        Host.Step(0.1f);
        Assert.True(level.boost.mainGO.activeSelf);

        Scene.Touch(start, level.player);
        Host.Step(1f);

        Assert.Equal("fire", start.gunAnim.lastState);
        Assert.True(level.data.TimerStart);
        // The touch came one second earlier, so the timer should read close to 1; the 0.05 margin
        // allows for step granularity.
        Assert.InRange(level.data.GetTime(), 0.95f, 1.05f);
        Assert.False(level.boost.mainGO.activeSelf);
    }

    /// <summary>
    /// Filled in by Trap and TntScene and read by Die and the TNT facts; each fact gets a fresh
    /// instance, so a fact that uses them must call the helper itself.
    /// </summary>
    TriggerKillScript trap;
    GrounderScript grounder;
    ActivateBonusScript pickup;
    CameraShake shake;

    /// <summary>One of the run's private counts (LevelDataScript shows none).</summary>
    static int Count(Level l, string field)
    {
        // Reads a non-public instance field by name through reflection. A misspelt or renamed
        // field makes GetField return null and GetValue throw a NullReferenceException, and a
        // field that is not an int fails the cast.
        return (int)typeof(LevelDataScript).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l.data);
    }

    /// <summary>The start line is passed: the run's timer runs.</summary>
    static void Run(Level l)
    {
        // Calls StartTimer directly instead of touching a StartScript, so no gun animation, smoke
        // or boost-bar change is involved before the caller's checks.
        l.data.StartTimer();
        Host.Step(0.1f);
    }

    /// <summary>A kill zone; with the tutorial done a death opens the revive panel, else the revive is automatic.</summary>
    void Trap(bool tutorialDone = true)
    {
        // tutoFinish is written only when tutorialDone is true; with false it is left as it is, so
        // BeforeTheTutorialEndsTheReviveIsAutomatic relies on no earlier write in that fact.
        trap = Scene.Make<TriggerKillScript>("trap");
        if (tutorialDone) PlayerPrefs.SetInt("tutoFinish", 1);
    }

    /// <summary>
    /// Uses the trap field, so Trap must already have run in this fact; otherwise trap is null.
    /// </summary>
    void Die(Level l) { Scene.Touch(trap, l.player); }

    /// <summary>
    /// Layer 15 is the default because GroundKillsThrough... shows the killing ground affects crabs
    /// on that layer and not those on layer 0. The shaders are taken from RenderStaticScript's
    /// static fields so that later checks can compare them by reference with Assert.Same.
    /// </summary>
    static CrabeScript Crab(float x, float z, bool boss = false, int layer = 15)
    {
        var go = Scene.Go("crab");
        go.layer = layer;
        go.transform.position = new Vector3(x, 0, z);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        var crab = go.AddComponent<CrabeScript>();
        crab.boss = boss;
        crab.animator = go.AddComponent<Animator>();
        crab.rend = go.AddComponent<MeshRenderer>();
        crab.shaderGrey = RenderStaticScript.SHADER_GREY;
        crab.normalShader = RenderStaticScript.SHADER_NORMAL;
        crab.move_particles = Scene.Make<ParticleSystem>("move", go);
        crab.particleHit = Scene.Go("hit", go, false).AddComponent<ParticleSystem>();
        crab.die_particles = Scene.Make<ParticleSystem>("die", go);
        crab.sleep_particles = Scene.Make<ParticleSystem>("zzz", go);
        crab.goldCanvas = Scene.Go("gold", go);
        crab.magnet = Scene.Go("magnet", go);
        crab.clipDie = new[] { Scene.Make<AudioSource>("dieSound", go) };
        crab.surpriseSounds = Scene.Make<AudioSource>("surprise", go);
        return crab;
    }

    static ExplodeBarrilScript Barrel(bool reward = true)
    {
        // With reward false the barrel still plays BarrilDie when touched, but
        // BarrelBreaksOnceAndPaysOneOrFiveGold expects it to pay nothing and not count among
        // boxes.
        var barrel = Scene.Make<ExplodeBarrilScript>("barrel");
        barrel.reward = reward;
        barrel.anim = barrel.gameObject.AddComponent<Animator>();
        barrel.explodeParticles = Scene.Make<ParticleSystem>("explosion", barrel.gameObject);
        barrel.goldCanvas = Scene.Go("GoldOne", barrel.gameObject);
        barrel.goldCanvasFive = Scene.Go("GoldFive", barrel.gameObject);
        return barrel;
    }

    void TntScene(Level l)
    {
        // Stores the camera shaker, the pickup and the grounder in fields so the TNT facts can
        // drive them directly. The grounder and the TNT model go on the player's own GameObject,
        // and canvasSlider is the slider's GameObject, whose active state the pickup fact checks.
        shake = Scene.Make<CameraShake>("shaker", Scene.Go("Camera 3D"));
        var bonus = Scene.Go("BonusGrounder");
        pickup = Scene.Make<ActivateBonusScript>("pickup", bonus);
        pickup.model = Scene.Go("tntModel", bonus);
        grounder = Scene.Make<GrounderScript>("grounder", l.player.gameObject);
        grounder.tntGO = Scene.Go("tnt", l.player.gameObject, false);
        grounder.grounderSlider = Scene.Go("tntCanvas", null, false).AddComponent<Slider>();
        grounder.canvasSlider = grounder.grounderSlider.gameObject;
    }

    static BoxScript Box(float x)
    {
        // Only x is set; the blast fact places one box at 2.5 and one at 4 to bracket the blast's
        // reach.
        var box = Scene.Make<BoxScript>("box");
        box.gameObject.AddComponent<BoxCollider>();
        box.transform.position = new Vector3(x, 0, 0);
        return box;
    }

    static PanelPauseScript Pause(Level l)
    {
        // Three texts for the three medal times, three for the missions and three star images,
        // matching the three-item arrays checked in the pause facts. panelRez is the level's
        // revive panel, so the pause can act on a revive that is already due.
        var pause = Scene.Make<PanelPauseScript>("PanelPause");
        pause.mainGO = Scene.Popup("pausePopup");
        pause.timeSec = Scene.Many<Text>(3);
        pause.missionsStr = Scene.Many<Text>(3);
        pause.stars = Scene.Many<Image>(3);
        pause.loadingGO = Scene.Go("loading", null, false);
        pause.missionsGO = Scene.Go("missions");
        pause.panelRez = l.rez;
        return pause;
    }

    static string[] Texts(Text[] texts)
    {
        return texts.Select(t => t.text).ToArray();
    }

    // Crab

    [Fact]
    public void CrabChasesAPlayerInReachAndAStompFromAboveKillsIt()
    {
        CrabeScript crab = null, far = null;
        // The near crab starts 5 units from the origin on z, the far one 30 units; only the near
        // one is expected to react within one second.
        var l = Level.Load(1, _ => { crab = Crab(0, -5); far = Crab(0, -30); });
        Host.Step(1f);
        Assert.True(crab.animator.GetBool("attack") && crab.surpriseSounds.isPlaying);
        // Worked example: the crab starts at z = -5, waits 0.25 s, then covers 0.75 s × 5 = 3.75
        // units, ending at z = -1.25, inside the range.
        Assert.InRange(crab.transform.position.z, -1.6f, -1.2f); // still for 0.25 s, then 5 units/s
        Assert.Equal(CrabeScript.state.idle, far.curr_state);

        // One unit above the crab makes the touch a stomp; the next fact touches from the side and
        // kills the player instead.
        l.player.transform.position = crab.transform.position + Vector3.up;
        Scene.Touch(crab, l.player);
        Host.Step(0.1f);
        Assert.True(l.player.transform.position.y > 1.1f); // bounce
        Host.Step(1f);
        Assert.False(crab.gameObject.activeSelf);
        // The stomp pays one gold and adds one to the private monsters count.
        Assert.Equal(1, l.settings.MyGold);
        Assert.Equal(1, Count(l, "monsters"));
    }

    [Fact]
    public void CrabTouchedFromTheSideKillsThePlayerAndSetsNearbyCrabsDancing()
    {
        CrabeScript crab = null, near = null, far = null;
        // near is 15 units away on x and far is 40, so the reaction reaches a crab at 15 but not
        // one at 40.
        var l = Level.Load(1, _ => { crab = Crab(0, -1); near = Crab(15, 0); far = Crab(40, 0); });
        Host.Step(0.1f);
        Scene.Touch(crab, l.player);
        // The death is checked right after the touch, with no step, so the side hit kills at once.
        Assert.True(l.player.dead);
        Assert.Equal("Attack", crab.animator.lastState);
        // near has no animator state yet: the dance starts within the next 0.4 s, not during the
        // touch.
        Assert.Null(near.animator.lastState);
        Host.Step(0.4f);
        Assert.Equal("Winning_Pose", near.animator.lastState);
        Assert.Null(far.animator.lastState);
    }

    [Fact]
    public void BossTakesThreeStomps()
    {
        CrabeScript boss = null;
        // The boss starts 20 units away on z, so it is expected to stay idle while the player
        // stands on it.
        var l = Level.Load(1, _ => boss = Crab(0, -20, true));
        l.player.transform.position = Vector3.up;
        // Two stomps 0.6 s apart leave the boss alive in its Hit state; the third stomp kills it.
        for (int i = 0; i < 2; i++)
        {
            Scene.Touch(boss, l.player);
            Host.Step(0.6f);
        }
        Assert.True(boss.gameObject.activeSelf);
        Assert.Equal("Hit", boss.animator.lastState);
        Scene.Touch(boss, l.player);
        Host.Step(1f);
        Assert.False(boss.gameObject.activeSelf);
        // A boss kill counts under bosses, and still pays one gold like a normal crab.
        Assert.Equal(1, Count(l, "bosses"));
        Assert.Equal(1, l.settings.MyGold);
    }

    [Fact]
    public void BonusAndElementKillsCountWithoutBounce()
    {
        CrabeScript a = null, b = null;
        var l = Level.Load(1, _ => { a = Crab(0, -20); b = Crab(5, -20); });
        // The second DieBonus on the same crab must not count again: monsters stays at 1.
        a.DieBonus();
        a.DieBonus();
        b.DieFromElement();
        Host.Step(1f);
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        // y staying at 0 shows that neither kind of death bounces the player.
        Assert.Equal(0f, l.player.transform.position.y);
        Assert.Equal(1, Count(l, "monsters"));
        Assert.Equal(1, Count(l, "monstersElement"));
        Assert.Equal(1, l.missions.missionsValided[1]);
    }

    [Fact]
    public void CrabRunsOnlyWhileVisibleAndNotWhileAsleep()
    {
        CrabeScript crab = null;
        // The lambda sets crabeScript on the BecomeVisibleScript to the crab so visibility
        // messages reach it. SendMessage calls the named method on every script of the crab's
        // object, including private methods.
        var l = Level.Load(1, _ => (crab = Crab(0, -5)).gameObject.AddComponent<BecomeVisibleScript>().crabeScript = crab);
        crab.SendMessage("OnBecameInvisible");
        Host.Step(0.5f);
        Assert.Equal(CrabeScript.state.idle, crab.curr_state);
        // While the crab is invisible a touch must not kill the player.
        Scene.Touch(crab, l.player);
        Assert.False(l.player.dead);
        crab.SendMessage("OnBecameVisible");
        Host.Step(0.1f);
        Assert.Equal(CrabeScript.state.attack, crab.curr_state);

        // DisableEnemy puts the crab to sleep: the grey shader stays even after OnBecameVisible,
        // and touches stay harmless until EnableEnemy puts the normal shader back.
        crab.DisableEnemy();
        crab.SendMessage("OnBecameVisible");
        Assert.Same(RenderStaticScript.SHADER_GREY, crab.rend.material.shader);
        Scene.Touch(crab, l.player);
        Assert.False(l.player.dead);
        crab.EnableEnemy();
        Assert.Same(RenderStaticScript.SHADER_NORMAL, crab.rend.material.shader);
        Scene.Touch(crab, l.player);
        Assert.True(l.player.dead);
    }

    // Barrel

    [Fact]
    public void BarrelBreaksOnceAndPaysOneOrFiveGold()
    {
        ExplodeBarrilScript one = null, five = null, empty = null;
        var l = Level.Load(1, _ => { one = Barrel(); five = Barrel(); empty = Barrel(false); });
        Random.InitState(0); // draws 72: one gold
        Scene.Touch(one, l.player);
        // The second touch on the same barrel must do nothing, so only one gold is expected.
        Scene.Touch(one, l.player);
        Assert.Equal("BarrilDie", one.anim.lastState);
        Host.Step(0.1f);
        Assert.Equal(0, l.settings.MyGold);
        // The gold arrives between 0.1 s and 0.5 s after the break.
        Host.Step(0.4f);
        Assert.Equal(1, l.settings.MyGold);

        Random.InitState(14); // draws 4: five gold
        Scene.Touch(five, l.player);
        Scene.Touch(empty, l.player);
        Host.Step(0.5f);
        Assert.Equal("BarrilDie", empty.anim.lastState);
        // 1 + 5 + 0 = 6 gold, and boxes reaches 2 because only the two rewarding barrels count.
        Assert.Equal(6, l.settings.MyGold);
        Assert.Equal(2, Count(l, "boxes"));
        // The lookup works because the stub Instantiate names clones with a space before
        // "(Clone)".
        Assert.NotNull(GameObject.Find("GoldFive (Clone)"));
    }

    // Star

    [Fact]
    public void StarTouchedByThePlayerIsStoredAndHiddenTwoSecondsLater()
    {
        StarScript star = null;
        Collider glider = null;
        var l = Level.Load(1, _ =>
        {
            star = Scene.Make<StarScript>("star");
            star.value = 3;
            star.sound = Resources.Load<AudioClip>("starSound");
            Scene.Make<Animator>("starModel", star.gameObject);
            (glider = Scene.Make<BoxCollider>("glider")).tag = "Player";
        });
        star.SendMessage("OnTriggerEnter", glider); // tagged Player but not Voulpy
        // stars_3 is still 0 after the glider's touch; it becomes 1 only after the player's touch,
        // and stays 1 after a second touch.
        Assert.Equal(0, PlayerPrefs.GetInt("stars_3"));
        Scene.Touch(star, l.player);
        Scene.Touch(star, l.player);
        Assert.Equal(1, PlayerPrefs.GetInt("stars_3"));
        Assert.Equal("catch_stars", star.GetComponentInChildren<Animator>().lastState);
        // Assert.Single shows the sound played once for two touches.
        Assert.Single(Host.Log, s => s == "PlayClipAtPoint starSound");
        // The star is hidden between 1.9 s and 2.1 s after the touch.
        Host.Step(1.9f);
        Assert.True(star.gameObject.activeSelf);
        Host.Step(0.2f);
        Assert.False(star.gameObject.activeSelf);
    }

    // TNT

    [Fact]
    public void TntPickupGivesThreeChargesAndTheThirdUseRemovesIt()
    {
        var l = Level.Load(1, TntScene);
        Scene.Touch(pickup, l.player);
        // One touch turns the TNT on in three places at once: the level data, the player and the
        // grounder with its visible model and slider.
        Assert.True(l.data.grounder && l.player.activeGrounder && grounder.tntGO.activeSelf && grounder.canvasSlider.activeSelf);
        Assert.False(pickup.model.activeSelf);
        // The slider holds the charges: 3 after the pickup, 1 after two uses, and the third use
        // turns everything off.
        Assert.Equal(3f, grounder.grounderSlider.value);
        grounder.UseGrounder();
        grounder.UseGrounder();
        Assert.Equal(1f, grounder.grounderSlider.value);
        Assert.True(l.data.grounder);
        grounder.UseGrounder();
        Assert.False(l.data.grounder || l.player.activeGrounder || grounder.tntGO.activeSelf || grounder.canvasSlider.activeSelf);

        // Once the TNT is spent, another touch on the pickup gives nothing until ResetFromPause;
        // after that the pickup works again.
        Scene.Touch(pickup, l.player);
        Assert.False(l.data.grounder);
        l.data.ResetFromPause();
        Scene.Touch(pickup, l.player);
        Assert.True(l.data.grounder);
    }

    [Fact]
    public void TntBlastKillsCrabsAndBreaksBoxesInItsAreaAndShakesTheCamera()
    {
        CrabeScript inside = null, outside = null;
        BoxScript boxIn = null, boxOut = null;
        var l = Level.Load(1, x =>
        {
            TntScene(x);
            // Relative to the origin, inside is 2 units away and boxIn 2.5, while outside is 10
            // and boxOut 4, so the blast must reach 2.5 but stop short of 4.
            inside = Crab(0, 2);
            outside = Crab(0, -10);
            boxIn = Box(2.5f);
            boxOut = Box(4);
        });
        Host.Step(0.1f);
        grounder.DamageAround();
        // The camera is checked for an offset right after the blast and expected back at exactly
        // zero 0.5 s later.
        Assert.True(shake.transform.localPosition.magnitude > 0);
        Host.Step(0.5f);
        Assert.Equal(Vector3.zero, shake.transform.localPosition);
        Assert.Equal(CrabeScript.state.die, inside.curr_state);
        Assert.NotEqual(CrabeScript.state.die, outside.curr_state);
        Assert.Equal(1, Count(l, "monstersTNT"));
        Assert.False(boxIn.gameObject.activeSelf);
        Assert.True(boxOut.gameObject.activeSelf);
    }

    // Traps

    [Fact]
    public void HammerSwingsAndItsHitKillsThePlayer()
    {
        HammerScript hammer = null;
        var l = Level.Load(1, _ =>
        {
            hammer = Scene.Make<HammerScript>("hammer");
            hammer.myAnimator = hammer.gameObject.AddComponent<Animator>();
            hammer.groundParticles = Scene.Make<ParticleSystem>("dust", hammer.gameObject);
            hammer.trail = Scene.Make<TrailRenderer>("trail", hammer.gameObject);
        });
        // The first swing is expected only after the timer starts: "hit" is checked after Run's
        // 0.1 s step.
        Run(l);
        Assert.Equal("hit", hammer.myAnimator.lastState);
        // Timeline from the start: dust by 0.5 s, recharge by 1.7 s, and the next swing by 2.7 s,
        // when recharge is off again and a touch kills.
        Host.Step(0.4f);
        Assert.True(hammer.groundParticles.isPlaying);
        Host.Step(1.2f);
        Assert.True(hammer.myAnimator.GetBool("recharge"));
        Host.Step(1f); // the next swing
        Assert.False(hammer.myAnimator.GetBool("recharge"));
        Scene.Touch(hammer, l.player);
        Assert.True(l.player.dead);
    }

    [Fact]
    public void HammerTwoKillsOnlyMidSwingAndNeverSwingsAsleep()
    {
        HammerTwoScript hammer = null;
        var l = Level.Load(1, _ =>
        {
            var go = Scene.Go("hammer2");
            hammer = go.AddComponent<HammerTwoScript>();
            hammer.myAnimator = go.AddComponent<Animator>();
            hammer.groundParticles = Scene.Make<ParticleSystem>("dust", go);
            hammer.trail = Scene.Make<TrailRenderer>("trail", go);
            hammer.boxKill = Scene.Make<TriggerKillScript>("killZone", go);
            // The kill zone starts disabled; the script is expected to enable it during a swing.
            hammer.boxKill.enabled = false;
            hammer.mySleep = go.AddComponent<SleepScript>();
            hammer.mySleep.allRend = new Renderer[0];
            hammer.mySleep.particlesSleep = Scene.Make<ParticleSystem>("zzz", go);
        });
        Run(l);
        Assert.True(hammer.boxKill.enabled);
        // 1.5 s later the zone no longer kills, so it is live only mid-swing.
        Host.Step(1.5f);
        Scene.Touch(hammer.boxKill, l.player);
        Assert.False(l.player.dead);

        // While the hammer sleeps, the zone stays off and the animator rests on HammerIdle; after
        // EnableEnemy a swing starts within 0.1 s and the zone kills again.
        hammer.mySleep.DisableEnemy();
        Host.Step(2f);
        Assert.False(hammer.boxKill.enabled);
        Assert.Equal("HammerIdle", hammer.myAnimator.lastState);
        hammer.mySleep.EnableEnemy();
        Host.Step(0.1f);
        Assert.Equal("HammerHit", hammer.myAnimator.lastState);
        Scene.Touch(hammer.boxKill, l.player);
        Assert.True(l.player.dead);
    }

    [Fact]
    public void GroundKillsThroughTheShieldAndCrabsOnLayer15AndFireBurnsThePlayer()
    {
        GroundKillScript ground = null;
        DetectFireScript fire = null;
        CrabeScript crab15 = null, crab0 = null;
        ParticleSystem flames = null;
        var l = Level.Load(1, x =>
        {
            ground = Scene.Make<GroundKillScript>("water");
            fire = Scene.Make<DetectFireScript>("fire");
            crab15 = Crab(0, -20);
            // crab0 is on layer 0 to show the ground ignores crabs off layer 15.
            crab0 = Crab(5, -20, false, 0);
            // The fire is expected to play these particles on the player's PlayerParticlesScript
            // without killing the player.
            flames = x.player.gameObject.AddComponent<PlayerParticlesScript>().fireParticles = Scene.Make<ParticleSystem>("flames");
        });
        Run(l);
        Scene.Touch(fire, l.player);
        Assert.True(flames.isPlaying);
        Assert.False(l.player.dead);

        Scene.Touch(ground, crab15);
        Scene.Touch(ground, crab0);
        Assert.Equal(CrabeScript.state.die, crab15.curr_state);
        Assert.NotEqual(CrabeScript.state.die, crab0.curr_state);
        // The shield is turned on first to show the ground kills the player through it, unlike the
        // trap in ShieldTakesOneHitForThePlayer.
        l.player.GetComponent<ShieldPlayerScript>().ActiveShield();
        Scene.Touch(ground, l.player);
        Assert.True(l.player.dead);
    }

    // Speed pad

    [Fact]
    public void SpeedPadBoostsThePlayerOnce()
    {
        SpeedGroundScript pad = null;
        var l = Level.Load(1, _ =>
        {
            pad = Scene.Make<SpeedGroundScript>("speedPad");
            pad.clipSpeed = Scene.Make<AudioSource>("whoosh");
            pad.animGround = Scene.Many<Animator>(2);
        });
        Host.Step(0.1f);
        Scene.Touch(pad, l.player);
        Assert.True(pad.clipSpeed.isPlaying);
        Assert.All(pad.animGround, a => Assert.Equal("activateBoost", a.lastState));
        // The boost lasts between 1.2 s and 1.4 s, after which speed falls back to 10.
        Assert.Equal(22f, l.player.currSpeed); // nitro level 1
        Host.Step(1.2f);
        Assert.Equal(22f, l.player.currSpeed);
        Host.Step(0.2f);
        Assert.Equal(10f, l.player.currSpeed);
        // A second touch leaves the speed at 10: the pad boosts only once.
        Scene.Touch(pad, l.player);
        Assert.Equal(10f, l.player.currSpeed);
    }

    // Platform

    [Fact]
    public void PlatformMovesToItsNextBaseOnEachTouchAndARunResetRewindsIt()
    {
        StopPlatformScript platform = null;
        var l = Level.Load(1, x =>
        {
            platform = Scene.Make<StopPlatformScript>("platform");
            platform.platformAnim = Scene.Make<Animator>("platformAnim");
            // The animator starts disabled; after the last base it is expected to be enabled.
            platform.platformAnim.enabled = false;
            platform.levelData = x.data;
            platform.nameFirstAnim = "platformStart";
        });
        Host.Step(0.1f);
        string[] bases = { "firstBase7", "secondBase7", "thirdBase7", "lastBase7" };
        // The cast of i + 1 relies on the state enum order start, base1, and so on, so for i = 0
        // the expected state has value 1, base1, as the last touch of the fact confirms. The next
        // touch is expected to count only after PotelPush(0).
        for (int i = 0; i < 4; i++)
        {
            Scene.Touch(platform, l.player);
            Scene.Touch(platform, l.player); // not ready again yet
            Assert.Equal(bases[i], platform.platformAnim.lastState);
            Assert.Equal((StopPlatformScript.state)(i + 1), platform.currState);
            platform.PotelPush(0);
        }
        Assert.True(platform.platformAnim.enabled);
        Scene.Touch(platform, l.player);

        l.data.ResetFromPause();
        // After the reset the platform reaches finish by 0.9 s and is back at start with
        // platformStart by 1.2 s.
        Host.Step(0.9f);
        Assert.Equal(StopPlatformScript.state.finish, platform.currState);
        Host.Step(0.3f);
        Assert.Equal(StopPlatformScript.state.start, platform.currState);
        Assert.Equal("platformStart", platform.platformAnim.lastState);
        Assert.False(platform.platformAnim.enabled);
        Scene.Touch(platform, l.player); // ignored for 2 s after the reset
        // After the ignored touch, 2 s pass; the next touch moves it to base1.
        Host.Step(2f);
        Assert.Equal(StopPlatformScript.state.start, platform.currState);
        Scene.Touch(platform, l.player);
        Assert.Equal(StopPlatformScript.state.base1, platform.currState);
    }

    // Level event

    [Fact]
    public void LevelEventShowsItsRewardDelaiSecondsAfterTheRequiredActions()
    {
        EventLevelScript portal = null;
        CrabeScript[] crabs = null;
        Level.Load(1, _ =>
        {
            portal = Scene.Make<EventLevelScript>("portal");
            portal.rewards = Scene.Go("rewards", null, false);
            portal.delai = 2;
            portal.clipPortal = Resources.Load<AudioClip>("portalSound");
            portal.myAnim = Scene.Make<Animator>("portalAnim");
            portal.playAnim = "open";
            crabs = new[] { Crab(0, -20), Crab(5, -20), Crab(-5, -20) };
            foreach (var crab in crabs) crab.eventLevel = portal;
        });
        // Two of the three linked crabs die, one by bonus and one by element, and nothing shows
        // even after 3 s, so all three deaths are needed. After the third, the rewards appear
        // between 1.9 s and 2.1 s, matching delai = 2.
        crabs[0].DieBonus();
        crabs[1].DieFromElement();
        Host.Step(3f);
        Assert.False(portal.rewards.activeSelf);
        crabs[2].DieBonus();
        Host.Step(1.9f);
        Assert.False(portal.rewards.activeSelf);
        Host.Step(0.2f);
        Assert.True(portal.rewards.activeSelf);
        Assert.Equal("open", portal.myAnim.lastState);
        Assert.Contains("PlayClipAtPoint portalSound", Host.Log);
    }

    // Sleep

    static Animator Delayed(string name, out SleepScript sleep)
    {
        var go = Scene.Go(name);
        var anim = go.AddComponent<Animator>();
        // The animator starts disabled; DelayAnimatorScript with time = 1 is expected to enable it
        // about one second later unless the object's SleepScript is asleep.
        anim.enabled = false;
        sleep = go.AddComponent<SleepScript>();
        sleep.allRend = new Renderer[0]; // every child mesh
        sleep.particlesSleep = Scene.Make<ParticleSystem>("zzz", go);
        go.AddComponent<DelayAnimatorScript>().time = 1;
        return anim;
    }

    [Fact]
    public void SleepGreysAndFreezesAnEnemyAndADelayedAnimatorStartsLateUnlessAsleep()
    {
        SleepScript sleep = null;
        Animator awake = null, asleep = null;
        MeshRenderer[] rends = null;
        Scene.Load(() =>
        {
            awake = Delayed("awake", out _);
            asleep = Delayed("asleep", out sleep);
            // outline makes the wake-up shader SHADER_NORMAL_OUTLINE instead of SHADER_NORMAL.
            sleep.currShader = SleepScript.type.outline;
            sleep.myAnim = asleep;
            rends = Scene.Many<MeshRenderer>(2, sleep.gameObject);
        });
        Host.Step(0.1f);
        sleep.DisableEnemy();
        Assert.All(rends, r => Assert.Same(RenderStaticScript.SHADER_GREY, r.material.shader));
        Assert.True(sleep.sleep && sleep.particlesSleep.isPlaying);
        Assert.Equal("0", asleep.lastState); // back to its first state, then frozen
        // The awake animator is still off at 0.9 s and on at 1.1 s, while the sleeping one stays
        // off.
        Host.Step(0.8f);
        Assert.False(awake.enabled);
        Host.Step(0.2f);
        Assert.True(awake.enabled);
        Assert.False(asleep.enabled);

        sleep.EnableEnemy();
        Assert.All(rends, r => Assert.Same(RenderStaticScript.SHADER_NORMAL_OUTLINE, r.material.shader));
        Assert.True(asleep.enabled);
        Assert.False(sleep.sleep || sleep.particlesSleep.isPlaying);
    }

    // Shield

    [Fact]
    public void ShieldTakesOneHitForThePlayer()
    {
        var l = Level.Load(1, _ => Trap());
        Run(l);
        var shield = l.player.GetComponent<ShieldPlayerScript>();
        // The shield absorbs the first trap hit and is used up by it; the second hit kills.
        shield.ActiveShield();
        Assert.True(shield.shieldGO.activeSelf);
        Die(l);
        Assert.False(l.player.dead);
        Assert.False(shield.isOn() || shield.shieldGO.activeSelf);
        Die(l);
        Assert.True(l.player.dead);
    }

    // Pause

    [Fact]
    public void PauseFreezesTimeListsMissionsAndMedalTimesAndCloseResumes()
    {
        PanelPauseScript pause = null;
        var l = Level.Load(1, x =>
        {
            pause = Pause(x);
            // The assertions below expect these two keys to show up in the pause: a sprite on the
            // first star and "4/10" on the third mission.
            PlayerPrefs.SetInt("level_1_0", 1);
            PlayerPrefs.SetInt("mission_1_2", 4);
        });
        Run(l);
        pause.Show();
        // timeScale 0 and an unchanged GetTime after a one-second step show the run is frozen.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(PanelManagerScript.open && pause.mainGO.activeSelf && l.boost.mainGO.activeSelf);
        Assert.Equal(new[] { "30s", "40s", "50s" }, Texts(pause.timeSec));
        Assert.Equal(new[] { "KILL MONSTERS WITH TNT  3/3", "KILL MONSTERS WITH THE DECOR  0/1", "KILL MONSTERS WITH TNT  4/10" },
            Texts(pause.missionsStr));
        Assert.Equal("stars", pause.stars[0].sprite.name);
        Assert.Null(pause.stars[1].sprite);
        float time = l.data.GetTime();
        Host.Step(1f);
        Assert.Equal(time, l.data.GetTime());

        pause.Close();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(PanelManagerScript.open || pause.mainGO.activeSelf || l.boost.mainGO.activeSelf);
        Host.Step(0.5f);
        // After Close, a 0.5 s step adds more than 0.4 s to the timer.
        Assert.True(l.data.GetTime() > time + 0.4f);
    }

    [Fact]
    public void InAChallengeThePauseAndTheChallengePopupShowTheChallengeTimes()
    {
        PanelPauseScript pause = null;
        PanelChallengeGameScript challenge = null;
        Level.Load(3, x =>
        {
            // The challenge flag is set in the build lambda, before the checks. Level 3's goals
            // are 30, 35 and 40 s, unlike level 1's 30, 40 and 50 s in the pause fact, and both
            // popups show them while the missions block is hidden.
            x.settings.challenge = true;
            pause = Pause(x);
            challenge = Scene.Make<PanelChallengeGameScript>("PanelChallenge");
            challenge.mainGO = Scene.Popup("challengePopup");
            challenge.values = Scene.Many<Text>(3);
        });
        Host.Step(0.1f);
        var goals = new[] { "30s", "35s", "40s" };
        Assert.Equal(goals, Texts(pause.timeSec));
        Assert.False(pause.missionsGO.activeSelf);
        Assert.Equal(goals, Texts(challenge.values));
        Assert.True(challenge.mainGO.activeSelf);
    }

    static void Escape()
    {
        // One key press followed by one short step, so the pause can react before the next check.
        Host.Press(KeyCode.Escape);
        Host.Step(0.02f);
    }

    [Fact]
    public void EscapeTogglesThePauseUnlessAnotherPopupIsOpenOrTheLevelIsFinished()
    {
        PanelPauseScript pause = null;
        var l = Level.Load(1, x => pause = Pause(x));
        Host.Step(0.1f);
        Escape();
        Assert.True(pause.mainGO.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Escape();
        Assert.False(pause.mainGO.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // PanelManagerScript.open is static, so the fact sets it directly to act as another popup;
        // the level-finished flag blocks Escape on its own as well.
        PanelManagerScript.open = true;
        Escape();
        Assert.False(pause.mainGO.activeSelf);
        l.data.levelFinish = true;
        Escape();
        Assert.False(pause.mainGO.activeSelf);
    }

    [Fact]
    public void ReplayRestartsTheRunAndGoMenuLoadsSceneZero()
    {
        PanelPauseScript pause = null;
        var l = Level.Load(1, x => { pause = Pause(x); Trap(); });
        Run(l);
        l.player.transform.position = new Vector3(30, 0, 0);
        Die(l); // the revive panel is due
        pause.Show();
        // Replay resets the timer, the death, the position and timeScale at once, without a step.
        pause.Replay();
        Assert.False(l.data.TimerStart || l.player.dead);
        Assert.Equal(0f, l.data.GetTime());
        Assert.Equal(Vector3.zero, l.player.transform.position);
        Assert.Equal(1f, Time.timeScale);
        // Four seconds is past the revive timeout seen in the paid-revive fact, yet no life is
        // spent, so Replay dropped the revive that was due.
        Host.Step(4f);
        Assert.Equal(5, l.settings.MyLife);

        var data = l.data;
        l.player.GetComponent<ShieldPlayerScript>().ActiveShield();
        pause.Show();
        pause.GoMenu();
        // data == null goes through UnityEngine.Object's operator, which treats a destroyed object
        // as null, so GoMenu has already replaced the level; l.data is non-null again afterwards.
        // ShieldPlayerScript.active is static and must be cleared as well.
        Assert.True(data == null && l.data != null);
        Assert.False(ShieldPlayerScript.active);
        Assert.Equal(1f, Time.timeScale);
    }

    // Revive

    [Fact]
    public void DeathOpensTheReviveAndTheFreeReviveRespawnsAtTheNearestPoint()
    {
        var l = Level.Load(1, _ => Trap());
        Run(l);
        // Dying at x = 35 respawns at x = 50, while BeforeTheTutorialEndsTheReviveIsAutomatic dies
        // at 12 and respawns at 10: the chosen point is the nearest one on either side.
        l.player.transform.position = new Vector3(35, 0, 0);
        Die(l);
        Assert.True(l.player.dead && PanelRezScript.isShow);
        Host.Step(0.7f);
        // The panel's popup and circle animations are expected within 0.7 s of the death.
        Assert.Equal("popUpPanelUpgrade", l.rez.mainGO.GetComponent<Animator>().lastState);
        Assert.Equal("turnCircle", l.rez.animatorCircle.lastState);
        // The first revive is free; once used, the next death shows the price instead.
        Assert.True(l.rez.freeGO.activeSelf && !l.rez.priceGO.activeSelf);

        l.rez.RezMe();
        Assert.False(l.player.dead);
        Assert.Equal(new Vector3(50, 0, 0), l.player.transform.position);
        Assert.Contains("Analytics Rez level=1", Host.Log);
        // 3.5 s later lives are still 5, so a taken revive spends no life.
        Host.Step(3.5f);
        Assert.Equal(5, l.settings.MyLife);
        Die(l);
        Host.Step(0.7f);
        Assert.True(l.rez.priceGO.activeSelf && !l.rez.freeGO.activeSelf);
    }

    [Fact]
    public void PaidReviveCostsThreeGemsOneShortOpensTheGemShopAndTheTimeoutSpendsALife()
    {
        var l = Level.Load(1, _ =>
        {
            Trap();
            PlayerPrefs.SetInt("freeRez", 0);
            PlayerPrefs.SetInt("diamond", 5);
        });
        Die(l); // before the start line: confirmed at once
        // A death before the run starts is settled at once and costs one life, 5 to 4.
        Assert.Equal(4, l.settings.MyLife);
        Assert.False(l.player.dead);

        Run(l);
        Die(l);
        Host.Step(0.7f);
        l.rez.RezMe();
        // The paid revive costs 3 gems: 5 − 3 = 2.
        Assert.Equal(2, l.settings.MyDiamond);
        Assert.False(l.player.dead);
        Assert.Contains("Analytics emerald_rez level=1", Host.Log);

        // With 2 gems the player is one short, so RezMe opens the gem shop and the player stays
        // dead; 3 s later the timeout spends a life (4 to 3) and resets the run to the origin with
        // the timer stopped.
        Die(l);
        Host.Step(0.7f);
        l.rez.RezMe();
        Assert.True(l.gems.mainGO.activeSelf && l.player.dead);
        Host.Step(3f);
        Assert.Equal(3, l.settings.MyLife);
        Assert.False(l.player.dead || l.data.TimerStart);
        Assert.Equal(Vector3.zero, l.player.transform.position);
    }

    [Fact]
    public void EveryThirdTimedOutReviveShowsAnInterstitial()
    {
        var l = Level.Load(1, _ => { Trap(); Scene.Make<AdsManagerScript>("AdsManager"); });
        // Each pass starts the run, dies and waits past the revive timeout, spending one life: 5 −
        // 3 = 2 after three passes. The check at the start of each pass finds no ad, so the single
        // ad came after the third timeout.
        Host.Step(3.1f);
        for (int i = 0; i < 3; i++)
        {
            Assert.DoesNotContain(Host.Log, s => s.StartsWith("Ad shown interstitial"));
            Run(l);
            Die(l);
            Host.Step(4f);
        }
        Assert.Single(Host.Log, s => s == "Ad shown interstitial YOUR_ADMOB_INTERSTITIAL_ID");
        Assert.Equal(2, l.settings.MyLife);
    }

    [Fact]
    public void BeforeTheTutorialEndsTheReviveIsAutomatic()
    {
        var l = Level.Load(1, _ => Trap(false));
        Run(l);
        l.player.transform.position = new Vector3(12, 0, 0);
        Die(l);
        // Before the tutorial is finished no revive panel opens; the player stays dead until
        // between 1.9 s and 2.1 s, then respawns at x = 10 without losing a life.
        Assert.False(PanelRezScript.isShow);
        Host.Step(1.9f);
        Assert.True(l.player.dead);
        Host.Step(0.2f);
        Assert.False(l.player.dead);
        Assert.Equal(new Vector3(10, 0, 0), l.player.transform.position);
        Assert.Equal(5, l.settings.MyLife);

        Die(l); // a second death with 0 gems: still free, and the free revive stays
        Host.Step(2.1f);
        Assert.False(l.player.dead || l.gems.mainGO.activeSelf);
        // The default of 1 in GetInt means a missing key also passes; only a stored 0 would fail.
        Assert.Equal(1, PlayerPrefs.GetInt("freeRez", 1));
    }

    // No lives

    [Fact]
    public void LastLifeSpentOpensNoLivesAndBuyLifeTradesTwelveGemsForTenLives()
    {
        var l = Level.Load(1, _ =>
        {
            Trap();
            PlayerPrefs.SetInt("life", 1);
            PlayerPrefs.SetInt("diamond", 12);
        });
        Run(l);
        Die(l);
        // After 3.7 s the last life is spent and the no-lives panel opens; its price button is
        // white because 12 gems are enough.
        Host.Step(3.7f);
        Assert.Equal(0, l.settings.MyLife);
        Assert.True(l.noLife.mainGO.activeSelf);
        Assert.Equal(Color.white, l.noLife.priceButton.color);
        Assert.Contains("Analytics EmptyLife level=1", Host.Log);
        Host.Step(1f);
        // One second after the panel opens, the countdown reads 14:59.
        Assert.Equal("14:59", l.noLife.timer.text);

        // BuyLife trades all 12 gems for 10 lives, closes the panel and restarts the run at the
        // origin.
        l.noLife.BuyLife();
        Assert.Equal(0, l.settings.MyDiamond);
        Assert.Equal(10, l.settings.MyLife);
        Assert.False(l.noLife.mainGO.activeSelf);
        Assert.False(l.player.dead || l.data.TimerStart);
        Assert.Equal(Vector3.zero, l.player.transform.position);
    }

    [Fact]
    public void BuyLifeShortOfGemsOpensTheGemShopAndGoMenuLeavesForSceneZero()
    {
        var l = Level.Load(1, _ =>
        {
            Trap();
            PlayerPrefs.SetInt("life", 1);
            PlayerPrefs.SetInt("diamond", 11);
        });
        // The death comes before the run starts, so it is settled at once and the last life is
        // gone without a step; with 11 gems the price button is red.
        Die(l);
        Assert.Equal(Color.red, l.noLife.priceButton.color);
        l.noLife.BuyLife();
        Assert.True(l.gems.mainGO.activeSelf);
        Assert.Equal(0, l.settings.MyLife);
        Assert.Equal(11, l.settings.MyDiamond);

        var data = l.data;
        Time.timeScale = 0;
        // GoMenu puts timeScale back to 1 even from 0 and shows the loading object, but the old
        // level is still alive until the 0.2 s step.
        l.noLife.GoMenu();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(l.noLife.loadingGO.activeSelf && data != null);
        Host.Step(0.2f);
        Assert.True(data == null);
    }

    // Tutorials

    [Fact]
    public void TutorialStepsFollowTheJoystickAndTheJump()
    {
        PanelTutoScript tuto = null;
        Scene.Load(() =>
        {
            tuto = Scene.Make<PanelTutoScript>("PanelTuto");
            tuto.mainGO = Scene.Popup("tutoPopup");
            tuto.joystick = Scene.Make<ETCJoystick>("joystick");
            tuto.jump = Scene.Make<ETCTouchPad>("jumpPad");
            tuto.valueText = Scene.Make<Text>("tutoText");
            tuto.value = new[] { Scene.Go("moveHint", null, false), Scene.Go("jumpHint", null, false) };
            tuto.boostButton = Scene.Go("boostButton");
        });
        // The welcome text and the hidden boost button are checked right after Scene.Load, with no
        // step.
        Assert.Equal("Welcome!", tuto.valueText.text);
        Assert.False(tuto.boostButton.activeSelf);
        // After 7 s the tutorial is on its joystick step with the first hint shown.
        Host.Step(7f);
        Assert.Equal(PanelTutoScript.steps.joystick, tuto.currSteps);
        Assert.True(tuto.value[0].activeSelf);

        // Two move events and 3.1 s lead to the jump step, which swaps the hints; one touch start
        // and 3.1 s more reach the well step.
        tuto.joystick.onMove.Invoke(Vector2.zero);
        tuto.joystick.onMove.Invoke(Vector2.zero);
        Host.Step(3.1f);
        Assert.Equal(PanelTutoScript.steps.jump, tuto.currSteps);
        Assert.Equal("Tap to jump.", tuto.valueText.text);
        Assert.True(tuto.value[1].activeSelf && !tuto.value[0].activeSelf);

        tuto.jump.onTouchStart.Invoke();
        Host.Step(3.1f);
        Assert.Equal(PanelTutoScript.steps.well, tuto.currSteps);
        Assert.Equal(0, PlayerPrefs.GetInt("tutoFinish"));
        // tutoFinish is still 0 at the well step and becomes 1 within 6.3 s more, when the popup
        // plays moveTop.
        Host.Step(6.3f);
        Assert.Equal(1, PlayerPrefs.GetInt("tutoFinish"));
        Assert.Equal("moveTop", tuto.mainGO.GetComponent<Animator>().lastState);
    }

    [Fact]
    public void AFinishedTutorialHidesLevelOneTutorialObjects()
    {
        PanelTutoScript tuto = null;
        GameObject area = null;
        Level.Load(1, _ =>
        {
            // tutoFinish is set while the level is built, so level 1 starts with the tutorial
            // panel, its area and every bernard hidden, and with no LaunchTuto analytics line.
            PlayerPrefs.SetInt("tutoFinish", 1);
            area = Scene.Go("TutoArea");
            tuto = Scene.Make<PanelTutoScript>("PanelTuto");
            tuto.bernards = new[] { Scene.Go("bernard") };
        });
        Assert.False(tuto.gameObject.activeSelf || area.activeSelf || tuto.bernards[0].activeSelf);
        Assert.DoesNotContain("Analytics LaunchTuto tuto=start", Host.Log);
    }

    [Fact]
    public void BoostTutorialShowsOnLevelTwoUntilClosedThenTheBoostBarShows()
    {
        PanelTutoBoostScript tuto = null;
        // The lambda assigns tuto, so a rebuild of the level points it at the new popup.
        var l = Level.Load(2, _ => (tuto = Scene.Make<PanelTutoBoostScript>("PanelTutoBoost")).mainGO = Scene.Popup("tutoBoostPopup"));
        Host.Step(0.1f);
        // On level 2 the boost tutorial shows and hides the boost bar until Close swaps the two.
        Assert.True(tuto.mainGO.activeSelf);
        Assert.False(l.boost.mainGO.activeSelf);
        tuto.Close();
        Assert.False(tuto.mainGO.activeSelf);
        Assert.True(l.boost.mainGO.activeSelf);

        SceneManager.LoadScene(0); // the level again
        Host.Step(0.1f);
        // After the reload the popup stays closed and the boost bar shows, so closing it once is
        // remembered.
        Assert.False(tuto.mainGO.activeSelf);
        Assert.True(l.boost.mainGO.activeSelf);
    }

    [Fact]
    public void BonusPopupsCloseTogetherAndBernardShowsItsHint()
    {
        PanelBonusManagerScript bonus = null;
        BernardScript bernard = null;
        Image jump = null;
        GameObject controller = null;
        Scene.Load(() =>
        {
            jump = Scene.Make<Image>("jump");
            controller = Scene.Go("Canvas_controller");
            bonus = Scene.Make<PanelBonusManagerScript>("PanelBonus");
            bonus.panels = new[] { Scene.Popup("glider"), Scene.Popup("tnt"), Scene.Popup("nitro") };
            bonus.animator = bonus.panels.Select(p => p.GetComponent<Animator>()).ToArray();
            bernard = Scene.Make<BernardScript>("bernard");
            bernard.myAdvice = BernardScript.advice.monster;
            bernard.valueText = Scene.Make<Text>("hint", bernard.gameObject);
        });
        Assert.Equal("Jump on the monsters!", bernard.valueText.text);
        // The expected width is 21 × 34 = 714 and the height 123.
        Assert.Equal(new Vector2(21 * 34, 123), bernard.valueText.rectTransform.sizeDelta);

        // The controller is hidden before the popups open so the fact can check that
        // RemoveGameobject shows it again.
        controller.SetActive(false);
        bonus.ShowTntPanel();
        bonus.ShowNitroPanel();
        // RemoveGameobject closes only the two popups that were shown, TNT and nitro, leaving the
        // glider popup's animator untouched.
        bonus.RemoveGameobject();
        Assert.Null(bonus.animator[0].lastState);
        Assert.Equal("ClosePopBonus", bonus.animator[1].lastState);
        Assert.Equal("ClosePopBonus", bonus.animator[2].lastState);
        Assert.True(controller.activeSelf);
        Assert.Equal(0f, jump.color.a);
        // The closed popups are still active at 2.9 s and hidden by 3.1 s.
        Host.Step(2.9f);
        Assert.True(bonus.panels[1].activeSelf && bonus.panels[2].activeSelf);
        Host.Step(0.2f);
        Assert.False(bonus.panels[1].activeSelf || bonus.panels[2].activeSelf);
    }

    // Joystick

    [Fact]
    public void JoystickBaseFollowsAFarThumbAndComesBack()
    {
        FollowThumScript follow = null;
        ShowJoystickScript show = null;
        Scene.Load(() =>
        {
            follow = Scene.Make<FollowThumScript>("joystickArea");
            follow.rectBack = Scene.Go("base").AddComponent<RectTransform>();
            (follow.rectThumb = Scene.Go("thumb").AddComponent<RectTransform>()).position = new Vector3(200, 0, 0);
            (follow.fakeJoystick = Scene.Go("fake").AddComponent<RectTransform>()).position = new Vector3(0, -100, 0);
            show = Scene.Make<ShowJoystickScript>("showJoystick");
            show.joystick = Scene.Make<Image>("joystickImage");
            show.thumb = Scene.Make<Image>("thumbImage");
        });
        Host.Step(0.1f);
        follow.NewPos(Vector2.zero); // the thumb is past 60 % of the reach (236)
        // 0.6 × 236 = 141.6, and the thumb at 200 is beyond that, so the base moves to 200 × 0.032
        // = 6.4 on x while the thumb stays at 200.
        Assert.Equal(200 * 0.032f, follow.rectBack.position.x, 3);
        Assert.Equal(200f, follow.rectThumb.position.x);
        var back = follow.rectBack.position;
        // A thumb 100 units from the base is within 141.6, so the base must not move.
        follow.rectThumb.position = back + new Vector3(100, 0, 0);
        follow.NewPos(Vector2.zero);
        Assert.Equal(back, follow.rectBack.position);

        // ComeBackSmooth first puts the fake joystick at the base, then within 1.5 s brings it
        // back to within 0.1 of its start at (0, -100, 0).
        follow.ComeBackSmooth();
        Assert.Equal(back, follow.fakeJoystick.position);
        Host.Step(1.5f);
        Assert.True((follow.fakeJoystick.position - new Vector3(0, -100, 0)).magnitude < 0.1f);

        // HideAll and ShowAll switch the enabled flag of both images.
        show.HideAll();
        Assert.False(show.joystick.enabled || show.thumb.enabled);
        show.ShowAll();
        Assert.True(show.joystick.enabled && show.thumb.enabled);
    }

    // Decor

    static Animator Bush(string name, bool strong)
    {
        var bush = Scene.Make<ShakeDecorScript>(name);
        bush.strong = strong;
        bush.leaf = Scene.Make<ParticleSystem>("leaves", bush.gameObject);
        return bush.gameObject.AddComponent<Animator>();
    }

    static Animator Blade(BladeBoatScript.direction direction, float speed)
    {
        var blade = Scene.Make<BladeBoatScript>("blade");
        blade.dirRotate = direction;
        blade.speed = speed;
        return blade.gameObject.AddComponent<Animator>();
    }

    [Fact]
    public void DecorShakesOnEachPassBladesTurnMeshesMoveAndTextIsUppercased()
    {
        Animator bush = null, tree = null, left = null, right = null;
        Collider player = null, crab = null;
        ExtractMeshScript extract = null;
        Transform rock = null, empty = null;
        Text label = null;
        Scene.Load(() =>
        {
            (player = Scene.Make<CharacterController>("Voulpy")).tag = "Player";
            crab = Scene.Make<BoxCollider>("crab");
            bush = Bush("bush", false);
            tree = Bush("tree", true);
            left = Blade(BladeBoatScript.direction.left, 1);
            right = Blade(BladeBoatScript.direction.right, 2);
            extract = Scene.Make<ExtractMeshScript>("decorGroup");
            extract.gameObject.AddComponent<MeshRenderer>();
            rock = Scene.Make<MeshRenderer>("rock", extract.gameObject).transform;
            empty = Scene.Go("empty", extract.gameObject).transform;
            extract.target = Scene.Go("static");
            (label = Scene.Make<Text>("title")).text = "Play now";
            label.gameObject.AddComponent<ForceUppercaseScript>();
        });
        Host.Step(0.1f);
        // The crab's collider is untagged, so it does not shake the bush; the player tagged Player
        // does. The plain bush reacts on enter with ShakeElement and the strong tree on exit with
        // StrongShake.
        bush.SendMessage("OnTriggerEnter", crab);
        Assert.Null(bush.lastState);
        bush.SendMessage("OnTriggerEnter", player);
        Assert.Equal("ShakeElement", bush.lastState);
        Assert.True(bush.GetComponentInChildren<ParticleSystem>().isPlaying);
        tree.SendMessage("OnTriggerExit", player);
        Assert.Equal("StrongShake", tree.lastState);

        // Each direction picks its own rotation state, and the blade's speed is copied to the
        // animator: 2 for the right blade.
        Assert.Equal("bladeBoatRotate", left.lastState);
        Assert.Equal("bladeRotateRight", right.lastState);
        Assert.Equal(2f, right.speed);

        // ExtractMesh moves the group and every child with a MeshRenderer under the target, while
        // the child without one stays under the group.
        extract.ExtractMesh();
        Assert.Same(extract.target.transform, extract.transform.parent);
        Assert.Same(extract.target.transform, rock.parent);
        Assert.Same(extract.transform, empty.parent);
        // ForceUppercaseScript rewrote the label during the first step.
        Assert.Equal("PLAY NOW", label.text);
    }

    [Fact]
    public void BernardEmergesThreeSecondsAfterBecomingVisibleAndHidesWhenInvisible()
    {
        BenardVisibleScript bernard = null;
        Scene.Load(() =>
        {
            bernard = Scene.Make<BenardVisibleScript>("bernardMesh");
            bernard.myAnimator = Scene.Make<Animator>("bernardAnim");
            bernard.imageAnim = Scene.Make<Animator>("chatAnim");
        });
        // The second OnBecameVisible at 2 s restarts the wait, so Emergence comes between 4.9 s
        // and 5.1 s, that is 3 s after it, and popChat one second later.
        bernard.SendMessage("OnBecameVisible");
        Host.Step(2f);
        bernard.SendMessage("OnBecameVisible"); // starts the wait over
        Host.Step(2.9f);
        Assert.Null(bernard.myAnimator.lastState);
        Host.Step(0.2f);
        Assert.Equal("Emergence", bernard.myAnimator.lastState);
        Assert.Null(bernard.imageAnim.lastState);
        Host.Step(1f);
        Assert.Equal("popChat", bernard.imageAnim.lastState);

        // Becoming invisible hides both at once, with no step.
        bernard.SendMessage("OnBecameInvisible");
        Assert.Equal("Disappearance", bernard.myAnimator.lastState);
        Assert.Equal("hideChat", bernard.imageAnim.lastState);
    }
}
