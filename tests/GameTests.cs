/*
 * Plays whole sessions through Host.Handle and checks the returned screen text, the engine's
 * objects and the sound lines collected from Console. The constructor gives each test a fresh
 * writer and restarts the host at the menu, so sound counts cover that test alone. Ship fields are
 * set directly to reach a chosen laser power or price without playing through upgrades.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the program anew and plays it through the host's typed lines, as a user does.
public class GameTests
{
    /// <summary>
    /// Collects Console output, where each started sound writes a "♪ name" line; screens come back
    /// from Handle instead.
    /// </summary>
    private readonly StringWriter sounds = new StringWriter();

    public GameTests()
    {
        Console.SetOut(sounds);
        Host.Start();
    }

    // Plays the lines and returns the last screen.
    private static string Play(params string[] lines) => lines.Select(Host.Handle).ToList().Last();

    private int Played(string sound) => sounds.ToString().Split('\n').Count(line => line == "♪ " + sound);

    private static T Find<T>(string name) where T : Component => Engine.objects.First(o => o.name == name).GetComponent<T>();

    // Starts a game and flies into an asteroid's zone, facing it, with that laser power.
    private static AsteroidScript FlyTo(string flight, string asteroid, int laserPower)
    {
        // The laser power is set after the flight, so it only affects the mining that follows.
        Play("click play", flight);
        Find<PlayerScript>("Ship").laserPower = laserPower;
        return Find<AsteroidScript>(asteroid);
    }

    // Mines the class 3 asteroid until the hold is full, then sells it at the station.
    private static void EarnAtTheStation(int laserPower, int mineralPrice)
    {
        FlyTo("Q 70", "Asteroid3", laserPower);
        Find<PlayerScript>("Ship").mineralPrice = mineralPrice;
        // The tests expect 2 units mined per frame per laser power (10 frames at power 2 take 40),
        // so 5010 / laserPower frames mine at least 10 020 and fill the 10 000 hold. Then X is
        // released, the ship flies to the station and V sells, leaving 10 000 times mineralPrice.
        Play("X " + (5010 / laserPower), "- 1", "D 180", "V 1", "- 1");
    }

    // Each upgrade's key, what its messages name, and its star bar.
    public static readonly TheoryData<string, string, string> Upgrades = new TheoryData<string, string, string>
    {
        { "K", "your cargo", "StarBarCargo" },
        { "L", "your laser", "StarBarLaser" },
        { "M", "the currency", "StarBarEco" },
    };

    [Fact]
    public void StartsAGameAndGoesBackToTheMenu()
    {
        Assert.StartsWith("Game scene, time scale 1", Play("click play"));
        // Play, pause and menu each play the click sound once.
        Assert.StartsWith("Menu scene, time scale 1", Play("- 1", "click pause", "click menu"));
        Assert.Equal(3, Played("click"));
    }

    [Fact]
    public void ShowsAndHidesTheRules()
    {
        Assert.Contains("Rules: Fly with ZQSD", Play("click rules"));
        Assert.DoesNotContain("Rules:", Play("click close"));
        Assert.Equal(2, Played("click"));
    }

    [Fact]
    public void Quits()
    {
        Play("click quit");
        Assert.True(Application.quitting);
        Assert.Equal(1, Played("click"));
    }

    [Fact]
    public void PausesAndResumes()
    {
        Play("click play", "Z 70", "Z+X 1");
        // At time scale 0 the ten frames have zero delta time, so the ship stays at y 4.26,
        // physics does not step and the thrusters stay on.
        string paused = Play("click pause", "Z+X 10");
        Assert.StartsWith("Game scene, time scale 0, buttons: resume menu quit", paused);
        Assert.Contains("PauseText: Paused", paused);
        Assert.Contains("Ship at (0.00, 4.26), rotation 0, on: thrusters\n", paused);
        foreach (string hidden in new[] { "Money", "IntroText", "ActionText", "DialogText", "PauseButton" }) Assert.DoesNotContain(hidden, paused);
        string resumed = Play("click resume");
        Assert.StartsWith("Game scene, time scale 1, buttons: pause", resumed);
        Assert.Contains("Money: 0", resumed);
        Assert.Contains("IntroText", resumed);
        Assert.DoesNotContain("ActionText", resumed);
        Assert.DoesNotContain("DialogText", resumed);
        // Physics kept the zone pair through the pause, so the first frame after resuming sends
        // OnTriggerStay2D and the prompt returns.
        Assert.Contains("DialogText: Press X to mine", Play("- 1"));
    }

    [Fact]
    public void IntroTextFadesAfterThreeSeconds()
    {
        // 145 frames are 2.9 s of game time at 0.02 s each, still before any fade; 55 more make 4
        // s, where alpha is expected near one half.
        Assert.DoesNotContain("alpha", Play("click play", "- 145"));
        Play("- 55");
        Assert.InRange(Find<Text>("IntroText").color.a, 0.48f, 0.51f);
    }

    [Theory]
    [InlineData("Z", 0, 0, 0.6)]
    [InlineData("Q", 90, -0.6, 0)]
    [InlineData("S", 180, 0, -0.6)]
    [InlineData("D", 270, 0.6, 0)]
    [InlineData("Z+Q", 45, -0.6, 0.6)]
    [InlineData("Q+S", 135, -0.6, -0.6)]
    [InlineData("S+D", 225, 0.6, -0.6)]
    [InlineData("D+Z", 315, 0.6, 0.6)]
    [InlineData("UpArrow+LeftArrow", 45, -0.6, 0.6)]
    public void FliesOnZqsdAndTheArrows(string keys, int rotation, double x, double y)
    {
        string flying = Play("click play", keys + " 10");
        // Ten frames are expected to move the ship 0.6 along each held axis, so a diagonal covers
        // 0.6 on both.
        Assert.Contains(FormattableString.Invariant($"Ship at ({x:0.00}, {y:0.00}), rotation {rotation}, on: music motor thrusters\n"), flying);
        Assert.Contains("on: music\n", Play("- 1"));
    }

    [Fact]
    public void ShowsTheMiningPromptInsideTheZone()
    {
        Assert.Contains("DialogText: Press X to mine", Play("click play", "Z 70"));
        Assert.DoesNotContain("DialogText", Play("S 20"));
    }

    [Fact]
    public void MinesWithX()
    {
        AsteroidScript asteroid = FlyTo("Z 70", "Asteroid1", 2);
        float stock = asteroid.ressourceAmount;
        string mining = Play("X 10");
        // Ten held frames at power 2 take 40 from the stock and add 40 to the hold, with one
        // mining sound.
        Assert.Equal(stock - 40, asteroid.ressourceAmount, 0.01);
        Assert.Contains("Cargo: 40/10000", mining);
        Assert.Contains($"ActionText: There are {(int)asteroid.ressourceAmount} ressources left in this asteroid.", mining);
        Assert.Contains("on: music mining\n", mining);
        Assert.Equal(1, Played("mining"));
        string released = Play("- 1");
        Assert.DoesNotContain("ActionText", released);
        Assert.Contains("on: music\n", released);
    }

    [Fact]
    public void MiningStopsWithNothingAhead()
    {
        // Turning left with X held points the ray away from the asteroid, so mining stops.
        string turned = Play("click play", "Z 70", "X 5", "Q+X 1");
        Assert.DoesNotContain("ActionText", turned);
        Assert.Contains("on: music motor thrusters\n", turned);
    }

    [Fact]
    public void AFullHoldStopsAtItsSize()
    {
        AsteroidScript asteroid = FlyTo("Q 70", "Asteroid3", 3);
        float stock = asteroid.ressourceAmount;
        // At power 3, 1667 frames would take 10 002, so the hold stops at 10 000; 33 more frames
        // take nothing and stop the mining sound.
        Assert.Contains("Cargo: 10000/10000", Play("X 1667"));
        string full = Play("X 33");
        Assert.Equal(stock - 10000, asteroid.ressourceAmount, 1.0);
        Assert.Contains("on: music\n", full);
        asteroid.ressourceAmount = 2.5f;
        Assert.Contains("Cargo: 10000/10000", Play("X 1"));
    }

    [Fact]
    public void ADrainedAsteroidIsDestroyed()
    {
        FlyTo("Z 70", "Asteroid1", 1).ressourceAmount = 3.5f;
        // At power 1 one frame leaves 1.5 of 3.5, shown as 1 with the singular wording; the next
        // frame drains the rest and the hold shows 3.
        Assert.Contains("ActionText: There is 1 ressource left in this asteroid.", Play("X 1"));
        string drained = Play("X 1", "- 1");
        Assert.DoesNotContain("Asteroid1", drained);
        Assert.DoesNotContain(Engine.objects, o => o.name == "AsteroidZone1");
        Assert.Contains("Cargo: 3/10000", drained);
        Assert.Equal(1, Played("destroy"));
        Find<AsteroidScript>("Asteroid2").ressourceAmount = 0;
        Assert.DoesNotContain("Asteroid2", Play("- 1"));
    }

    [Fact]
    public void ShowsTheStationPromptInsideItsZone()
    {
        Play("click play");
        Find<PlayerScript>("Ship").mineralPrice = 4;
        Assert.Contains("DialogText: Press V to sell (4$/mineral) | Press K to upgrade Cargo (10 000$) | Press L to upgrade Laser (10 000$) | Press M to upgrade selling price (10 000$)\n", Play("D 110"));
        Find<PlayerScript>("Ship").mineralPrice = 5;
        Assert.Contains("Press V to sell (5$/mineral)", Play("- 1"));
        Assert.DoesNotContain("DialogText", Play("Q 20"));
    }

    [Fact]
    public void SellsTheHoldAtTheStation()
    {
        Play("click play", "Z 70", "X 10", "- 1", "S 70");
        Find<PlayerScript>("Ship").mineralPrice = 3;
        string sold = Play("D 110", "V 1");
        // 60 at price 3 means the ten mining frames at the starting power carried 20.
        Assert.Contains("Money: 60\n", sold);
        Assert.Contains("Cargo: 0/10000", sold);
        // "- 1" releases V so the second press counts; selling an empty hold leaves the money
        // unchanged and plays no second sell sound.
        Assert.Contains("Money: 60\n", Play("- 1", "V 1"));
        Assert.Equal(1, Played("sell"));
    }

    [Theory]
    [MemberData(nameof(Upgrades))]
    public void BuysAnUpgradeWithTenThousand(string key, string what, string bar)
    {
        EarnAtTheStation(1, 1);
        string bought = Play(key + " 1");
        Assert.Contains($"ActionText: You upgraded {what} !", bought);
        Assert.Contains("Money: 0\n", bought);
        Assert.Contains(bar + ": width 20", bought);
        Assert.Equal(1, Played("upgrade"));
        Assert.Contains("ActionText: You do not have enough money", Play("- 1", key + " 1"));
        Assert.Equal(1, Played("denied"));
        // The message stays for 145 frames, 2.9 s, and is gone within 5 more, by 3 s.
        Assert.Contains("ActionText", Play("- 145"));
        Assert.DoesNotContain("ActionText", Play("- 5"));
        if (key == "K") Assert.Contains("Cargo: 0/15000", bought);
    }

    [Theory]
    [MemberData(nameof(Upgrades))]
    public void UpgradesStopAtLevelTen(string key, string what, string bar)
    {
        EarnAtTheStation(10, 10);
        // Each press is followed by "- 1", since GetKeyDown only sees a key not held in the frame
        // before; nine presses reach level 10.
        Play(Enumerable.Repeat(new[] { key + " 1", "- 1" }, 9).SelectMany(l => l).ToArray());
        string money = Play("- 1").Split('\n')[1];
        string denied = Play(key + " 1");
        Assert.Contains($"ActionText: You already upgraded {what} to its maximum", denied);
        Assert.Contains(money, denied);
        Assert.Contains(bar + ": width 100", denied);
    }

    [Fact]
    public void ShowsTheHud()
    {
        string hud = Play("click play", "- 1");
        Assert.Contains("Money: 0\n  Cargo: 0/10000\n  StarBarCargo: width 10\n  StarBarEco: width 10\n  StarBarLaser: width 10\n", hud);
        Find<PlayerScript>("Ship").laserPower = 4;
        Find<PlayerScript>("Ship").mineralPrice = 7;
        hud = Play("- 1");
        // Each bar is 10 wide per level, so power 4 gives 40 and price 7 gives 70.
        Assert.Contains("StarBarEco: width 70", hud);
        Assert.Contains("StarBarLaser: width 40", hud);
    }
}
