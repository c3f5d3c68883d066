using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Main keeps static fields and the engine keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh load of the scene that the example builds, in frames of 0.02 s.
/// </summary>
public class GameTests {
    /// <summary>
    /// These are looked up again on each Load, since every load builds new scene objects.
    /// </summary>
    Main main;
    Alien alien;

    public GameTests() {
        Load();
    }

    /// <summary>
    /// A fresh load, run for its first frame so that the scripts have started.
    /// </summary>
    void Load() {
        // After this the clock stands at 0.02 s, which the times in the tests count from.
        Program.Load();
        main = GameObject.Find("Main").GetComponent<Main>();
        alien = GameObject.Find("Alien").GetComponent<Alien>();
        Program.Wait(Program.FrameLength);
    }

    /// <summary>
    /// Returns the text of every live object that has a Text, in scene order; the list is empty
    /// when no message shows.
    /// </summary>
    static List<string> Texts() {
        return Engine.LiveObjects.Where(o => o.GetComponent<Text>() != null).Select(o => o.GetComponent<Text>().text).ToList();
    }

    /// <summary>
    /// Positions are rounded to whole units, so small drift from frame steps cannot fail a
    /// comparison.
    /// </summary>
    static (int, int) At(GameObject gameObject) {
        return ((int)System.MathF.Round(gameObject.transform.position.x), (int)System.MathF.Round(gameObject.transform.position.y));
    }

    /// <summary>
    /// Runs exactly the one frame in which the key is down.
    /// </summary>
    static void Press(KeyCode key) {
        Engine.PressKey(key);
        Program.Wait(Program.FrameLength);
    }

    /// <summary>
    /// Clicks at the object's own centre, a distance of 0, so no other collider can be nearer.
    /// </summary>
    static void Tap(GameObject gameObject) {
        Engine.Click(gameObject.transform.position.x, gameObject.transform.position.y);
        Program.Wait(Program.FrameLength);
    }

    /// <summary>
    /// A wave of six points with a crest of four, made as Main makes one.
    /// </summary>
    Wave Spawn(float x, float y, WaveDirection direction, WaveType type, float interval) {
        // The wave is also added to waveList by hand, since the asserts on Main read that list.
        GameObject wave = (GameObject)Object.Instantiate(main.wavePrefab, new Vector3(x, y, 0f), Quaternion.identity);
        wave.GetComponent<Wave>().SetProperties(6, 4, interval, direction, type);
        main.waveList.Add(wave);
        return wave.GetComponent<Wave>();
    }

    [Fact]
    public void HintsFollowTheChainAndTheFirstUnpausesTheWaves() {
        string[] chain = { "Please, help me", "I'm under attack", "The single color wave", "Are bad for me", "I need rainbow waves", "To get home" };
        // The clock reads 0.02 + 2.96 = 2.98 s, just before the first hint at 3 s. Each hint then
        // shows for 3 s, and the next comes 5 s after it, so the sixth ends at 31 s.
        Program.Wait(2.96f);
        foreach (string hint in chain) {
            Assert.Empty(Texts());
            Program.Wait(0.04f);
            Assert.Equal(new[] { hint }, Texts());
            Program.Wait(2.94f);
            Assert.Equal(new[] { hint }, Texts());
            Program.Wait(0.06f);
            Assert.Empty(Texts());
            if (hint == chain[0]) {
                Assert.False(Main.pauseWaves);
                // Once the first hint is gone, the waves are unpaused and the first wave is due at
                // 11 s.
                Assert.Equal(11f, Main.nextWaveTime, 3);
            }
            Program.Wait(1.96f);
        }
        Program.Wait(10f);
        Assert.Empty(Texts());
    }

    [Fact]
    public void WavesComeEveryEightToTwelveSecondsNeverFromTheSameEdgeTwiceInARow() {
        var edges = new Dictionary<WaveDirection, (int, int)> {
            { WaveDirection.Down, (0, 12) }, { WaveDirection.Up, (0, -12) }, { WaveDirection.Left, (24, 0) }, { WaveDirection.Right, (-24, 0) }
        };
        var colours = new Dictionary<WaveType, string[]> {
            { WaveType.Rainbow, new[] { "blue", "cyan", "orange", "pink" } }, { WaveType.Lightning, new[] { "yellow" } },
            { WaveType.Shock, new[] { "red" } }, { WaveType.Gamma, new[] { "green" } }
        };
        // At 10.98 s the first wave is just short of due.
        Program.Wait(10.96f);
        Assert.Empty(main.waveList);
        // The first gap is counted from 3 s, so the first wave must come between 10.99 and 15.01
        // s.
        float lastTime = 3f;
        WaveDirection? lastDirection = null;
        for (int i = 0; i < 10; i++) {
            // Steps frame by frame until a wave appears, giving up 13 s after the last one so that
            // Assert.Single then fails.
            while (main.waveList.Count == 0 && Time.time < lastTime + 13f) {
                Program.Wait(Program.FrameLength);
            }
            Wave wave = Assert.Single(main.waveList).GetComponent<Wave>();
            Assert.InRange(Time.time - lastTime, 7.99f, 12.01f);
            Assert.NotEqual(lastDirection, wave.waveDirection);
            // Each direction has its own starting point: a Down wave starts at (0, 12) and a Right
            // wave at (-24, 0).
            Assert.Equal(edges[wave.waveDirection], At(wave.gameObject));
            Assert.InRange(wave.wavePoints.Count, 6, 12);
            // Rainbow points take any of four colours, while each single-colour type has exactly
            // one.
            Assert.All(wave.wavePoints, p => Assert.Contains(p.GetComponent<Renderer>().material.name, colours[wave.waveType]));
            lastTime = Time.time;
            lastDirection = wave.waveDirection;
            // Tapped away, as a player would, so that the game does not go idle.
            Tap(wave.wavePoints[0].gameObject);
        }
    }

    [Fact]
    public void PointsAdvanceOneAtATimeWithTheCrestSwingingSideways() {
        Wave wave = Spawn(0f, 12f, WaveDirection.Down, WaveType.Lightning, 0.5f);
        // These are the index of the point hidden at each step and where it lands. Indices run
        // from the last point back to the first and then wrap. y falls by one each step, and x
        // swings from -1 up to 2 and back.
        int[] moved = { 5, 4, 3, 2, 1, 0, 5 };
        (int, int)[] landed = { (-1, 11), (0, 10), (1, 9), (2, 8), (1, 7), (0, 6), (-1, 5) };
        // The wave is spawned at 0.02 s with an interval of 0.5 s. Each pass of the loop then
        // waits 0.5 s in all: 0.2 s while the point is hidden and 0.3 s after.
        Program.Wait(0.5f);
        for (int i = 0; i < moved.Length; i++) {
            WavePoint point = wave.wavePoints[moved[i]];
            Assert.False(point.GetComponent<Renderer>().enabled);
            Program.Wait(0.2f);
            Assert.True(point.GetComponent<Renderer>().enabled);
            Assert.Equal(landed[i], At(point.gameObject));
            Program.Wait(0.3f);
        }
    }

    [Theory]
    [InlineData(KeyCode.Space, 4, "BulletB", "-1,0 0,-1 0,1 1,0")]
    [InlineData(KeyCode.W, 2, "Bullet", "0,-1 0,1")]
    [InlineData(KeyCode.S, 2, "Bullet", "0,-1 0,1")]
    [InlineData(KeyCode.A, 2, "Bullet", "-1,0 1,0")]
    [InlineData(KeyCode.D, 2, "Bullet", "-1,0 1,0")]
    [InlineData(KeyCode.UpArrow, 1, "BulletAlt", "0,1")]
    [InlineData(KeyCode.DownArrow, 1, "BulletAlt", "0,-1")]
    [InlineData(KeyCode.LeftArrow, 1, "BulletAlt", "-1,0")]
    [InlineData(KeyCode.RightArrow, 1, "BulletAlt", "1,0")]
    public void EachShotSpendsItsChargesAndFiresItsWays(KeyCode key, int charges, string tag, string ways) {
        Press(key);
        // The alien's material name is its charge count, so Space from six charges leaves "2".
        Assert.Equal((6 - charges).ToString(), alien.GetComponent<Renderer>().material.name);
        Program.Wait(0.5f);
        // Bullets flown for 0.5 s from the alien at the origin round to one unit out. A value
        // tuple prints as "(0, 1)", so the expected strings add a space after each comma.
        IEnumerable<string> bullets = Engine.LiveObjects.Where(o => o.tag.StartsWith("Bullet")).Select(o => o.tag + " " + At(o));
        Assert.Equal(ways.Split(' ').Select(w => tag + " (" + w.Replace(",", ", ") + ")").OrderBy(b => b), bullets.OrderBy(b => b));
    }

    [Fact]
    public void AShotWithTooFewChargesDoesNothingAndAChargeComesBackEveryTwoAndAHalfSeconds() {
        // Space takes four of the six charges, a second Space finds two and does nothing, W takes
        // the last two, and UpArrow finds none: six bullets in all.
        Press(KeyCode.Space);
        Press(KeyCode.Space);
        Press(KeyCode.W);
        Press(KeyCode.UpArrow);
        Assert.Equal(6, Engine.LiveObjects.Count(o => o.tag.StartsWith("Bullet")));
        // Four one-frame presses after 0.02 s put the clock at 0.10 s, and 2.38 more makes 2.48 s
        // with no charge back yet.
        Program.Wait(2.38f);
        Assert.Equal("0", alien.GetComponent<Renderer>().material.name);
        // Each further 2.5 s adds one charge, stopping at six.
        for (int charge = 1; charge <= 8; charge++) {
            Program.Wait(2.5f);
            Assert.Equal(System.Math.Min(charge, 6).ToString(), alien.GetComponent<Renderer>().material.name);
        }
    }

    [Theory]
    [InlineData(KeyCode.W, WaveType.Shock)]
    [InlineData(KeyCode.UpArrow, WaveType.Lightning)]
    [InlineData(KeyCode.Space, WaveType.Gamma)]
    public void ABulletClearsTheWholeWaveOfItsTypeOrOfRainbowAndFliesOnThroughOthers(KeyCode key, WaveType clears) {
        // Loads again for each type, so every wave meets a fresh alien with full charges. An
        // interval of 100 s keeps the wave from advancing during the check.
        foreach (WaveType type in new[] { WaveType.Rainbow, WaveType.Shock, WaveType.Lightning, WaveType.Gamma }) {
            Load();
            // A wave that stands in the way of the upward bullet.
            Wave wave = Spawn(0f, 3f, WaveDirection.Down, type, 100f);
            Press(key);
            int bullets = Engine.LiveObjects.Count(o => o.tag.StartsWith("Bullet"));
            Program.Wait(1.6f);
            // A Rainbow wave falls to any bullet. Otherwise W's Bullet clears Shock, UpArrow's
            // BulletAlt clears Lightning and Space's BulletB clears Gamma.
            bool cleared = type == clears || type == WaveType.Rainbow;
            Assert.Equal(!cleared, Engine.LiveObjects.Contains(wave.gameObject));
            Assert.Equal(cleared ? 0 : 6, Engine.LiveObjects.Count(o => o.tag == "Wave"));
            // A bullet that clears a wave is spent with it. A bullet that meets another type flies
            // on, and all six points remain.
            Assert.Equal(cleared ? bullets - 1 : bullets, Engine.LiveObjects.Count(o => o.tag.StartsWith("Bullet")));
        }
    }

    [Fact]
    public void FiveRainbowHitsWinAndTheAlienFliesHome() {
        // Each wave is spawned three units above the alien with a short interval and has reached
        // it within its 0.5 s, as the empty waveList after the loop shows.
        for (int i = 0; i < 5; i++) {
            Spawn(0f, 3f, WaveDirection.Down, WaveType.Rainbow, 0.05f);
            Program.Wait(0.5f);
        }
        // Five rainbow hits leave a spin of 2 and win: the waves are cleared and paused, and the
        // alien grows to 2.5.
        Assert.Equal(2f, alien.spinSpeed, 3);
        Assert.Empty(main.waveList);
        Assert.True(Main.pauseWaves);
        Assert.Equal(2.5f, alien.transform.localScale.x);
        Program.Wait(0.5f);
        Assert.Equal(new[] { "Thank you, I can go home" }, Texts());
        // The win message shows half a second later, and the alien then moves 1 unit in x per 0.2
        // s, which is 5 units a second.
        float x = alien.transform.position.x;
        Program.Wait(0.2f);
        Assert.Equal(x + 1f, alien.transform.position.x, 3);
    }

    [Fact]
    public void EachSingleColourHitSlowsTheSpinByItsTypeAndZeroIsLost() {
        // These are the spins after each hit. The steps between them show that Shock takes 0.2 and
        // Gamma 0.3 off the spin, so a fifth hit, a Gamma from 0.1, would go below zero and loses.
        foreach (var (type, spin) in new[] { (WaveType.Lightning, 0.9f), (WaveType.Shock, 0.7f), (WaveType.Gamma, 0.4f), (WaveType.Gamma, 0.1f) }) {
            Spawn(0f, 3f, WaveDirection.Down, type, 0.05f);
            Program.Wait(0.5f);
            Assert.Equal(spin, alien.spinSpeed, 3);
        }
        Assert.True(alien.GetComponent<Renderer>().enabled);
        Spawn(0f, 3f, WaveDirection.Down, WaveType.Gamma, 0.05f);
        Program.Wait(0.5f);
        Assert.False(alien.GetComponent<Renderer>().enabled);
        Assert.Empty(main.waveList);
        // The alien bursts into four Explode clones, one flying out along each axis, which are
        // told apart by the signs of their positions.
        var ways = Engine.LiveObjects.Where(o => o.name == "Explode(Clone)").Select(At).Select(p => (System.Math.Sign(p.Item1), System.Math.Sign(p.Item2)));
        Assert.Equal(new[] { (-1, 0), (0, -1), (0, 1), (1, 0) }, ways.OrderBy(p => p));
        Program.Wait(0.5f);
        Assert.Equal(new[] { "All is lost..." }, Texts());
    }

    [Fact]
    public void TappingAWavePointRemovesItsWholeWave() {
        // At 11.02 s the first wave, due at 11 s, is out and the game has not yet been touched.
        Program.Wait(11f);
        GameObject wave = Assert.Single(main.waveList);
        // A click far from every collider hits nothing and leaves the wave in place.
        Engine.Click(10f, -10f);
        Program.Wait(Program.FrameLength);
        Assert.Single(main.waveList);
        Tap(wave.GetComponent<Wave>().wavePoints[2].gameObject);
        Assert.Empty(main.waveList);
        // The wave's points, which are tagged Wave, and the wave object itself are all gone.
        Assert.Equal(0, Engine.LiveObjects.Count(o => o.tag == "Wave" || o == wave));
    }

    [Fact]
    public void IdleClearsTheWavesAndOnlyAClickWhileIdleStartsTheGameAgain() {
        // Fifteen seconds with no input make the game idle, so its waves are cleared and paused.
        Program.Wait(15f);
        Assert.Empty(main.waveList);
        Assert.Equal(0, Engine.LiveObjects.Count(o => o.tag == "Wave"));
        Assert.True(Main.pauseWaves);
        // Reset again at 30 s; the first game's hints end at 31 s.
        Program.Wait(16f);
        // This click hits no collider, but Engine still sets the mouse button down, and that alone
        // restarts the game.
        Engine.Click(30f, 30f);
        Program.Wait(Program.FrameLength);
        Assert.False(Main.pauseWaves);
        Program.Wait(5f);
        // The welcome hint of the new game has ended; a tap on a wave leaves the chain going on.
        Tap(Spawn(10f, 10f, WaveDirection.Right, WaveType.Shock, 100f).wavePoints[0].gameObject);
        // The tap leaves nextMessageId at "helpme", and the hint after it still shows 2 s later.
        Assert.Equal("helpme", alien.nextMessageId);
        Program.Wait(2f);
        Assert.Equal(new[] { "I'm under attack" }, Texts());
    }

    [Fact]
    public void EscapeQuits() {
        // One frame with Escape down makes Wait report a quit.
        Engine.PressKey(KeyCode.Escape);
        Assert.True(Program.Wait(Program.FrameLength));
    }
}
