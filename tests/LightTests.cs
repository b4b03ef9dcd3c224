/*
 * Checks the lights and the effects tied to them on a fresh Level that has waited 0.1 seconds.
 * Each switch's state lives in GlobalVariables.switches. Tests force a break by writing false into
 * that array, then follow its effects: lever colour and height, isLightOn, fear and its bar and
 * tint, the flashlight and the ambient occlusion. A click on a switch mends it only from within
 * eight units.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs 1 to 4 and 7: light breaks, switch repair, fear, the frame-rate widget, flashlight and shadows.
public class LightTests
{
    readonly Level level = new Level();
    readonly GlobalVariables globals;

    public LightTests()
    {
        globals = level.Find("GlobalVariables").GetComponent<GlobalVariables>();
        level.Run("wait 0.1");
    }

    [Fact]
    public void ARandomSwitchBreaksBetweenTheShortestAndLongestDelay()
    {
        // The clock reads 19.9 seconds here and the light is still on. By 40.1 seconds at least
        // one switch has broken and the light is out, so a break falls between about 20 and 40
        // seconds.
        level.Run("wait 19.8");
        Assert.True(globals.isLightOn);
        level.Run("wait 20.2");
        Assert.Contains(false, globals.switches);
        Assert.False(globals.isLightOn);
    }

    [Fact]
    public void ABrokenSwitchDropsRedAndAClickWithinEightUnitsMendsIt()
    {
        var lever = level.Find("Lever3");
        // Writing false into the array stands in for a random break of the third switch.
        globals.switches[2] = false;
        level.Run("wait 0.6");
        Assert.Equal("Red", lever.GetComponent<MeshRenderer>().material.name);
        // A broken lever drops from y 1 to -1, and mending lifts it back.
        Assert.Equal(-1, lever.transform.position.y, 3);
        level.Run("click Switch3", "wait 0.6");
        Assert.Equal("Green", lever.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(1, lever.transform.position.y, 3);
        Assert.True(globals.isLightOn);
    }

    [Fact]
    public void AClickOnASwitchFurtherThanEightUnitsDoesNothing()
    {
        globals.switches[0] = false;
        level.Run("wait 0.6", "click Switch1", "wait 0.6");
        Assert.Equal("Red", level.Find("Lever1").GetComponent<MeshRenderer>().material.name);
        Assert.False(globals.switches[0]);
    }

    [Fact]
    public void FearGrowsOnlyInTheDarkAndPastAHalfTintsTheView()
    {
        // The profile keeps AmbientOcclusion at slot 0 and ChromaticAberration at slot 1.
        var aberration = level.Find("PostProcess").GetComponent<PostProcessVolume>().profile.settings[1] as ChromaticAberration;
        level.Run("wait 1");
        Assert.Equal(0, globals.fear);
        globals.switches[0] = false;
        level.Run("wait 1");
        // One second of darkness adds 1/200, about 0.005. The bar's fill copies the fear value,
        // and the tint stays at 0 below one half.
        Assert.Equal(1 / 200f, globals.fear, 3);
        Assert.Equal(globals.fear, level.Find("FearBar").GetComponent<Image>().fillAmount);
        Assert.Equal(0, aberration.intensity.value);
        // A fear value of 0.75, past one half, is expected to give a tint of about 0.5.
        globals.fear = 0.75f;
        level.Run("wait 0.1");
        Assert.Equal(0.5f, aberration.intensity.value, 2);
    }

    [Fact]
    public void F3ShowsTheFrameRateAndF3AgainHidesIt()
    {
        var widget = level.Find("FpsText").GetComponent<Text>();
        level.Run("press f3");
        Assert.Equal("FPS 60", widget.text);
        level.Run("press f3");
        Assert.Equal("", widget.text);
    }

    [Fact]
    public void TheFlashlightAndShadowsBlendOverHalfASecondWhenTheLightsGoOffAndOn()
    {
        var light = level.Find("Flashlight").GetComponent<Light>();
        var occlusion = level.Find("PostProcess").GetComponent<PostProcessVolume>().profile.settings[0] as AmbientOcclusion;
        // With the lights on, the flashlight is 0.2 and occlusion is 0.45. In the dark they reach
        // 0.4 and 0.45 + Screen.height/1400, for example 1.45 at a height of 1400.
        Assert.Equal(0.2f, light.intensity, 3);
        Assert.Equal(0.45f, occlusion.intensity.value, 3);
        globals.switches[2] = false;
        level.Run("wait 0.25");
        Assert.Equal(0.25f, light.intensity, 2);
        level.Run("wait 0.3");
        Assert.Equal(0.4f, light.intensity, 3);
        Assert.Equal(0.45f + Screen.height / 1400f, occlusion.intensity.value, 3);
        level.Run("click Switch3", "wait 0.6");
        Assert.Equal(0.2f, light.intensity, 3);
        Assert.Equal(0.45f, occlusion.intensity.value, 3);
    }
}
