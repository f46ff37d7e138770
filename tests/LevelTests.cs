using UnityEngine;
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
        Host.Step(0.1f);
        Assert.True(level.boost.mainGO.activeSelf);

        Scene.Touch(start, level.player);
        Host.Step(1f);

        Assert.Equal("fire", start.gunAnim.lastState);
        Assert.True(level.data.TimerStart);
        Assert.InRange(level.data.GetTime(), 0.95f, 1.05f);
        Assert.False(level.boost.mainGO.activeSelf);
    }
}
