/*
 * Checks hiding in the cupboard by driving a fresh Level with scripted commands and reading the
 * player's transform and the Cupboard's flags. The constructor finds the player and cupboard, then
 * waits 0.1 seconds before any test acts. One click moves the player in, the next brings him out.
 * Clicks made while he is moving are ignored, the doors swing and close again, and the cupboard
 * raises a trigger flag that lasts one physics step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 10: hiding in the cupboard.
public class CupboardTests
{
    readonly Level level = new Level();
    readonly Transform player;
    readonly Cupboard cupboard;

    public CupboardTests()
    {
        player = level.Find("Player").transform;
        cupboard = level.Find("Cupboard").GetComponent<Cupboard>();
        level.Run("wait 0.1");
    }

    [Fact]
    public void AClickHidesThePlayerTurnedAroundAndTheNextBringsHimOut()
    {
        // The walking and turning sent while he is hidden must not move him off (6, 3) or change
        // rotX from -180, so input is expected to be locked while he is inside.
        level.Run("click Cupboard", "hold w", "mouse 10 0", "wait 0.1", "release w", "wait 0.3");
        Assert.Equal(6, player.position.x, 3);
        Assert.Equal(3, player.position.z, 3);
        Assert.Equal(-180, player.GetComponent<Player>().rotX, 3);
        // The second click brings him back to z 0 at the same x, and isEnded records that the hide
        // has run to its end.
        level.Run("click Cupboard", "wait 0.3");
        Assert.Equal(6, player.position.x, 3);
        Assert.Equal(0, player.position.z, 3);
        Assert.True(cupboard.isEnded);
    }

    [Fact]
    public void ClicksDuringTheMotionAreIgnored()
    {
        // The second click comes while he is still moving in, so after 0.4 seconds he is only
        // inside, at z 3, and not on his way back out.
        level.Run("click Cupboard", "click Cupboard", "wait 0.4");
        Assert.True(cupboard.playerInCupboard);
        Assert.Equal(3, player.position.z, 3);
    }

    [Fact]
    public void TheDoorsTurnOnTheirHingesAndShutWhereTheyStarted()
    {
        var doors = new[] { level.Find("Door1").transform, level.Find("Door2").transform };
        var starts = doors.Select(door => door.position).ToArray();
        float Moved(int i) => Distance(doors[i].position, starts[i]);
        for (int click = 0; click < 2; click++)
        {
            level.Run("click Cupboard");
            // 25 frames of 0.0167 seconds is about 0.42 seconds per click. Each frame, a door may
            // be at most 1.11 units from where it started, which bounds the swing about its hinge.
            for (int frame = 0; frame < 25; frame++)
            {
                level.Run("wait 0.0167");
                Assert.InRange(Moved(0), 0, 1.11f);
                Assert.InRange(Moved(1), 0, 1.11f);
            }
        }
        // After both clicks, each door must be back within 0.001 of its starting position.
        Assert.InRange(Moved(0), 0, 0.001f);
        Assert.InRange(Moved(1), 0, 0.001f);
    }

    [Fact]
    public void StandingInTheTriggerFlagsTheCupboardForThatFrame()
    {
        // The probe sits on the Player object, so its OnTriggerStay sees checkingForClick in the
        // same step that the trigger sets it.
        var probe = level.Find("Player").AddComponent<TriggerProbe>();
        probe.cupboard = cupboard;
        level.Run("click Cupboard", "wait 0.5");
        Assert.True(probe.sawFlag);
        // By now the flag is false again, so it is cleared after the step that set it rather than
        // held.
        Assert.False(cupboard.checkingForClick);
    }

    /// <summary>
    /// Euclidean distance, written out component by component.
    /// </summary>
    static float Distance(Vector3 a, Vector3 b) => System.MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

    // Sees the cupboard's flag right after the player's own trigger call in the same physics step.
    class TriggerProbe : MonoBehaviour
    {
        public Cupboard cupboard;
        public bool sawFlag;

        void OnTriggerStay(Collider other)
        {
            // The |= keeps sawFlag true once any step has shown the flag, even after it clears.
            sawFlag |= cupboard.checkingForClick;
        }
    }
}
