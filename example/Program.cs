// The host's part, in place of Unity's player: registers the scenes and assets (Scenes.cs), loads
// Title or the scene named as the argument, and reads typed commands from standard input:
// tap NAME | tap PARENT/CHILD/..., wait SECONDS, show (see the README).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        // With no argument, play starts at Title. Settings are read from and saved to
        // playerprefs.txt, a path relative to the working directory.
        Start(args.Length > 0 ? args[0] : "Title", "playerprefs.txt");
        // Each command, frames included, finishes before the next line is read, and the end of
        // input ends the loop.
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    // Loads the scene afresh, with the settings kept in that file, and plays its first frame.
    public static void Start(string scene, string prefsPath)
    {
        // Reset must come first, since it empties the scene and asset tables that Register then
        // fills. LoadScene afterwards looks the scene up by name among them.
        Engine.Reset(prefsPath);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // This first frame runs Start and then Update for the new scene's scripts.
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Splitting into at most two parts lets the argument keep its inner spaces: "tap Start
        // Button" gives "tap" and "Start Button".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // A wait runs round(seconds × 60) frames: 0.5 gives 30, 0.01 gives 1 and a negative time
        // gives none. A time that does not parse falls through to the usage line.
        if (words[0] == "tap") Tap(arg);
        else if (words[0] == "wait" && double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
            for (long frame = (long)Math.Round(seconds * 60); frame > 0; frame--) Engine.Frame();
        else if (words[0] == "show") Console.Write(Show());
        else Console.WriteLine("commands: tap NAME | tap PARENT/CHILD, wait SECONDS, show");
    }

    // Runs the handler that the scene binds to the object, as a finger's tap would, then one frame.
    static void Tap(string path)
    {
        // GameObject.Find matches the first name among all active objects. Each later name must be
        // an active direct child of the previous match, so "BlackOut/FailedDialog/ReturnButton"
        // picks that ReturnButton and not the ones in the other dialogs.
        string[] names = path.Split('/');
        GameObject target = GameObject.Find(names[0]);
        foreach (string name in names.Skip(1))
            target = target == null ? null : Enumerable.Range(0, target.transform.childCount)
                .Select(i => target.transform.GetChild(i).gameObject)
                .FirstOrDefault(child => child.name == name && child.activeInHierarchy);
        if (target == null)
        {
            Console.WriteLine("nothing to tap: " + path);
            return;
        }
        // Only the first of Button, EnemyCharaScript and Toggle found on the object is used,
        // checked in that order. An object with none of them still gets the frame.
        if (target.GetComponent<Button>() is Button button) button.onClick();
        else if (target.GetComponent<EnemyCharaScript>() is EnemyCharaScript chara) chara.pressButton();
        else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
        Engine.Frame();
    }

    // The screen, as the renderer's stand-in: every active object under its parent.
    public static string Show()
    {
        var text = new StringBuilder(SceneManager.GetActiveScene().name + "\n");
        void Add(GameObject go, int depth)
        {
            // An inactive object is skipped along with its whole subtree. Each level adds two
            // spaces of indent, and roots start at two.
            if (!go.activeInHierarchy) return;
            Transform t = go.transform;
            text.Append(' ', depth * 2).Append(go.name).Append(" pos ").Append(V(t.localPosition)).Append(" scale ").Append(V(t.localScale));
            if (go.GetComponent<Image>() is Image image)
                text.Append(image.enabled ? " image on" : " image off").Append(" color ")
                    .Append(string.Join(",", new[] { image.color.r, image.color.g, image.color.b, image.color.a }.Select(N)))
                    .Append(image.sprite == null ? "" : " sprite " + image.sprite.texture.name);
            if (go.GetComponent<Text>() is Text label) text.Append(" text \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            if (go.GetComponent<Toggle>() is Toggle toggle) text.Append(" isOn ").Append(toggle.isOn);
            if (go.GetComponent<AudioSource>() is AudioSource audio) text.Append(" audio ").Append(audio.state);
            if (go.GetComponent<CanvasRenderer>() is CanvasRenderer canvas) text.Append(" alpha ").Append(N(canvas.GetAlpha()));
            if (go.GetComponent<Animator>() is Animator animator && animator.current != null) text.Append(" state ").Append(animator.current.name);
            if (go.GetComponent<AdfurikunBannerUtility>() is AdfurikunBannerUtility banner && banner.shown)
                text.Append(" banner ").Append(banner.width).Append('x').Append(banner.height);
            if (go.GetComponent<AdfurikunInterstitialUtility>() is AdfurikunInterstitialUtility ad && ad.playing > 0)
                text.Append(" interstitial playing");
            text.Append('\n');
            for (int i = 0; i < t.childCount; i++) Add(t.GetChild(i).gameObject, depth + 1);
        }
        // Roots kept by DontDestroyOnLoad come after the scene's own.
        foreach (GameObject root in Engine.Roots) Add(root, 1);
        return text.ToString();
    }

    /// <summary>
    /// Prints up to two decimals in the invariant culture: 0.5 prints 0.5, 1 prints 1 and 0.333
    /// prints 0.33.
    /// </summary>
    static string N(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    static string V(Vector3 v) => "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")";
}
