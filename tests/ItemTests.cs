/*
 * Checks picking up, dropping and throwing items, and the shelf drawer, on a fresh Level that has
 * waited 0.1 seconds. Tests read the held state from GlobalVariables.handItem and read the item's
 * material name ("Hand" while held, "Usual" otherwise) through the Material helper. Distance
 * decides what a click does. A far item cannot be taken, and the shelf opens only from within
 * seven units.
 */
using UnityEngine;
using Xunit;

// Jobs 8 and 9: items taken, dropped and thrown, and the shelf's drawer.
public class ItemTests
{
    readonly Level level = new Level();
    readonly GlobalVariables globals;
    readonly Transform rubbish;
    readonly Transform shelf;

    public ItemTests()
    {
        globals = level.Find("GlobalVariables").GetComponent<GlobalVariables>();
        rubbish = level.Find("Rubbish").transform;
        shelf = level.Find("Shelf").transform;
        level.Run("wait 0.1");
    }

    /// <summary>
    /// Gives the material name on the named object's MeshRenderer, which the tests use as the
    /// marker for held or not held.
    /// </summary>
    string Material(string name) => level.Find(name).GetComponent<MeshRenderer>().material.name;

    [Fact]
    public void AnItemFliesToTheHandFollowsItIsDroppedWithEAndThrownWithAClick()
    {
        var itemPlace = level.Find("ItemPlace").transform;
        // After 0.25 seconds the rubbish sits at ItemPlace's x and z, at height 4.3. After a
        // 45-unit mouse turn it faces 135 degrees, so it follows the hand as the player turns.
        level.Run("click Rubbish", "wait 0.25", "mouse 45 0");
        Assert.Equal("Hand", Material("Rubbish"));
        Assert.Equal(itemPlace.position.x, rubbish.position.x, 3);
        Assert.Equal(4.3f, rubbish.position.y, 3);
        Assert.Equal(itemPlace.position.z, rubbish.position.z, 3);
        Assert.Equal(135, rubbish.eulerAngles.y, 2);
        level.Run("press e");
        Assert.Equal("Usual", Material("Rubbish"));
        Assert.False(globals.handItem);
        // Straight after the click on the Wall, nothing is thrown yet: the velocity is 0 and
        // ItemPlace is pulled back below local x 0.5.
        level.Run("click Rubbish", "wait 0.3", "click Wall");
        Assert.Equal(0, rubbish.GetComponent<Rigidbody>().velocity.x);
        Assert.True(itemPlace.localPosition.x < 0.5f);
        // 0.15 seconds later the item leaves at 20 units per second along x, ItemPlace is back at
        // 0.5, and the rubbish counts as no longer held.
        level.Run("wait 0.15");
        Assert.Equal(20, rubbish.GetComponent<Rigidbody>().velocity.x, 3);
        Assert.Equal(0.5f, itemPlace.localPosition.x, 3);
        Assert.Equal("Usual", Material("Rubbish"));
    }

    [Fact]
    public void AFarItemOrASecondItemIsNotTaken()
    {
        // SmokeGrenade is too far from the start point, so the first click takes nothing.
        level.Run("click SmokeGrenade", "wait 0.3");
        Assert.False(globals.handItem);
        // The second click on SmokeGrenade comes while the rubbish is already in hand, so the
        // grenade stays at z 9 and does not count as held.
        level.Run("click Rubbish", "wait 0.3", "hold w", "wait 1", "release w", "click SmokeGrenade", "wait 0.3");
        Assert.Equal(9, level.Find("SmokeGrenade").transform.position.z);
        Assert.Equal("Usual", Material("SmokeGrenade"));
    }

    [Fact]
    public void AClickOnTheShelfThrowsNothing()
    {
        level.Run("click Rubbish", "wait 0.3", "hold w", "wait 0.5", "release w", "click Shelf", "wait 0.3");
        Assert.True(globals.handItem);
        Assert.Equal("Hand", Material("Rubbish"));
    }

    [Fact]
    public void AClickWithinSevenUnitsSlidesTheDrawerOutAndTheNextBack()
    {
        // Half a second of walking brings the player within seven units. The drawer slides from z
        // 4 to 2 over 0.5 seconds, so at 0.25 seconds it is somewhere between 2.5 and 3.5.
        level.Run("hold w", "wait 0.5", "release w", "click Shelf", "wait 0.25");
        Assert.InRange(shelf.position.z, 2.5f, 3.5f);
        level.Run("wait 0.25");
        Assert.Equal(2, shelf.position.z, 3);
        level.Run("click Shelf", "wait 0.5");
        Assert.Equal(4, shelf.position.z, 3);
    }

    [Fact]
    public void AClickOnTheShelfFromFurtherThanSevenUnitsMovesNothing()
    {
        level.Run("click Shelf", "wait 0.5");
        Assert.Equal(4, shelf.position.z);
    }
}
