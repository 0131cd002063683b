/*
 * Runs the whole program with scripted commands and checks what it prints. Run feeds the lines to
 * Program.Main through a redirected console and cuts the output into screens, one per command,
 * each ending at its status line; Number pulls one reading out of a screen. Each run starts from a
 * fresh scene, since LoadScene clears objects and pending coroutines, but Engine.time and
 * Screen.sleepTimeout carry over between runs.
 */
using System.Numerics;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CannonTests
{
    static string[] Run(string lines)
    {
        var output = new StringWriter();
        Console.SetIn(new StringReader(lines));
        Console.SetOut(output);
        Program.Main();
        // The lookbehind keeps each status line with the output before it; anything printed by the
        // startup frame lands in screens[0].
        return Regex.Split(output.ToString(), @"(?<=enabled: \w+)\n");
    }

    /// <summary>
    /// With no match the group is empty and float.Parse throws, failing the test.
    /// </summary>
    static float Number(string screen, string pattern) => float.Parse(Regex.Match(screen, pattern).Groups[1].Value);

    [Fact]
    public void ShootButtonFiresOnceEveryTwoSecondsAndKeepsTheShotSettings()
    {
        // Set by hand because the static value survives earlier runs.
        Screen.sleepTimeout = 0;
        // Commands 2, 4, 6 and 8 are the shoots; each wait 1 with its trailing frame advances 1.02
        // s.
        var screens = Run("power 500\nweight 10\nshoot\nweight 30\nshoot\nwait 1\nshoot\nwait 1\nshoot\n");
        Assert.Equal(-1, Screen.sleepTimeout);
        Assert.Matches(@"sound: cannon, volume[^\n]*\nanimation: cannon", screens[2]);
        Assert.Contains("Gunpowder:   50.0 g\nWeight:   10.00 Kg\npanels: none; camera: main camera; target view: 200; shoot button enabled: False", screens[2]);
        Assert.Contains("Weight: 30.00 Kg", screens[4]);
        Assert.Contains("Weight:   10.00 Kg", screens[4]);
        Assert.DoesNotContain("animation", screens[4] + screens[6]);
        Assert.Contains("enabled: True", screens[7]);
        Assert.Contains("animation: cannon", screens[8]);
        Assert.Contains("Weight:   30.00 Kg", screens[8]);
        Assert.Equal(2, GameObject.all.Count(g => g.activeSelf && g.GetComponent<CannonBall>() != null));
    }

    [Fact]
    public void SpaceKeyFiresOnEveryPress()
    {
        var screens = Run("space\nspace\n");
        Assert.All(screens[..2], screen => Assert.Contains("animation: cannon", screen));
    }

    [Fact]
    public void FlightIntoTheMetalWallReportsSpeedEnergyAndSound()
    {
        var screens = Run("power 500\nweight 20\naim -10 0\nshoot\nwait 3\npower 6000\nshoot\nwait 1\n");
        // 500 over 20 is 25 m/s, which is 90 km/h; the measured speed may fall up to 0.5 below.
        Assert.InRange(Number(screens[4], @"Max Speed: +([\d.]+) km/h"), 500 / 20 * 3.6f - .5f, 500 / 20 * 3.6f);
        var energy = Number(screens[4], @"Impact Energy: +(\d+) J");
        // Half of 20 times 25 squared is 6250 J, with up to 3 % lost.
        Assert.InRange(energy, .97f * .5f * 20 * 25 * 25, .5f * 20 * 25 * 25);
        // At 6250 J the expected volume is 2 × 20 × 6250 / 600000, about 0.42.
        Assert.Equal(2 * 20 * energy / 600000, Number(screens[4], @"sound: cannon ball, volume ([\d.]+)"), .01f);
        Assert.Contains("sound: cannon ball, volume 1.00", screens[7]);
    }

    [Fact]
    public void FlightIntoACratePlaysItsSoundOnceWhilePlaying()
    {
        var screens = Run("weight 4\npower 100\naim -10 34\nshoot\nspace\nwait 2\nweight 20\npower 500\nspace\nwait 2\n");
        var sounds = string.Join("\n", screens).Split('\n').Where(line => line.Contains("crate")).ToArray();
        Assert.Equal(2, sounds.Length);
        // 4 × 4 × 25 × 25 / 40000 is 0.25.
        Assert.Equal(4 * 4 * 25 * 25 / 40000f, Number(sounds[0], @"right crate, volume ([\d.]+)"), .02f);
        Assert.Equal("sound: right crate, volume 1.00", sounds[1]);
    }

    [Fact]
    public void CannonOptionsSetGunpowderWeightAndAim()
    {
        // The slider clamps 7000 to 6000.
        var screens = Run("power 7000\nweight 10\npower 7000\naim -30 20\npower 6000\nshoot\n");
        Assert.Contains("Gunpowder: 600.0 g", screens[0]);
        Assert.Contains("Weight: 10.00 Kg", screens[1]);
        Assert.Contains("Gunpowder: 500.0 g", screens[2]);
        Assert.Contains("Vertical: 30°\nHorizontal: 20°", screens[3]);
        var velocity = GameObject.all.First(g => g.activeSelf && g.GetComponent<CannonBall>() != null).GetComponent<Rigidbody>().velocity;
        Assert.True(Vector3.Distance(new(.296f, .5f, .814f), Vector3.Normalize(velocity)) < .01f);
    }

    [Fact]
    public void ScreenControlsToggleCycleResizeAndResetRestoresAll()
    {
        // The unknown start command only runs a frame, giving a baseline screen that reset must
        // reproduce exactly.
        var screens = Run("start\noptions\ndetails\noptions\noptions\nview\nview\nbig\nsmall\noptions\nview\nbig\nweight 10\nreset\npower 9000\n");
        Assert.Contains("panels: cannon options;", screens[1]);
        Assert.Contains("panels: last shot details;", screens[2]);
        Assert.Contains("panels: cannon options;", screens[3]);
        Assert.Contains("panels: none; camera: main camera; target view: 200", screens[4]);
        Assert.Contains("camera: side camera", screens[5]);
        Assert.Contains("camera: main camera; target view: 500", screens[7]);
        Assert.Contains("target view: 200", screens[8]);
        Assert.Equal(screens[0], screens[13]);
        Assert.Contains("Gunpowder: 600.0 g", screens[14]);
    }
}
