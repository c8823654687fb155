// The host's scenes and assets, made in code from blank placeholders: only the objects, components
// and field links that the scripts look up or bind, named as they find them.
using System;
using UnityEngine;
using UnityEngine.UI;

// A tappable object and the handler that its scene binds to it.
public class Button : MonoBehaviour
{
    /// <summary>
    /// Host.Tap invokes this when the object is tapped. Bind sets it right after adding the
    /// component.
    /// </summary>
    public Action onClick;
}

static class Scenes
{
    public static void Register()
    {
        // Only the build delegates are stored here, and each runs later when LoadScene names it.
        // Assets runs now, outside any scene build, so its objects become assets rather than scene
        // roots.
        Engine.AddScene("Title", Title);
        Engine.AddScene("Game", Game);
        Engine.AddScene("Test", Test);
        Assets();
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        // An object made while Engine.building is set becomes a scene root, and SetParent then
        // moves it under the parent. Components go on before SetActive, so an object made inactive
        // still has them. Nothing is live during the build, so no Awake runs here; Engine.Load
        // wakes the scene afterwards.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        foreach (Type type in components) go.AddComponent(type);
        go.SetActive(active);
        return go;
    }

    static void Bind(GameObject go, Action onClick) => go.AddComponent<Button>().onClick = onClick;

    static GameObject DialogButton(string name, GameObject parent, Func<DialogButtonScript, Action> handler)
    {
        GameObject go = Make(name, parent, true, typeof(Image), typeof(DialogButtonScript));
        // The selector receives this object's own DialogButtonScript, so d => d.retryButton binds
        // the method of the new button's script.
        Bind(go, handler(go.GetComponent<DialogButtonScript>()));
        return go;
    }

    static void Title()
    {
        GameObject start = Make("StartButton", null, true, typeof(Image), typeof(StartButtonScript));
        Bind(start, start.GetComponent<StartButtonScript>().putStartBtn);
        GameObject toggle = Make("SoundToggle", null, true, typeof(Image), typeof(Toggle), typeof(SoundToggleScript));
        toggle.GetComponent<Toggle>().isOn = true;
        Image mark = Make("BGMOff", toggle, true, typeof(Image)).GetComponent<Image>();
        mark.enabled = false;
        toggle.GetComponent<SoundToggleScript>().bgmToggle = mark;
        Make("BGMObject", null, true, typeof(AudioSource), typeof(BGMScript));
        // The menu is built first, because the black-out is handed to the BlackOutObj field of
        // both menu scripts.
        MenuButtonScript[] menu = Menu();
        GameObject review = Make("ReviewBtn", null, true, typeof(Image));
        Bind(review, ReviewBlackOut(menu).visibleReviewDialog);
    }

    static MenuButtonScript[] Menu()
    {
        GameObject book = Make("BookBtn", null, true, typeof(Image), typeof(MenuButtonScript));
        book.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        Bind(book, book.GetComponent<MenuButtonScript>().pushLibraryBtn);
        GameObject share = Make("TwitterBtn", null, true, typeof(Image), typeof(MenuButtonScript));
        Bind(share, share.GetComponent<MenuButtonScript>().pushTwitterBtn);
        return new[] { book.GetComponent<MenuButtonScript>(), share.GetComponent<MenuButtonScript>() };
    }

    static ReviewBlackOutScript ReviewBlackOut(MenuButtonScript[] menu)
    {
        // The black-out and both dialogs under it start inactive, so GameObject.Find and Host.Tap
        // can't reach them until a script activates them. Their children are made active, so they
        // appear together with their dialog.
        GameObject black = Make("ReviewBlackOut", null, false, typeof(Image), typeof(ReviewBlackOutScript));
        foreach (MenuButtonScript button in menu) button.BlackOutObj = black;
        var script = black.GetComponent<ReviewBlackOutScript>();
        GameObject book = script.DragonDictionary = Make("DragonDictionary", black, false, typeof(Image), typeof(DictionaryDialogScript));
        var dictionary = book.GetComponent<DictionaryDialogScript>();
        dictionary.title = Make("Title", book, true, typeof(Text));
        dictionary.commentary = Make("Commentary", book, true, typeof(Text));
        dictionary.prevButton = DialogButton("PrevButton", book, d => d.libraryPrev);
        dictionary.nextButton = DialogButton("NextButton", book, d => d.libraryNext);
        DialogButton("CloseButton", book, d => d.libarryClose);
        GameObject dialog = script.ReviewDialog = Make("ReviewDialog", black, false, typeof(Image));
        DialogButton("PositiveButton", dialog, d => d.positiveReview);
        DialogButton("NegativeButton", dialog, d => d.negativeReview);
        return script;
    }

    static void Game()
    {
        // The manager gets its links by field assignment, so everything it uses is made and linked
        // here, before Engine.Load wakes the scene.
        var manager = Make("GameManager", null, true, typeof(GameManagerScript)).GetComponent<GameManagerScript>();
        Make("BackGround", null, true, typeof(Image));
        manager.characterField = Make("CharacterField");
        manager.targetFrame = Make("TargetFrame", null, true, typeof(Image));
        GameObject timer = manager.timeLimitBar = Make("Timer", null, true, typeof(GameLimitBarScript));
        timer.GetComponent<GameLimitBarScript>().limitBar = Make("LimitBar", timer, true, typeof(Image));
        timer.GetComponent<GameLimitBarScript>().missEffect = Make("MissMark", timer, true, typeof(Image));
        GameObject countDown = manager.coundDownObject =
            Make("CountDown", null, true, typeof(Image), typeof(Animator), typeof(GameCountDownScript));
        // This state is entered when isCount is set to 1 (SetBool true) and lasts 3 s. Then its
        // CountDownAnimControllScript's OnStateExit runs.
        countDown.GetComponent<Animator>().AddState("CountDown", "isCount", 1, 3, new CountDownAnimControllScript());
        manager.evolutionEffectObject =
            Make("EvolutionEffect", null, false, typeof(Image), typeof(CanvasRenderer), typeof(DragonEvolutionAnimScript));

        // BlackOut is active at load with StartDialog showing inside it. The success, failed and
        // clear dialogs start inactive under the same BlackOut.
        GameObject black = manager.blackOut = Make("BlackOut", null, true, typeof(Image));
        GameObject start = manager.startDialog = Make("StartDialog", black, true, typeof(Image), typeof(GameWindowScript));
        var window = start.GetComponent<GameWindowScript>();
        window.title5SecImg = Make("Title5Sec", start, true, typeof(Image)).GetComponent<Image>();
        window.title10SecImg = Make("Title10Sec", start, true, typeof(Image)).GetComponent<Image>();
        window.NGMissMessage = Make("NGMessage", start, true, typeof(Image)).GetComponent<Image>();
        var ok = Make("OKButton", start, true, typeof(Image), typeof(GameWindowButtonScript)).GetComponent<GameWindowButtonScript>();
        ok.blackOut = black;
        ok.countDownObj = countDown;
        Bind(ok.gameObject, ok.pushOKButton);

        GameObject success = manager.succsessDialog = Make("SuccessDialog", black, false, typeof(Image), typeof(SuccessDialogScript));
        success.GetComponent<SuccessDialogScript>().stageText = Make("StageText", success, true, typeof(Text));
        success.GetComponent<SuccessDialogScript>().clearTimeText = Make("ClearTimeText", success, true, typeof(Text));
        DialogButton("NextStageButton", success, d => d.nextStageButton);
        // Three dialogs each have a child named ReturnButton, so a tap that must reach a certain
        // one names the path, as in BlackOut/SuccessDialog/ReturnButton.
        DialogButton("ReturnButton", success, d => d.returnButton);
        GameObject failed = manager.failedDialog = Make("FailedDialog", black, false, typeof(Image));
        DialogButton("RetryButton", failed, d => d.retryButton);
        DialogButton("ReturnButton", failed, d => d.returnButton);
        GameObject clear = manager.gameClearDialog = Make("GameClearDialog", black, false, typeof(Image));
        DialogButton("NextGameButton", clear, d => d.nextGameButton);
        DialogButton("ReturnButton", clear, d => d.returnButton);

        // Loading a scene kills the previous scene's roots, so Game builds its own menu buttons
        // and review black-out.
        ReviewBlackOut(Menu());
        // Host.Show reports this object's banner once it is shown, and its interstitial while it
        // is playing.
        Make("adnet", null, true, typeof(AdfurikunBannerUtility), typeof(AdfurikunInterstitialUtility));
    }

    static void Test()
    {
        GameObject fighters = Make("Fighters");
        Make("TestObject", null, true, typeof(TestScript)).GetComponent<TestScript>().obj = fighters;
    }

    // Prefabs stay out of every scene: they are made while no scene is being built.
    static void Assets()
    {
        // Attack states are entered by attackParam 1 to 3: BlowAnim 1, SlashAnim 2 and FireAnim 3.
        // Each lasts 1 s and has a DragonAtkAnimScript.
        string[] attacks = { "BlowAnim", "SlashAnim", "FireAnim" };
        for (int i = 0; i < 15; i++)
        {
            // Each dragon N from 0 to 14 gets the script class named DragonNScript, looked up by
            // name with Type.GetType.
            GameObject dragon = Make("Dragon" + i, null, true, typeof(Image), Type.GetType("Dragon" + i + "Script"), typeof(Animator));
            for (int a = 0; a < 3; a++)
                dragon.GetComponent<Animator>().AddState(attacks[a], "attackParam", a + 1, 1, new DragonAtkAnimScript());
            Engine.AddAsset("Game/Animation/dragon/Dragon" + i + "/Dragon" + i, dragon);
            // Shadows exist only for dragons 1 to 14, as in Other/Dragon/dragon3Shadow. Loading a
            // shadow path for dragon 0 gives null.
            if (i > 0) Engine.AddAsset("Other/Dragon/dragon" + i + "Shadow", Make("dragon" + i + "Shadow", null, true, typeof(Image)));
        }
        foreach (string pattern in new[] { "slime/slime{0}/slime{0}", "fighter/fighter{0}/Fighter{0}", "wizzerd/wizzerd{0}/wiz{0}" })
            for (int color = 0; color < 6; color++)
            {
                // Each {0} is filled with the color index. Slime with color 2 gives
                // Game/Animation/slime/slime2/slime2, named slime2 after the last slash, and 3
                // kinds × 6 colors make 18 enemy prefabs.
                string path = "Game/Animation/" + string.Format(pattern, color);
                GameObject chara = Make(path.Substring(path.LastIndexOf('/') + 1), null, true,
                    typeof(Image), typeof(EnemyCharaScript), typeof(Animator));
                // Damage1 to Damage3 are entered by damageState 1 to 3, and each lasts 1 s.
                for (int d = 1; d <= 3; d++)
                    chara.GetComponent<Animator>().AddState("Damage" + d, "damageState", d, 1, new EnemyAnimCBScript());
                Engine.AddAsset(path, chara);
            }
        Engine.AddAsset("Game/Animation/Fighter0/fighter", Make("fighter", null, true, typeof(Image)));
        foreach (string bg in new[] { "bg_sougen", "bg_ishidatami", "bg_paless", "bg_ikuukan" })
            Engine.AddAsset("Game/bg/" + bg, new Texture2D(720, 1280) { name = bg });
    }
}
