/*
 * Checks mouse look and WASD walking on a fresh Level that has waited 0.1 seconds, by reading the
 * transforms of the player and the camera. The player turns left and right while the camera
 * pitches up and down. The tests work back from the expected angles, distances and bob heights
 * after scripted mouse moves, key holds and waits.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5 and 6: looking and walking.
public class PlayerTests
{
    readonly Level level = new Level();
    readonly Transform player;
    readonly Transform camera;

    public PlayerTests()
    {
        player = level.Find("Player").transform;
        camera = level.Find("Camera").transform;
        level.Run("wait 0.1");
    }

    [Fact]
    public void MouseXTurnsThePlayerAndMouseYPitchesTheCameraWithTheCursorLocked()
    {
        level.Run("mouse 10 5");
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // A mouse move of (10, 5) gives a yaw of 20 and a camera x angle of 350, that is -10. So
        // each unit turns 2 degrees, and positive Y pitches upward.
        Assert.Equal(20, player.eulerAngles.y, 2);
        Assert.Equal(20, camera.eulerAngles.y, 2);
        Assert.Equal(350, camera.eulerAngles.x, 2);
    }

    [Fact]
    public void ThePitchStopsAtMinus90And100Degrees()
    {
        // At 2 degrees per unit, 60 asks for 120 degrees upward, which stops at 100, so forward.z
        // is cos 100°. Then -200 asks for 400 degrees downward and stops at straight down, where
        // forward.y is -1.
        level.Run("mouse 0 60");
        Assert.Equal(MathF.Cos(100 * MathF.PI / 180), camera.forward.z, 3);
        level.Run("mouse 0 -200");
        Assert.Equal(-1, camera.forward.y, 3);
    }

    [Fact]
    public void WASDWalkAlongTheFacingAtSpeedAndTheCameraBobsOnlyWhileMoving()
    {
        var still = camera.localPosition;
        level.Run("wait 0.5");
        Assert.Equal(still, camera.localPosition);
        // The 45-unit turn faces the player along +x. One second on w moves him 5 along x, and one
        // second on a moves him 5 along +z, which is his left. His height stays at 2.72.
        level.Run("mouse 45 0", "hold w", "wait 1", "release w", "hold a", "wait 1", "release a");
        Assert.Equal(5, player.position.x, 2);
        Assert.Equal(5, player.position.z, 2);
        Assert.Equal(2.72f, player.position.y, 3);
        Assert.NotEqual(still, camera.localPosition);
    }

    [Theory]
    [InlineData("w,left shift", 10)]
    [InlineData("s,left shift", -5)]
    [InlineData("w,left ctrl", 5 / 3f)]
    [InlineData("w,left shift,left ctrl", 5 / 3f)]
    public void ShiftSprintsForwardAndCtrlWalksSlowlyWinningOverShift(string keys, float distance)
    {
        level.Run(keys.Split(',').Select(key => "hold " + key).Append("wait 1").ToArray());
        Assert.Equal(distance, player.position.z, 2);
    }

    [Fact]
    public void TheCameraBobsMoreWhileSprinting()
    {
        float Bob(string key)
        {
            float most = 0;
            level.Run("hold " + key);
            for (int frame = 0; frame < 60; frame++)
            {
                level.Run("wait 0.0167");
                // The camera rests at a local y of 0.61, so the bob is the largest distance from
                // that height over about one second.
                most = MathF.Max(most, MathF.Abs(camera.localPosition.y - 0.61f));
            }
            return most;
        }
        // Walking bobs between 0.01 and 0.023, and sprinting bobs more, between 0.03 and 0.051.
        // The second call keeps w held, so shift is added on top of forward walking.
        Assert.InRange(Bob("w"), 0.01f, 0.023f);
        Assert.InRange(Bob("left shift"), 0.03f, 0.051f);
    }
}
