/*
 * Plays each job of the game through Room. Every test starts from a scene rebuilt by the
 * constructor, drives whole steps of frames with held buttons, and checks the lines of Room.Screen
 * or GameController's flags and restrictions. The helpers stand Richard on an x coordinate and
 * touch what is there, read off queued dialogs, and walk the cabinet and oven panels option by
 * option. They also read the pushup key off the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's statics (instances, the scoreboard, the scene) are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game played on the example's scene, frames driven through the engine stand-in.</summary>
public class JobTests
{
    static readonly string[] directions = { "Up", "Down", "Left", "Right" };
    /// <summary>
    /// The ingredients are listed in the cabinet's option order, and Pick depends on that order.
    /// </summary>
    static readonly string[] ingredients = { "Flour", "Yeast", "Salt", "Sugar", "Sourdough" };

    static GameController Game => GameController.instance;

    public JobTests()
    {
        // xUnit creates a new instance for each test, so each test gets a freshly built scene and
        // new instances.
        Room.Load();
    }

    static List<string> Screen() => Room.Screen();

    /// <summary>
    /// Richard is set straight onto the row of things on y 0, for example x 4 for the cabinet.
    /// </summary>
    static void At(float x) => Player.instance.transform.position = new Vector3(x, 0, 0);

    /// <summary>Lets queued dialogs open, then reads them all.</summary>
    static void CloseDialogs()
    {
        Room.Step();
        // Each step presses Interact once, which turns one dialog line. The cap of 20 steps ends
        // the loop even if a dialog never closes.
        for (int i = 0; i < 20 && DialogController.instance.IsOpen(); i++)
        {
            Room.Step("Interact");
        }
    }

    static void Touch(float x)
    {
        At(x);
        Room.Step("Interact");
        CloseDialogs();
    }

    /// <summary>
    /// The list is in the order of directions and then Drunk, so its first entry is a direction
    /// whenever any direction is restricted.
    /// </summary>
    static string[] Restrictions() => directions.Append("Drunk").Where(Game.HasRestriction).ToArray();

    /// <summary>Picks these ingredients in the open cabinet, then leaves by Exit.</summary>
    static void Pick(params string[] picked)
    {
        // For each ingredient the helper presses Interact if that ingredient is wanted, then
        // Right. After five Rights the selector stands on Exit, and the final Interact leaves. For
        // example, Pick("Flour", "Salt") steps Interact, Right, Right, Interact, Right, Right,
        // Right, Interact.
        foreach (string ingredient in ingredients)
        {
            if (picked.Contains(ingredient))
            {
                Room.Step("Interact");
            }
            Room.Step("Right");
        }
        Room.Step("Interact");
    }

    [Fact]
    public void StartGameSharesTheFlagsWithTheScoreBoard()
    {
        Assert.NotNull(Game);
        Game.AddFlag("Water");
        Assert.Contains("Water", ScoreBoard.Instance.flags);
        // Reloading empties the flags that GameController shares with ScoreBoard.
        Room.Load();
        Assert.DoesNotContain("Water", ScoreBoard.Instance.flags);
    }

    [Fact]
    public void DialogShowsLinesInTurnAndRunsCallbackOnce()
    {
        int calls = 0;
        Game.StartDialog(new[] { "one", "two" }, () => calls++);
        // A step lets the dialog open before the screen is read.
        Room.Step();
        Assert.Contains("Dialog: one", Screen());
        Room.Step("Interact");
        // A dialog started while another is open waits until the first one ends.
        Game.StartDialog(new[] { "three" });
        Room.Step();
        Assert.Contains("Dialog: two", Screen());
        Room.Step("Interact");
        Assert.Equal(1, calls);
        Assert.Contains("Dialog: three", Screen());
        Room.Step("Interact");
        Assert.DoesNotContain(Screen(), line => line.StartsWith("Dialog"));
        Assert.Equal(1, calls);

        // An empty dialog must run its callback at once, with no step in between.
        Game.StartDialog(new string[0], () => calls++);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void MoveShowsTooltipInReachAndObeysRestrictions()
    {
        Assert.DoesNotContain(Screen(), line => line.StartsWith("Tooltip"));
        // One step right puts Richard on the Fridge. Back at 0 it is out of reach, so the default
        // range is under one unit.
        Room.Step("Right");
        Assert.Contains("Tooltip: Fridge", Screen());
        Room.Step("Left");
        Assert.DoesNotContain(Screen(), line => line.StartsWith("Tooltip"));
        Room.Step("Right");
        // With range 2 the sink at x 2 is in reach from x 1, but the Fridge, at distance 0, is
        // nearer and wins.
        UnityEngine.Object.FindObjectsOfType<Flag>().Single(flag => flag.flagName == "Water").maxRange = 2;
        Room.Step();
        Assert.Contains("Tooltip: Fridge", Screen());

        // Crossing all three tiers restricts one vertical and one horizontal button and adds Drunk.
        Game.IncrementHazardCounter(50);
        CloseDialogs();
        Assert.Equal(3, Restrictions().Length);
        Vector3 start = Player.instance.transform.position;
        // Holding a restricted direction leaves Richard where he is.
        Room.Step(Restrictions()[0]);
        Assert.Equal(start, Player.instance.transform.position);
        string free = Game.HasRestriction("Left") ? "Right" : "Left";
        Room.Step(free);
        // Under Drunk, the free Left moves him +1 and the free Right moves him -1, checked to 3
        // decimals.
        Assert.Equal(free == "Right" ? -1 : 1, Player.instance.transform.position.x - start.x, 3);
    }

    [Fact]
    public void TouchingAFlagGrantsItAfterItsDialogAndCountsOnce()
    {
        // Nothing is in reach at 0, so Interact plays no sound and opens no dialog.
        Room.Step("Interact");
        Assert.False(Game.interactSfx.isPlaying);
        Assert.False(DialogController.instance.IsOpen());

        // Nine plus this touch makes 10, which reaches the first tier.
        Game.IncrementHazardCounter(9);
        Room.Step("Right");
        Room.Step("Interact");
        Assert.True(Game.interactSfx.isPlaying);
        // The flag is granted only once its dialog has been read.
        Assert.False(Game.HasFlag("Refrigerator"));
        Assert.Contains("Dialog: Richard has everything for breakfast in the fridge, but no bread.", Screen());
        Room.Step("Interact");
        Assert.True(Game.HasFlag("Refrigerator"));
        Assert.Single(Restrictions());
    }

    [Fact]
    public void FlagRulesForRequiredForbiddenOwnedAndRemovedFlags()
    {
        Flag coffee = UnityEngine.Object.FindObjectsOfType<Flag>().Single(flag => flag.flagName == "True Coffee");
        // Without Water, the coffee machine grants nothing.
        Touch(3);
        Assert.False(Game.HasFlag("True Coffee"));

        Game.AddFlag("Water");
        coffee.forbiddenFlags = new[] { "Bread" };
        coffee.flagsToRemoveWhenFlagIsAcquired = new[] { "Water" };
        // Deactivating Richard stops his Update, so the test re-activates him below, which calls
        // OnEnable again in the loaded scene.
        coffee.objectsToDeactivateWhenFlagIsAccquired = new[] { Player.instance.gameObject };
        Game.AddFlag("Bread");
        // Owning the forbidden Bread blocks the grant even though Water is owned.
        Touch(3);
        Assert.False(Game.HasFlag("True Coffee"));

        Game.RemoveFlag("Bread");
        Touch(3);
        Assert.True(Game.HasFlag("True Coffee"));
        Assert.False(Game.HasFlag("Water"));
        Assert.False(Player.instance.gameObject.activeSelf);

        Player.instance.gameObject.SetActive(true);
        At(3);
        Room.Step("Interact");
        // Touching a thing whose flag is already owned shows its already-done line.
        Assert.Contains("Dialog: Nothing more to do here.", Screen());
    }

    [Fact]
    public void CabinetDoughSetMakesDoughAtTheCounter()
    {
        Game.AddFlag("Refrigerator");
        Game.AddFlag("Water");
        Touch(4);
        // The selector starts on option 0.
        Assert.Contains("> Flour", Screen());
        Pick("Flour", "Yeast", "Salt");
        Assert.True(Game.HasFlag("Dough Ingredients"));
        // Exit hides the panel, so no option line is left on the screen.
        Assert.DoesNotContain(Screen(), line => line.Contains("Flour"));

        At(5);
        Room.Step("Interact");
        // The Dough flag is already owned while its dialog is still showing.
        Assert.True(Game.HasFlag("Dough"));
        Assert.Contains("Dialog: You have made some dough.", Screen());
        CloseDialogs();
        Room.Step("Interact");
        // Once the dough is made, the counter shows its plain line.
        Assert.Contains("Dialog: It's a clean counter, ideal for preparing food.", Screen());
    }

    [Fact]
    public void CabinetOtherSetsGiveBadOrNoIngredientsAndTheCounterHints()
    {
        Game.AddFlag("Refrigerator");
        Touch(4);
        Pick();
        // Leaving with nothing picked adds no flag.
        Assert.Equal(new[] { "Refrigerator" }, ScoreBoard.Instance.flags);

        Touch(4);
        Pick("Flour", "Yeast", "Salt", "Sugar");
        Assert.True(Game.HasFlag("Bad Dough Ingredients"));
        At(5);
        Room.Step("Interact");
        Assert.Contains("Dialog: The ingredients don't seem quite right.", Screen());
        CloseDialogs();

        // Good ingredients without water end on the same hint.
        Touch(4);
        Pick("Flour", "Sourdough", "Salt");
        Assert.True(Game.HasFlag("True Dough Ingredients"));
        At(5);
        Room.Step("Interact");
        Assert.Contains("Dialog: The ingredients don't seem quite right.", Screen());
        Assert.False(Game.HasFlag("True Dough"));
    }

    static void SetOven(int restTime, int temperature, int bakeTime)
    {
        // Each value costs value / 10 Up presses, with the temperature counted from 293, so 453
        // takes 16. A Right follows each value, so after three values the selector is on Bake, and
        // Interact bakes.
        foreach (int value in new[] { restTime, temperature - 293, bakeTime })
        {
            for (int i = 0; i < value / 10; i++)
            {
                Room.Step("Up");
            }
            Room.Step("Right");
        }
        Room.Step("Interact");
    }

    [Fact]
    public void BakingDoughGivesBreadAndClearsTheHazardCounter()
    {
        Game.AddFlag("Dough");
        Game.IncrementHazardCounter(20);
        CloseDialogs();
        Touch(6);
        Assert.Contains("> Rest time 0m", Screen());
        SetOven(60, 453, 40);
        // Baking takes time, so the test waits up to 30 empty steps for the dialog.
        for (int i = 0; i < 30 && !DialogController.instance.IsOpen(); i++)
        {
            Room.Step();
        }
        Assert.Contains("Dialog: The bread looks great.", Screen());
        Assert.True(Game.HasFlag("Bread"));
        Assert.False(Game.HasFlag("Dough"));
        // "True Bread loaf 6,1" also contains "Bread loaf 6,1", so the next assert checks that the
        // true loaf is absent.
        Assert.Contains("Bread loaf 6,1", Screen()[0]);
        Assert.DoesNotContain("True Bread loaf", Screen()[0]);
        // Crossing 20 set two restrictions, and reading the dialog clears them all.
        Assert.Equal(2, Restrictions().Length);
        Room.Step("Interact");
        Assert.Contains("Dialog: You feel like you are fully in control again.", Screen());
        Assert.Empty(Restrictions());
    }

    [Fact]
    public void OvenRefusesOtherSettingsAndHandsThePanelBack()
    {
        Game.AddFlag("True Dough");
        Touch(6);
        // A bake time of 30 instead of 40 is refused.
        SetOven(60, 453, 30);
        Assert.Contains("Dialog: It feels like Richard disagrees with these settings.", Screen());
        Room.Step("Interact");
        // After the refusal the selector is still on Bake, so a single Right reaches Exit.
        Room.Step("Right");
        Assert.Contains("> Exit", Screen());
        Room.Step("Interact");
        Assert.DoesNotContain(Screen(), line => line.Contains("Exit"));
        Assert.True(Game.HasFlag("True Dough"));
        Room.Step("Left");
        // Moving left from 6 to 5 shows that control came back to Richard.
        Assert.Equal(5, Player.instance.transform.position.x, 3);
    }

    /// <summary>
    /// Substring(7) strips the 7 characters of "Press: ".
    /// </summary>
    static string PushupKey() => Screen().Single(line => line.StartsWith("Press: ")).Substring(7);

    [Fact]
    public void PushupsLowerTheCounterAndGiveControlBack()
    {
        Game.IncrementHazardCounter(10);
        CloseDialogs();
        Touch(7);
        Room.Step(PushupKey());
        Assert.Contains("Reps done: 10%", Screen());
        // Pressing any direction other than the key shown resets the reps.
        Room.Step(directions.First(key => key != PushupKey()));
        Assert.Contains("Reps done: 0%", Screen());
        // Ten correct presses complete the set of 10, and the counter goes from 10 back to 0.
        for (int i = 0; i < 10; i++)
        {
            Room.Step(PushupKey());
        }
        Assert.Contains("Dialog: You feel like you have regained some control.", Screen());
        Assert.Empty(Restrictions());
        CloseDialogs();
        Vector3 start = Player.instance.transform.position;
        Room.Step("Up");
        Assert.Equal(1, Player.instance.transform.position.y - start.y, 3);
    }

    [Fact]
    public void TenTouchesAddTheFirstTierAndCrossingsDownReleaseTheirOwn()
    {
        Game.AddFlag("Refrigerator");
        // Each touch of the owned Fridge is handled, so each one counts, but nine stay under the
        // first tier.
        for (int i = 0; i < 9; i++)
        {
            Touch(1);
        }
        Assert.Empty(Restrictions());
        At(1);
        Room.Step("Interact");
        // The second Interact closes the Fridge's own line, after which the tier's dialog shows.
        Room.Step("Interact");
        Assert.Contains("Dialog: Richard: What's wrong with me, it feels like I can't control myself.", Screen());
        Assert.Single(Restrictions());
        CloseDialogs();

        // 10 -> 30 crosses the second tier only; 30 -> 25 crosses nothing; 25 -> 15 releases the second tier.
        Game.IncrementHazardCounter(20);
        Game.DecreaseHazardCounter(5);
        Assert.Equal(2, Restrictions().Length);
        Game.DecreaseHazardCounter(10);
        Assert.Single(Restrictions());
        // A step lets the queued dialog open.
        Room.Step();
        Assert.Contains("Dialog: Richard: What's happening? I need to stop this.", Screen());
        Room.Step("Interact");
        Assert.Contains("Dialog: You feel like you have regained some control.", Screen());
    }

    [Fact]
    public void TelevisionNeedsCoffeeAndBreadThenShowsTheNewsAndTheCellphone()
    {
        Touch(8);
        // Without coffee and bread, the TV grants no "Tv" flag.
        Assert.False(Game.HasFlag("Tv"));
        Game.AddFlag("True Coffee");
        Game.AddFlag("True Bread");
        At(8);
        Room.Step("Interact");
        Assert.True(Game.HasFlag("Tv"));
        // The TV's sprite is swapped, so the Room line shows it as "TV on".
        Assert.Contains("TV on 8,0", Screen()[0]);
        for (int i = 0; i < 4; i++)
        {
            Room.Step("Interact");
        }
        Assert.Contains("Dialog: You feel something rumbling in Richard's pocket.", Screen());
        Assert.DoesNotContain("Cellphone", Screen()[0]);
        Room.Step("Interact");
        // The phone appears only after the last line of the dialog is read.
        Assert.Contains("Cellphone 8,1", Screen()[0]);
    }

    [Fact]
    public void CancelAsksToQuitAndInteractQuits()
    {
        bool quit = false;
        Action quitting = () => quit = true;
        // Application.quitting is static and shared between tests, so this handler is removed
        // again before the assert.
        Application.quitting += quitting;
        Room.Step("Cancel");
        Assert.Contains("Quit the game? Interact quits, Cancel goes back.", Screen());
        Room.Step("Right");
        // While the question is open, Right does not move Richard.
        Assert.Equal(0, Player.instance.transform.position.x, 3);
        Room.Step("Cancel");
        Assert.DoesNotContain("Quit the game? Interact quits, Cancel goes back.", Screen());
        Room.Step("Right");
        // After Cancel closes the question, Right moves Richard one unit again.
        Assert.Equal(1, Player.instance.transform.position.x, 3);
        Room.Step("Cancel");
        Room.Step("Interact");
        Application.quitting -= quitting;
        Assert.True(quit);
    }
}
