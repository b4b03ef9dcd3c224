/*
 * Checks the monster's patrol and chase and the five security feeds on a fresh Level. The
 * constructor only gathers Feed1 to Feed5 and does not wait first. The agent's speed, turn rate
 * and destination show which mode it is in. The Wall's active state decides whether the monster
 * can see the player, and the player's position decides whether the feeds show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Jobs 11 and 12: the monster and the security feeds.
public class MonsterTests
{
    readonly Level level = new Level();
    readonly GameObject[] feeds;

    public MonsterTests()
    {
        feeds = Enumerable.Range(1, 5).Select(n => level.Find("Feed" + n)).ToArray();
    }

    [Fact]
    public void TheMonsterPatrolsWhileTheWallBlocksItsSightAndRunsAtThePlayerWhenNot()
    {
        var agent = level.Find("Monster").GetComponent<NavMeshAgent>();
        var player = level.Find("Player").transform;
        var points = Enumerable.Range(1, 5).Select(n => level.Find("Point" + n).transform).ToArray();
        var spots = points.Select(point => point.position).ToArray();
        level.Run("wait 0.1");
        // While patrolling, the agent moves at 3 units per second and turns at 180 degrees per
        // second, heading for one of the five Point spots.
        Assert.Equal(3, agent.speed);
        Assert.Equal(180, agent.angularSpeed);
        Assert.Contains(agent.destination, spots);
        // With the Wall gone, the monster sees the player and switches to 15 and 300, heading for
        // the player's position.
        level.Find("Wall").SetActive(false);
        level.Run("wait 0.1");
        Assert.Equal(15, agent.speed);
        Assert.Equal(300, agent.angularSpeed);
        Assert.Equal(player.position, agent.destination);
        // The chase moves the monster's own target, and every patrol spot stays where it was.
        Assert.Equal(spots, points.Select(point => point.position));
    }

    [Fact]
    public void EveryFeedShowsOnceAfterASecondThenTheMonstersZoneWhileThePlayerIsInTheOffice()
    {
        level.Run("wait 0.9");
        bool allShown = false;
        // Twelve frames of 0.0167 seconds cover about 1.1 to 1.1 seconds after the start. At some
        // frame in that span all five feeds must be active together, and by the end only Feed3,
        // the monster's zone, stays on.
        for (int frame = 0; frame < 12; frame++)
        {
            level.Run("wait 0.0167");
            allShown |= feeds.All(feed => feed.activeSelf);
        }
        Assert.True(allShown);
        Assert.Equal(new[] { false, false, true, false, false }, feeds.Select(feed => feed.activeSelf));
    }

    [Fact]
    public void TheFeedsStayHiddenWhileThePlayerIsOutsideTheOffice()
    {
        // 1.4 seconds of walking forward takes the player out of the office, so no feed is active
        // at any point.
        level.Run("hold w", "wait 1.4");
        Assert.DoesNotContain(feeds, feed => feed.activeSelf);
    }
}
