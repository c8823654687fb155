// The jobs start, start dialog, countdown and deal, hit, miss, time out and retry, next stage and
// evolution, game clear and resume, played through the example, then the rules that they rest on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Keys = CommonConstant.CommonConstant;

/// <summary>
/// Each test starts a Session with a saved level, stage and flags, then plays the Game scene and
/// checks show lines, field layouts and saved ints; the save counts level and stage from zero and
/// the screen from one, so level 1, stage 2 is Lv.2-3.
/// </summary>
public class StageTests
{
    /// <summary>
    /// Reads GameManagerScript's private instance field CHARA_POS by reflection as slot rows, x in
    /// column 0 and y in column 1; if the field is not found, GetField returns null and the call
    /// throws.
    /// </summary>
    static int[,] CharaPos() => (int[,])typeof(GameManagerScript)
        .GetField("CHARA_POS", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(GameObject.Find("GameManager").GetComponent<GameManagerScript>());

    /// <summary>
    /// The first active CharacterField child named name plus "(Clone)"; throws when none matches.
    /// </summary>
    static GameObject Chara(string name) => Session.Children("CharacterField").First(c => c.name == name + "(Clone)");

    // Each character stands on a CHARA_POS slot of its own, mirrored when left of centre.
    static void AssertOwnSlotsMirroredBySide()
    {
        int[,] slots = CharaPos();
        var charas = Session.Children("CharacterField").Where(c => c.GetComponent<EnemyCharaScript>() != null).ToList();
        // Each character's local position must equal exactly one slot row, or Single throws; the
        // int slot values are compared with float positions.
        var used = charas.Select(c => Enumerable.Range(0, slots.GetLength(0)).Single(i =>
            slots[i, 0] == c.transform.localPosition.x && slots[i, 1] == c.transform.localPosition.y));
        // As many distinct slot indices as characters means no two characters share a slot.
        Assert.Equal(charas.Count, used.Distinct().Count());
        // Left of centre (x below 0) means x scale -3, otherwise 3.
        Assert.All(charas, c => Assert.Equal(c.transform.localPosition.x < 0 ? -3 : 3, c.transform.localScale.x));
    }

    /// <summary>
    /// -1 means the key was never saved, since the levels, stages and releases saved in these tests
    /// are zero or more.
    /// </summary>
    static int Saved(string key) => SaveLoadScript.loadInt(key, -1);

    [Fact]
    public void StartButtonLoadsTheGameScene()
    {
        var game = new Session();
        Assert.StartsWith("Title\n", game.Run("show"));
        Assert.StartsWith("Game\n", game.Run("tap StartButton", "show"));
    }

    [Fact]
    public void StartDialogShowsTheTargetTheDragonAndTheLevelsBackground()
    {
        var game = new Session(level: 1, stage: 2);
        game.Run("tap StartButton");
        // Lv.2-3: STAGE_DATA[1,2] fields 6-7 name a fighter of colour 0.
        Assert.Contains("Fighter0(Clone)", Session.Names("StartDialog"));
        Assert.Equal(new[] { "Fighter0(Clone)" }, Session.Names("TargetFrame"));
        Assert.Equal(new[] { "Dragon1(Clone)" }, Session.Names("CharacterField"));
        Assert.EndsWith("sprite bg_sougen", game.Line("BackGround"));
        Assert.Contains("image on", game.Line("Title10Sec"));
        Assert.Contains("image off", game.Line("Title5Sec"));
        Assert.Contains("image off", game.Line("NGMessage"));
        // Pressing start saves the level and stage it was given.
        Assert.Equal((1, 2), (Saved(Keys.KEY_NOW_LEVEL), Saved(Keys.KEY_NOW_STAGE)));
    }

    [Fact]
    public void OkPlaysTheCountdownThenDealsTheStage()
    {
        var game = new Session();
        // One second into the three-second countdown the dialog is gone, and only the dragon
        // stands in the field.
        game.Run("tap StartButton", "tap OKButton", "wait 1");
        Assert.False(game.Shown("StartDialog"));
        Assert.EndsWith("image on color 1,1,1,1 state CountDown", game.Line("CountDown"));
        Assert.Equal(new[] { "Dragon0(Clone)" }, Session.Names("CharacterField"));
        // 2.1 more seconds bring the total to 3.1, past the countdown, and the stage is dealt.
        game.Run("wait 2.1");
        Assert.Contains("image off", game.Line("CountDown"));
        // Lv.1-1: one Fighter0 and one wiz0 as decoys, then the target slime0 on top.
        Assert.Equal(new[] { "Dragon0(Clone)", "Fighter0(Clone)", "wiz0(Clone)", "slime0(Clone)" }, Session.Names("CharacterField"));
        AssertOwnSlotsMirroredBySide();
        float bar = Session.BarScale;
        game.Run("wait 1");
        // A ten-second bar loses about a tenth of its scale each second; the range allows 0.01
        // either way for frame steps.
        Assert.InRange(Session.BarScale, bar - 0.11f, bar - 0.09f);
    }

    [Fact]
    public void HittingTheTargetSendsTheDragonToAttackAndShowsTheSuccessDialog()
    {
        var game = new Session();
        game.Run("tap StartButton");
        game.Deal();
        // Two seconds run off the bar before the hit; the bar must not move after it.
        game.Run("wait 2", "tap CharacterField/slime0(Clone)");
        float bar = Session.BarScale;
        game.Run("wait 1.1");
        Assert.Equal(bar, Session.BarScale);
        // Dragon0 stands 90 from the target on the side that the target faces, and faces it.
        Transform target = Chara("slime0").transform, dragon = Chara("Dragon0").transform;
        // A negative x scale marks a mirrored target.
        bool mirrored = target.localScale.x < 0;
        Assert.Equal(target.localPosition.x + (mirrored ? 90 : -90), dragon.localPosition.x);
        Assert.Equal(target.localPosition.y, dragon.localPosition.y);
        Assert.Equal(mirrored ? -3 : 3, dragon.localScale.x);
        Assert.EndsWith("state BlowAnim", game.Line("Dragon0(Clone)"));
        game.Run("wait 1");
        // A second later, every enemy shows the Damage1 state.
        Assert.All(Session.Children("CharacterField").Where(c => c.GetComponent<EnemyCharaScript>() != null),
            c => Assert.EndsWith("state Damage1", game.Line(c.name)));
        game.Run("wait 1");
        Assert.EndsWith("text \"Lv.1-1\"", game.Line("StageText"));
        // The recorded time must read 02'1 and one more digit, in line with the two seconds waited
        // between the deal and the hit.
        Assert.Matches("text \"02'1[0-9]\"$", game.Line("ClearTimeText"));
    }

    [Fact]
    public void MissingBlinksTheDragonAndSendsEveryCharacterToANewSlot()
    {
        var game = new Session();
        game.Run("tap StartButton");
        game.Deal();
        // The x positions before the miss, kept to show afterwards that the characters moved.
        var before = Session.Children("CharacterField").Select(c => c.transform.localPosition.x).ToList();
        // Tapping a decoy is a miss; 0.3 seconds later the dragon is still on its way.
        game.Run("tap CharacterField/Fighter0(Clone)", "wait 0.3");
        // On the way to the dragon a tap on the target is ignored.
        game.Run("tap CharacterField/slime0(Clone)");
        Image dragon = Chara("Dragon0").GetComponent<Image>();
        bool blinked = false;
        // 36 steps of 0.0167 seconds, about 0.6 seconds at 60 frames a second, sample whether the
        // dragon's image was ever disabled.
        for (int frame = 0; frame < 36; frame++)
        {
            game.Run("wait 0.0167");
            blinked |= !dragon.enabled;
        }
        Assert.True(blinked);
        // After the blink the dragon is back at x 0.
        Assert.Equal(0, dragon.transform.localPosition.x);
        Assert.Contains("image on", game.Line("MissMark"));
        game.Run("wait 0.15");
        Assert.Contains("image off", game.Line("MissMark"));
        game.Run("wait 0.2");
        Assert.True(dragon.enabled);
        AssertOwnSlotsMirroredBySide();
        // A flat (zero depth) scale would leave a character that no longer takes taps.
        Assert.All(Session.Children("CharacterField"), c => Assert.Equal(1, c.transform.localScale.z));
        // Compares x positions in field order, so a reshuffle that left every x unchanged would
        // fail.
        Assert.NotEqual(before, Session.Children("CharacterField").Select(c => c.transform.localPosition.x).ToList());
        Assert.False(game.Shown("FailedDialog"));
    }

    [Fact]
    public void TimeOutShowsTheFailedDialogAndRetryDealsTheSameStage()
    {
        var game = new Session(level: 2, stage: 1);
        game.Run("tap StartButton");
        game.Deal();
        // 10.1 seconds pass the ten-second bar of a player without the clear flag.
        game.Run("wait 10.1");
        Assert.True(game.Shown("FailedDialog"));
        game.Run("tap RetryButton");
        Assert.True(game.Shown("StartDialog"));
        // Retry keeps the saved level and stage.
        Assert.Equal((2, 1), (Saved(Keys.KEY_NOW_LEVEL), Saved(Keys.KEY_NOW_STAGE)));
        game.Deal();
        // Lv.3-2: nine slime0 and ten Fighter0 around the target wiz0.
        var names = Session.Names("CharacterField");
        Assert.Equal((9, 10, 1), (names.Count(n => n == "slime0(Clone)"), names.Count(n => n == "Fighter0(Clone)"), names.Count(n => n == "wiz0(Clone)")));
    }

    [Fact]
    public void NextAfterALevelsThirdStageEvolvesTheDragonAndChangesTheBackground()
    {
        // Level 7, stage 2 is Lv.8-3, the level's last stage, so Next moves on to level 8 and
        // turns Dragon7 into Dragon8.
        var game = new Session(level: 7, stage: 2);
        game.Run("tap StartButton");
        game.Clear("slime5");
        game.Run("tap NextStageButton");
        Assert.True(game.Shown("EvolutionEffect"));
        Assert.True(game.Shown("Dragon7(Clone)"));
        Assert.False(game.Shown("Dragon8(Clone)"));
        Assert.EndsWith("sprite bg_paless", game.Line("BackGround"));
        // Five samples 0.1 seconds apart; at least one must end in alpha 0 and one in alpha 1, so
        // the effect fades within the first half second.
        var alphas = Enumerable.Range(0, 5).Select(_ => game.Run("wait 0.1") + game.Line("EvolutionEffect")).ToList();
        Assert.Contains(alphas, a => a.EndsWith("alpha 0"));
        Assert.Contains(alphas, a => a.EndsWith("alpha 1"));
        game.Run("wait 0.6");
        Assert.False(game.Shown("Dragon7(Clone)"));
        Assert.True(game.Shown("Dragon8(Clone)"));
        game.Run("wait 2.2");
        Assert.False(game.Shown("EvolutionEffect"));
        Assert.True(game.Shown("StartDialog"));
        Assert.Equal(new[] { "Dragon8(Clone)" }, Session.Names("CharacterField"));
        // The save now holds level 8, stage 0.
        Assert.Equal((8, 0), (Saved(Keys.KEY_NOW_LEVEL), Saved(Keys.KEY_NOW_STAGE)));
    }

    [Fact]
    public void GameClearThenNextGameStartsOverWithTheClearFlag()
    {
        // Level 14, stage 2 is Lv.15-3, the last stage of the last level.
        var game = new Session(level: 14, stage: 2);
        game.Run("tap StartButton");
        Assert.Contains("image on", game.Line("NGMessage"));
        game.Clear("Fighter5");
        Assert.True(game.Shown("GameClearDialog"));
        Assert.False(game.Shown("SuccessDialog"));
        // The next game starts over at Lv.1-1 with slime0 and Dragon0, and with the clear flag
        // saved the five-second title shows.
        game.Run("tap NextGameButton");
        Assert.Contains("slime0(Clone)", Session.Names("StartDialog"));
        Assert.Equal(new[] { "Dragon0(Clone)" }, Session.Names("CharacterField"));
        Assert.EndsWith("sprite bg_sougen", game.Line("BackGround"));
        Assert.Contains("image on", game.Line("Title5Sec"));
        Assert.Contains("image off", game.Line("Title10Sec"));
        // Full colour on BookBtn goes with the saved clear flag.
        Assert.Contains("color 1,1,1,1", game.Line("BookBtn"));
        Assert.True(SaveLoadScript.loadBoolean(Keys.KEY_CLEAR_FLAG, false));
    }

    [Fact]
    public void StartingAgainResumesTheSavedLevelAndStageWithTheClearFlagAndPages()
    {
        var game = new Session(level: 3, stage: 2, clearFlag: true);
        game.Run("tap StartButton");
        game.Clear("Fighter2");
        // Clearing Lv.4-3 leads into level 4 and an evolution; 3.2 seconds let it reach the start
        // dialog before the restart.
        game.Run("tap NextStageButton", "wait 3.2");
        game.Restart();
        Assert.Contains("color 1,1,1,1", game.Line("BookBtn"));
        game.Run("tap StartButton");
        // Lv.5-1: the target slime2 and the fifth dragon.
        Assert.Contains("slime2(Clone)", Session.Names("StartDialog"));
        Assert.Equal(new[] { "Dragon4(Clone)" }, Session.Names("CharacterField"));
        Assert.Contains("image on", game.Line("Title5Sec"));
        // Reaching level 4 with the clear flag saved release 4.
        Assert.Equal(4, Saved(Keys.KEY_DICTIONARY_RELEASE));
    }

    // The rules under the jobs.

    [Fact]
    public void TheFullestRowDealsItsCountsOnDistinctSlots()
    {
        // Level 14, stage 0 (Lv.15-1) deals the most characters: 31 with the dragon.
        var game = new Session(level: 14, stage: 0);
        game.Run("tap StartButton");
        game.Deal();
        var names = Session.Names("CharacterField");
        Assert.Equal(31, names.Count);
        Assert.Equal(27, names.Count(n => n == "slime0(Clone)"));
        // With the 27 slime0 left out and the dragon skipped, Fighter0, wiz0 and the target slime5
        // remain in field order.
        Assert.Equal(new[] { "Fighter0(Clone)", "wiz0(Clone)", "slime5(Clone)" }, names.Where(n => n != "slime0(Clone)").Skip(1));
        AssertOwnSlotsMirroredBySide();
    }

    [Fact]
    public void AMissAtTheLastLevelFailsAndRetryStartsItsFirstStageWithAFullBar()
    {
        var game = new Session(level: 14, stage: 1);
        game.Run("tap StartButton");
        game.Deal();
        // At the last level a single miss shows the failed dialog at once.
        game.Run("tap CharacterField/Fighter0(Clone)");
        Assert.True(game.Shown("FailedDialog"));
        game.Run("wait 0.5", "tap RetryButton", "wait 1");
        Assert.Equal(1, Session.BarScale);
        // Retry at the last level saves stage 0, and the bar is full again.
        Assert.Equal(0, Saved(Keys.KEY_NOW_STAGE));
        game.Deal();
        game.Run("wait 8");
        Assert.False(game.Shown("FailedDialog"));
        // After 8 of the ten seconds, the scale lies near 0.2 and the stage has not failed.
        Assert.InRange(Session.BarScale, 0.1f, 0.3f);
    }

    [Fact]
    public void TheLevelStaysThroughTheFirstTwoStages()
    {
        var game = new Session();
        game.Run("tap StartButton");
        // Lv.1-1's target is slime0; Next goes on to stage 1 with no evolution, and its target is
        // Fighter0.
        game.Clear("slime0");
        game.Run("tap NextStageButton");
        Assert.False(game.Shown("EvolutionEffect"));
        Assert.Equal(new[] { "Dragon0(Clone)" }, Session.Names("CharacterField"));
        Assert.Contains("Fighter0(Clone)", Session.Names("StartDialog"));
        game.Clear("Fighter0");
        Assert.EndsWith("text \"Lv.1-2\"", game.Line("StageText"));
        game.Run("tap NextStageButton");
        Assert.False(game.Shown("EvolutionEffect"));
        Assert.Contains("wiz0(Clone)", Session.Names("StartDialog"));
        // Two clears move the save to level 0, stage 2.
        Assert.Equal((0, 2), (Saved(Keys.KEY_NOW_LEVEL), Saved(Keys.KEY_NOW_STAGE)));
    }

    [Fact]
    public void OnlyTheLastLevelsLastStageClearsTheGame()
    {
        var game = new Session(level: 14, stage: 1);
        game.Run("tap StartButton");
        // Clearing Lv.15-2 shows its stage text, not the game clear dialog.
        game.Clear("wiz5");
        Assert.EndsWith("text \"Lv.15-2\"", game.Line("StageText"));
        Assert.False(game.Shown("GameClearDialog"));
    }

    [Fact]
    public void TheBarRunsTenSecondsOrFiveOnceTheGameIsCleared()
    {
        // Each case waits 0.2 seconds less than its bar and sees no failure, then waits 0.3 more
        // and sees the failed dialog.
        foreach ((bool clearFlag, double seconds) in new[] { (false, 10.0), (true, 5.0) })
        {
            var game = new Session(clearFlag: clearFlag);
            game.Run("tap StartButton");
            game.Deal();
            game.Run("wait " + (seconds - 0.2));
            Assert.False(game.Shown("FailedDialog"));
            game.Run("wait 0.3");
            Assert.True(game.Shown("FailedDialog"));
        }
    }

    [Fact]
    public void ADragonsOffsetFollowsItsAttackPatternAndFacing()
    {
        // Level 3 brings Dragon3, whose move is called directly six times with alternating facing.
        var game = new Session(level: 3);
        game.Run("tap StartButton");
        var dragon = Chara("Dragon3").GetComponent<DragonScript>();
        foreach (bool reversed in new[] { true, false, true, false, true, false })
        {
            dragon.move(100, 50, reversed);
            game.Run("wait 1.05");
            // Dragon3: attack 1 (BlowAnim) at 170 to the side, attack 2 (SlashAnim) at 90 and 30 down.
            Vector3 at = dragon.transform.localPosition;
            string attack = game.Line("Dragon3(Clone)");
            // With reversed, the dragon stands on the +x side of the point and faces left with x
            // scale -3.
            float side = reversed ? 1 : -1;
            if (attack.EndsWith("state BlowAnim")) Assert.Equal((100 + 170 * side, 50f), (at.x, at.y));
            else Assert.Equal((100 + 90 * side, 20f, "state SlashAnim"), (at.x, at.y, attack.Substring(attack.Length - 15)));
            Assert.Equal(reversed ? -3 : 3, dragon.transform.localScale.x);
            // 1.1 seconds let the attack end before the next move.
            game.Run("wait 1.1");
        }
    }

    [Fact]
    public void ReachingALevelUnlocksItsPageOnlyWithTheClearFlag()
    {
        new Session(level: 5, clearFlag: true).Run("tap StartButton");
        // With the clear flag, starting at level 5 saves release 5.
        Assert.Equal(5, Saved(Keys.KEY_DICTIONARY_RELEASE));
        new Session(level: 5).Run("tap StartButton");
        // Without the flag, the release key stays unsaved and reads -1.
        Assert.Equal(-1, Saved(Keys.KEY_DICTIONARY_RELEASE));
    }

    [Fact]
    public void OnlyAStoredOneReadsAsTrue()
    {
        new Session();
        SaveLoadScript.saveInt("flag", 2);
        // A stored 2 reads as false even against a true default.
        Assert.False(SaveLoadScript.loadBoolean("flag", true));
        SaveLoadScript.saveBoolean("flag", true);
        Assert.True(SaveLoadScript.loadBoolean("flag", false));
        // A missing key gives back the default.
        Assert.True(SaveLoadScript.loadBoolean("missing", true));
    }
}
