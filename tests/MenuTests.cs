// The jobs music, picture book, share, review, back to title, ads, test scene and tween call, played
// through the example, then the rules that they rest on.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Keys = CommonConstant.CommonConstant;

/// <summary>
/// Each test builds a fresh Session, which writes its own settings file and starts a scene, then
/// drives it with typed commands and reads results from show lines, static lookups or saved values.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Takes the text after " audio " in the BGMObject's show line, so a line without that marker
    /// throws IndexOutOfRangeException instead of failing an assert.
    /// </summary>
    static string Audio(Session game) => game.Line("BGMObject").Split(" audio ")[1];

    [Fact]
    public void TheSoundToggleFlipsTheMusicAndTheNextStartKeepsIt()
    {
        var game = new Session();
        // Whatever state a fresh start gives; since the tap must change it to playing, the fresh
        // music is not playing.
        string first = Audio(game);
        game.Run("tap SoundToggle");
        Assert.NotEqual(first, Audio(game));
        Assert.Equal("playing", Audio(game));
        // With true as the default, a false result can only come from a value that the tap saved.
        Assert.False(SaveLoadScript.loadBoolean(Keys.SoundPlaySettingKey, true));
        // Restart reuses the same settings file, so playing must come back from what was saved.
        game.Restart();
        Assert.Equal("playing", Audio(game));
        game.Run("tap StartButton");
        game.Deal();
        // 10.1 seconds outlast the ten-second bar of a player without the clear flag, so the stage
        // has failed when ReturnButton is tapped.
        game.Run("wait 10.1", "tap ReturnButton");
        // Going back to the title must not leave a second BGMObject among the roots.
        Assert.Single(Engine.Roots, o => o.name == "BGMObject");
        Assert.Equal("playing", Audio(game));
        game.Run("tap SoundToggle");
        Assert.Equal("stopped", Audio(game));
        game.Restart();
        Assert.Equal("stopped", Audio(game));
    }

    [Fact]
    public void TheBookOpensOnlyWithTheClearFlagAndShowsLockedPagesAsSilhouettes()
    {
        var game = new Session();
        game.Run("tap BookBtn");
        // Without the clear flag the tap leaves the book shut.
        Assert.False(game.Shown("DragonDictionary"));
        game = new Session(clearFlag: true, release: 2);
        game.Run("tap BookBtn");
        // Page 0 shows its dragon's clone first, then the texts and the two buttons; PrevButton is
        // absent on the first page.
        Assert.Equal(new[] { "Dragon0(Clone)", "Title", "Commentary", "NextButton", "CloseButton" }, Session.Names("DragonDictionary"));
        Assert.EndsWith("text \"エッグドラゴン\"", game.Line("Title"));
        Assert.Contains("text \"卵から出てきたばかりのドラゴン。", game.Line("Commentary"));
        // Two taps reach page 2, the last one that release 2 opens; page 3 shows ??? and a shadow
        // picture.
        game.Run("tap NextButton", "tap NextButton");
        Assert.EndsWith("text \"ベビードラゴン\"", game.Line("Title"));
        game.Run("tap NextButton");
        Assert.EndsWith("text \"???\"", game.Line("Title"));
        Assert.EndsWith("text \"???\"", game.Line("Commentary"));
        Assert.Equal("dragon3Shadow(Clone)", Session.Names("DragonDictionary")[0]);
        // Eleven more taps go from page 3 to page 14, the last page, where NextButton hides.
        game.Run(Enumerable.Repeat("tap NextButton", 11).ToArray());
        Assert.Equal("dragon14Shadow(Clone)", Session.Names("DragonDictionary")[0]);
        Assert.False(game.Shown("NextButton"));
        // A hidden button yields the host's "nothing to tap" message rather than a tap.
        Assert.Equal("nothing to tap: NextButton\n", game.Run("tap NextButton"));
        game.Run(Enumerable.Repeat("tap PrevButton", 14).ToArray());
        Assert.Equal("Dragon0(Clone)", Session.Names("DragonDictionary")[0]);
        Assert.False(game.Shown("PrevButton"));
        // After all the paging only one clone is left, so each turn replaces the previous page's
        // picture.
        Assert.Single(Session.Names("DragonDictionary"), n => n.Contains("(Clone)"));
        game.Run("tap CloseButton");
        Assert.False(game.Shown("ReviewBlackOut"));
    }

    [Fact]
    public void InAGameTheBookWaitsForTheCountdownStopsTheBarAndCloseRestartsIt()
    {
        var game = new Session(clearFlag: true);
        // With the start dialog up, closing the book leaves the bar alone.
        game.Run("tap StartButton", "tap BookBtn", "tap CloseButton", "wait 1");
        // A full bar a second later shows the countdown never began.
        Assert.Equal(1, Session.BarScale);
        // During the three-second countdown that follows OK, the book does not open.
        game.Run("tap OKButton", "tap BookBtn");
        Assert.False(game.Shown("DragonDictionary"));
        // 3.1 seconds pass the countdown and the deal, so now the book opens.
        game.Run("wait 3.1", "tap BookBtn");
        Assert.True(game.Shown("DragonDictionary"));
        float bar = Session.BarScale;
        // With the clear flag the bar lasts five seconds, so an unchanged scale after ten seconds
        // shows the open book pauses it.
        game.Run("wait 10");
        Assert.Equal(bar, Session.BarScale);
        game.Run("tap CloseButton", "wait 1");
        Assert.True(Session.BarScale < bar);
        // The clear time counts the time in the book too, and 11 seconds keep both their digits.
        // While the dragon attacks, the book stays shut, so no closing restarts the bar after the hit.
        game.Run("tap CharacterField/slime0(Clone)", "tap BookBtn", "tap CloseButton", "wait 6");
        Assert.True(game.Shown("SuccessDialog"));
        Assert.Matches("text \"11'[0-9]{2}\"$", game.Line("ClearTimeText"));
        // Closing the book while the dragon evolves leaves the bar full for the next stage.
        game = new Session(level: 0, stage: 2, clearFlag: true);
        game.Run("tap StartButton");
        game.Clear("wiz0");
        // Level 0, stage 2 is Lv.1-3, the level's last stage, so Next starts an evolution; seven
        // seconds see it through to the next start dialog.
        game.Run("tap NextStageButton", "tap BookBtn", "tap CloseButton", "wait 7");
        Assert.True(game.Shown("StartDialog"));
        Assert.Equal(1, Session.BarScale);
    }

    [Fact]
    public void SharingWritesTheScreenAsAPngAndSharesItWithTheStoreLink()
    {
        var game = new Session();
        // Old PNGs are removed so that Assert.Single below finds only this tap's file.
        foreach (string old in Directory.GetFiles(Application.temporaryCachePath, "*.png")) File.Delete(old);
        string shared = game.Run("tap TwitterBtn");
        string path = Assert.Single(Directory.GetFiles(Application.temporaryCachePath, "*.png"));
        // "share: " + the platform's text + " " + its store link + " " + the PNG's path.
        Assert.Matches("^share: Androidアプリ\\[[^ ]+\\] market://details\\?id=[^ ]+ " + Regex.Escape(path) + "\n$", shared);
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        // Bytes 16 to 23 are the IHDR width and height in big-endian: 2 × 256 + 208 = 720 and 5 ×
        // 256 = 1280, the stub screen size.
        Assert.Equal(new byte[] { 0, 0, 2, 208, 0, 0, 5, 0 }, png.Skip(16).Take(8));   // 720 x 1280
        game.Run("tap StartButton", "tap OKButton");
        // During the countdown after OK, a share tap prints nothing.
        Assert.Equal("", game.Run("tap TwitterBtn", "wait 0.1"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Once the countdown has ended, sharing works again, now with the iPhone text and link.
        game.Run("wait 3");
        Assert.Matches("^share: iPhoneアプリ\\[[^ ]+\\] http://appstore\\.com/[^ ]+ ", game.Run("tap TwitterBtn"));
    }

    [Fact]
    public void ThePositiveReviewOpensTheStoreAndTheNegativeOneClosesTheDialog()
    {
        var game = new Session();
        game.Run("tap ReviewBtn");
        Assert.True(game.Shown("ReviewDialog"));
        Assert.Matches("^open URL: market://details\\?id=[^ ]+\n$", game.Run("tap PositiveButton"));
        // Setting timeScale to 0 first lets the check below show that the negative tap puts it
        // back to 1.
        Time.timeScale = 0;
        game.Run("tap NegativeButton");
        Assert.False(game.Shown("ReviewBlackOut"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ReturnButtonsLoadTheTitleWithTheMusicAsItWas()
    {
        var game = new Session();
        game.Run("tap SoundToggle", "tap StartButton");
        game.Clear("slime0");
        Assert.StartsWith("Title\n", game.Run("tap ReturnButton", "show"));
        // The toggle turned the music on from its off start, and the title keeps it playing.
        Assert.Equal("playing", Audio(game));
    }

    [Fact]
    public void TheBannerShowsAndTheInterstitialPlaysWithTheSuccessDialogThenLoadsAgain()
    {
        var game = new Session();
        game.Run("tap StartButton", "wait 0.1");
        // A tenth of a second after the start, adnet shows a 640 by 100 banner.
        Assert.EndsWith("banner 640x100", game.Line("adnet"));
        game.Clear("slime0");
        Assert.EndsWith("interstitial playing", game.Line("adnet"));
        // 1.1 seconds after the clear, the banner is back and a new interstitial is prepared.
        game.Run("wait 1.1");
        Assert.EndsWith("banner 640x100", game.Line("adnet"));
        Assert.True(GameObject.Find("adnet").GetComponent<AdfurikunInterstitialUtility>().isPreparedInterstitial());
    }

    [Fact]
    public void TheTestScenePlacesFiveFightersMirroredLeftOf335()
    {
        // No reference to the Session is kept; the checks read the scene through static lookups.
        new Session("Test");
        var fighters = Session.Children("Fighters");
        Assert.Equal(5, fighters.Count);
        Assert.All(fighters, f =>
        {
            Vector3 at = f.transform.position;
            Assert.Equal("fighter(Clone)", f.name);
            Assert.InRange(at.x, 100, 699);
            Assert.InRange(at.y, 100, 1179);
            // A fighter left of 335 has x scale -3; any other has 1.
            Assert.Equal(at.x < 335 ? -3 : 1, f.transform.localScale.x);
        });
    }

    [Fact]
    public void TweenUtilityMovesLikeITweenAndSendsItsOncomplete()
    {
        var game = new Session("Test");
        GameObject dragon = Object.Instantiate((GameObject)Resources.Load("Game/Animation/dragon/Dragon0/Dragon0"), new Vector3(0, 0, 0), Quaternion.identity);
        // A 0.5-second move from the origin to (100, 50); halfway through, a linear move sits near
        // x 50, and the 45 to 55 range allows for frame steps.
        TweenUtility.MoveTo(dragon, iTween.Hash("x", 100, "y", 50, "time", 0.5f, "oncomplete", "AnimationEnd", "oncompletetarget", dragon));
        game.Run("wait 0.25");
        Assert.InRange(dragon.transform.position.x, 45, 55);
        // No animation has started before the oncomplete message is sent.
        Assert.Null(dragon.GetComponent<Animator>().current);
        // 0.55 seconds in all pass the 0.5-second time, so the move ends exactly on the target.
        game.Run("wait 0.3");
        Assert.Equal((100f, 50f), (dragon.transform.position.x, dragon.transform.position.y));
        // Dragon0's AnimationEnd starts its attack.
        Assert.Equal("BlowAnim", dragon.GetComponent<Animator>().current.name);
    }
}
