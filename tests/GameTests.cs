/*
 * Plays the game through Program.Start and text commands (walking, key presses, frame waits,
 * camera-relative clicks, dropdown picks, button) and then checks scene objects, component fields
 * and console output. The helpers find objects by type or tag, repeat a command until a condition
 * holds, turn world points into click offsets and capture what the game prints. Scene state,
 * SceneTransition's static field and Console.Out are all process-wide, so parallel tests are
 * turned off for the assembly and each test calls Start to begin a fresh session.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays scene 0 as the example builds it, through input and frames.
public class GameTests
{
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    static int SceneIndex => SceneManager.GetActiveScene().buildIndex;
    static T Find<T>() where T : Object => Object.FindFirstObjectByType<T>();
    /// <summary>
    /// Upper edge of the tagged object's 2D collider, the height a standing player is measured
    /// from.
    /// </summary>
    static float Top(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Collider2D>().bounds.max.y;

    // A new play session, as a new process would start it.
    static void Start()
    {
        // Static fields outlive scene loads and Program.Start, so the exit recorded by an earlier
        // test would otherwise carry into this session.
        typeof(SceneTransition).GetField("lastExit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        Program.Start();
    }

    static void Until(string command, Func<bool> done, Action each = null)
    {
        // At most 500 commands run; done is checked before each one, so nothing runs if it already
        // holds, and the final assert fails the test when the limit is reached first.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Program.Command(command);
            // Runs after every command, which lets a caller check something at each step.
            each?.Invoke();
        }
        Assert.True(done());
    }

    static void Click(Vector3 world)
    {
        // The click command takes offsets from the camera, so a world point (12, 3) with the
        // camera at (10, 0) is sent as "click 2 3".
        Vector3 camera = Find<Camera>().transform.position;
        Program.Command($"click {world.x - camera.x} {world.y - camera.y}");
    }

    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Everything the action writes to the console goes into the StringWriter until the old
        // writer is put back.
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    static void PickUpMask()
    {
        // Clicking from the start position leaves the mask in place, so the player walks close
        // first.
        Program.Command("right 10");
        Click(Find<MaskPickupClickable>().transform.position);
    }

    [Fact]
    public void HoldingRightWalksOnTheFloorAndLeftTurnsBack()
    {
        Start();
        // Not the scene load's 0.1, so the walk's own snap shows.
        Player.GetComponent<PlayerMovement>().safeOffset = 0.3f;
        float start = Player.position.x;
        Program.Command("right 10");
        Assert.True(Player.position.x > start);
        // Expected height is the floor top plus the offset set above, compared to four decimals.
        Assert.Equal(Top("Floor") + Player.GetComponent<PlayerMovement>().safeOffset, Player.position.y, 4);
        // A positive x scale faces right; after walking left it must turn negative.
        Assert.True(Player.localScale.x > 0f);
        Assert.True(Player.GetComponent<Animator>().GetFloat("Speed") > 0f);

        float right = Player.position.x;
        Program.Command("left 10");
        Assert.True(Player.position.x < right);
        Assert.True(Player.localScale.x < 0f);
    }

    [Fact]
    public void ClickingTheSignPrintsItsTextAndEmptyGroundNothing()
    {
        Start();
        Interactable sign = Find<Interactable>();
        Assert.Contains(sign.interactionText, Printed(() => Click(sign.transform.position)));
        // A click on empty ground must print nothing at all.
        Assert.Equal("", Printed(() => Click(new Vector3(1f, 3f, 0f))));
    }

    [Fact]
    public void TheMaskIsPickedUpOnlyFromCloseAndCanBePutOnAtOnce()
    {
        Start();
        MaskPickupClickable mask = Find<MaskPickupClickable>();
        PlayerEquip equip = Player.GetComponent<PlayerEquip>();
        Click(mask.transform.position);
        Assert.False(equip.hasMask);
        Assert.True(mask != null);

        PickUpMask();
        Assert.True(equip.hasMask);
        Assert.False(equip.isEquipped);
        // The test expects the same reference to compare equal to null once pickup has destroyed
        // the object.
        Assert.True(mask == null);

        Start();
        // A second session with auto-equip on must put the mask on during pickup, with no E press.
        Find<MaskPickupClickable>().autoEquipOnPickup = true;
        PickUpMask();
        Assert.True(Player.GetComponent<PlayerEquip>().isEquipped);
    }

    [Fact]
    public void EPutsTheMaskOnAndOffOnlyOnceItIsCarried()
    {
        Start();
        PlayerEquip equip = Player.GetComponent<PlayerEquip>();
        ScreenDarkener darkener = Find<ScreenDarkener>();
        Program.Command("press E");
        // Without the mask, E changes neither the equip flag nor the animation state.
        Assert.False(equip.isEquipped);
        Assert.Equal("Idle", equip.animator.currentState);

        PickUpMask();
        Program.Command("press E");
        Assert.Equal("PutOn_Mask", equip.animator.currentState);
        // Fifty frames let the put-on animation finish, leaving the darkener at the equipped value
        // and the animator back at Idle.
        Program.Command("wait 50");
        Assert.Equal(equip.equipDarkness, darkener.GetDarkness());
        Assert.Equal("Idle", equip.animator.currentState);

        Program.Command("press E");
        Assert.Equal("PutOff_Mask", equip.animator.currentState);
        Program.Command("wait 50");
        Assert.Equal(equip.unequipDarkness, darkener.GetDarkness());
    }

    [Fact]
    public void LerpDarknessFadesFromWhereItStandsToTheTarget()
    {
        Start();
        Program.Command("wait 1");
        ScreenDarkener darkener = Find<ScreenDarkener>();
        darkener.SetDarkness(10f);
        // A 1-second fade from 10 to 30; the test expects 25 frames to cover about half of it
        // (near 20) and 30 more to reach exactly 30.
        darkener.LerpDarkness(darkener, 30f, 1f);
        Program.Command("wait 25");
        Assert.InRange(darkener.GetDarkness(), 18f, 23f);
        Program.Command("wait 30");
        Assert.Equal(30f, darkener.GetDarkness());
    }

    [Fact]
    public void TheGhostShakesTheCameraOnceFliesLeftAndGoes()
    {
        Start();
        GhostJumpscare2D ghost = Find<GhostJumpscare2D>();
        Transform camera = Find<Camera>().transform;
        float ghostStart = ghost.transform.position.x;
        // The camera leaving y 0 marks the shake; once it is back at 0, the camera must follow the
        // player's x again.
        Until("right 1", () => camera.position.y != 0f);
        Until("wait 1", () => camera.position.y == 0f);
        Program.Command("wait 1");
        Assert.Equal(Player.position.x, camera.position.x);

        // Walking back through the ghost, which lingers where it stopped, scares no more.
        Until("left 1", () => Player.position.x < ghost.transform.position.x - 1f, () =>
        {
            // On each step back the ghost still exists and the camera stays still, so the shake
            // happens once.
            Assert.True(ghost != null);
            Assert.Equal(0f, camera.position.y);
        });
        // The ghost stops between travelDistance and one unit more left of where it began.
        Assert.InRange(ghost.transform.position.x, ghostStart - ghost.travelDistance - 1f, ghostStart - ghost.travelDistance);
        Until("wait 1", () => ghost == null);

        // A ghost that is blocked goes all the same.
        Start();
        ghost = Find<GhostJumpscare2D>();
        // With x frozen the ghost cannot fly, yet it must still be destroyed.
        ghost.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
        Program.Command("right 32");
        Until("wait 1", () => ghost == null);
    }

    [Fact]
    public void TheChaseZoneSpawnsAnEnemyThatCatchesAPlayerStandingStill()
    {
        Start();
        Until("right 1", () => Find<EnemyChaser>() != null);
        EnemyChaser enemy = Find<EnemyChaser>();
        float spawned = enemy.transform.position.x;
        // The enemy appears 4.5 to 5 units behind the player.
        Assert.InRange(spawned, Player.position.x - 5f, Player.position.x - 4.5f);

        CanvasGroup fade = Find<CameraFollow>().fadeCanvas;
        // Standing still, the catch shows as the fade canvas reaching full alpha, by which time
        // the enemy has moved right to within catchDistance.
        Until("wait 1", () => fade.alpha == 1f);
        Assert.True(enemy.transform.position.x > spawned);
        Assert.True(Player.position.x - enemy.transform.position.x <= enemy.catchDistance);

        // Leaving the zone and coming back spawns no second enemy.
        Object.Destroy(enemy.gameObject);
        // Leaving and re-entering the zone must spawn no second enemy.
        Program.Command("left 10");
        Program.Command("right 20");
        Assert.True(Find<EnemyChaser>() == null);
    }

    [Fact]
    public void TheBoundariesFadeOutAndLoadTheNextOrPreviousScene()
    {
        Start();
        SceneTransition transition = Player.GetComponent<SceneTransition>();
        Program.Command("left 40");
        Program.Command("wait 40");
        // Scene 0 has no lower build index; its left boundary must leave it loaded.
        Assert.Equal(0, SceneIndex);

        CanvasGroup fade = Find<CameraFollow>().fadeCanvas;
        Until("right 1", () => SceneIndex == 1);
        Assert.Equal(1f, fade.alpha);
        // The old scene's canvas ended at full alpha, while the newly loaded scene's own canvas
        // starts at 0.
        Assert.Equal(0f, Find<CameraFollow>().fadeCanvas.alpha);
        // Entering through the left edge places the player safeOffset right of LeftBoundary,
        // standing 0.1 above the floor.
        Assert.Equal(GameObject.FindGameObjectWithTag("LeftBoundary").transform.position.x + transition.safeOffset, Player.position.x, 4);
        Assert.Equal(Top("Floor") + 0.1f, Player.position.y, 4);

        Program.Command("wait 20");
        Until("left 1", () => SceneIndex == 0);
        Assert.Equal(GameObject.FindGameObjectWithTag("RightBoundary").transform.position.x - transition.safeOffset, Player.position.x, 4);
        // The player survives loads, so exactly one Player exists and it is the original object.
        Assert.Same(transition.gameObject, Assert.Single(GameObject.FindGameObjectsWithTag("Player")));
    }

    [Fact]
    public void TheDropdownSampleShowsThePicksOrAnError()
    {
        Start();
        Program.Command("select 1 2");
        Assert.StartsWith("Selected values:\n1 - 2\n", Program.Command("button"));
        Program.Command("select 1 -1");
        // A pick of -1 makes the button report an error instead of the values.
        Assert.StartsWith("Error: Please make a selection\n", Program.Command("button"));
    }
}
