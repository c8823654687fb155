/*
 * Shows a paged dragon encyclopedia. A page index picks a title, commentary and prefab from
 * parallel fifteen-entry arrays. The saved release level decides whether a page shows the real
 * entry or a "???" placeholder with a shadow prefab. Start, OnEnable, next and prev each set the
 * page, then refresh the arrow buttons and rebuild the page, in that order. The current picture is
 * one instantiated child kept in a field and replaced on every page change.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonConstant;


public class DictionaryDialogScript : MonoBehaviour
{

	/// <summary>
	/// Zero-based index into all four page arrays; next and prev keep it within 0 to 14.
	/// </summary>
	private int nowPage;

	public GameObject prevButton;

	public GameObject nextButton;

	public GameObject title;

	public GameObject commentary;

	/// <summary>
	/// The dragon instance currently shown; makePrefab destroys it before creating the next one.
	/// </summary>
	private GameObject picture;

    /// <summary>
    /// All four arrays are indexed by the same page number and must stay the same length, because
    /// next clamps on this array while dispNextPrevButton checks LIBRARY_COMMENTARY.
    /// </summary>
    private static string[] LIBRARY_TITLE = {"エッグドラゴン", "エッグドラゴン2", "ベビードラゴン",
        "ベビードラゴン2", "キッズドラゴン", "ドラゴン", "ドラゴン2", "ドラゴン3", "ワイバーン", "ワイバーン2",
        "ワイバーン3", "グレイトドラゴン", "グレイトドラゴン2", "グレイトドラゴン3", "アルティメットドラゴン"};

    private static string[] LIBRARY_COMMENTARY = {
        "卵から出てきたばかりのドラゴン。\n歩くより、でんぐり返しで進んだほうが早いです。",
        "小さな翼が生え始めた生後間もないドラゴン。\n頭の殻にお菓子を隠しています。",
        "やっと卵の殻が取れて、ちょっと飛べるようになったドラゴン。\n好きな食べ物はトンボの唐揚げです。",
        "まだちょっと甘えんぼなドラゴン。\nちょっと機嫌が悪くなると抱っこをせがみます。",
        "顔つきがドラゴンっぽくなってきたドラゴン。\nゾウの子供とよく相撲をします。",
        "正統派のドラゴン。\n朝が弱いので、午前中寝ていることがあります。",
        "牙が大きくなったドラゴン。\n最近ちょっと腰痛です。",
        "進化したドラゴン。\n猫舌なので、熱いものは苦手です。",
        "空の覇者ワイバーン。\n屋内で飛んで、頭をぶつけました。",
        "進化したワイバーン。\n山の頂上よりも中腹が好きです。",
        "最強のワイバーン。\nリンゴを片手で、67個持てます。",
        "剛腕のグレイトドラゴン。\n岩を砕くことはできません。",
        "進化したグレイトドラゴン。\n猫背ぎみです。",
        "冷酷なグレイトドラゴン。\nエッグドラゴンには甘いです。",
        "究極進化のアルティメットドラゴン。\nオーラが出過ぎて、前が見えません。"
    };

    private static string[] DRAGON_PREFAB_PATH = {
        "Game/Animation/dragon/Dragon0/Dragon0"
        ,"Game/Animation/dragon/Dragon1/Dragon1"
        ,"Game/Animation/dragon/Dragon2/Dragon2"
        ,"Game/Animation/dragon/Dragon3/Dragon3"
        ,"Game/Animation/dragon/Dragon4/Dragon4"
        ,"Game/Animation/dragon/Dragon5/Dragon5"
        ,"Game/Animation/dragon/Dragon6/Dragon6"
        ,"Game/Animation/dragon/Dragon7/Dragon7"
        ,"Game/Animation/dragon/Dragon8/Dragon8"
        ,"Game/Animation/dragon/Dragon9/Dragon9"
        ,"Game/Animation/dragon/Dragon10/Dragon10"
        ,"Game/Animation/dragon/Dragon11/Dragon11"
        ,"Game/Animation/dragon/Dragon12/Dragon12"
        ,"Game/Animation/dragon/Dragon13/Dragon13"
        ,"Game/Animation/dragon/Dragon14/Dragon14"
    };

    /// <summary>
    /// Used for locked pages. Entry 0 is reached only if the saved release value is below zero,
    /// since page 0 otherwise passes the unlock test.
    /// </summary>
    private static string[] DRAGON_SHADOW_PREFAB_PATH = {
        "dummy"
        ,"Other/Dragon/dragon1Shadow"
        ,"Other/Dragon/dragon2Shadow"
        ,"Other/Dragon/dragon3Shadow"
        ,"Other/Dragon/dragon4Shadow"
        ,"Other/Dragon/dragon5Shadow"
        ,"Other/Dragon/dragon6Shadow"
        ,"Other/Dragon/dragon7Shadow"
        ,"Other/Dragon/dragon8Shadow"
        ,"Other/Dragon/dragon9Shadow"
        ,"Other/Dragon/dragon10Shadow"
        ,"Other/Dragon/dragon11Shadow"
        ,"Other/Dragon/dragon12Shadow"
        ,"Other/Dragon/dragon13Shadow"
        ,"Other/Dragon/dragon14Shadow"
    };
        
    // Use this for initialization
    void Start ()
    {

        // On the first activation OnEnable has already run, so the page is built a second time;
        // the Destroy in makePrefab keeps only one picture.
        nowPage = 0;
        dispNextPrevButton();
        makeDictionaryPage();

    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }

    /// <summary>
    /// Resets to the first page each time the dialog is activated, so reopening it never resumes a
    /// later page.
    /// </summary>
    public void OnEnable()
    {
        nowPage = 0;
        dispNextPrevButton();
        makeDictionaryPage();
    }

    public void next()
    {
        nowPage++;

        // Clamps at the last page: at page 14, next gives 15, which is set back to 14.
        if (LIBRARY_TITLE.Length <= nowPage)
        {
            nowPage = LIBRARY_TITLE.Length - 1;
        }

        dispNextPrevButton();
        makeDictionaryPage();
    }

    public void prev()
    {

        nowPage--;

        // Clamps at the first page: at page 0, prev gives -1, which is set back to 0.
        if (nowPage <= 0)
        {
            nowPage = 0;
        }
        
        dispNextPrevButton();
        makeDictionaryPage();

    }

    private void dispNextPrevButton()
    {
        // Both arrows are shown first, then the one pointing past an end is hidden; page 0 returns
        // early, so only prev is hidden there.
        prevButton.SetActive(true);
        nextButton.SetActive(true);

        if (nowPage == 0)
        {
            prevButton.SetActive(false);
            return;
        }

        if (nowPage == LIBRARY_COMMENTARY.Length - 1)
        {
            nextButton.SetActive(false);
        }

    }

    private void makeDictionaryPage()
    {

        // The saved release value (0 when nothing is saved) is the highest unlocked page: with 3
        // stored, pages 0 to 3 show the full entry and page 4 shows "???" with a shadow.
        if (SaveLoadScript.loadInt( CommonConstant.CommonConstant.KEY_DICTIONARY_RELEASE, 0 ) >= nowPage )
        {
            title.GetComponent<Text>().text = LIBRARY_TITLE[nowPage];
            commentary.GetComponent<Text>().text = LIBRARY_COMMENTARY[nowPage];
            makePrefab( DRAGON_PREFAB_PATH[ nowPage ] );
        }
        else
        {
            title.GetComponent<Text>().text = "???";
            commentary.GetComponent<Text>().text = "???";
            makePrefab( DRAGON_SHADOW_PREFAB_PATH[ nowPage ] );
        }

    }

    private void makePrefab( string path )
    {
        
        // Unity defers Destroy to the end of the frame, so the old and new pictures exist together
        // briefly.
        Destroy( picture );

        //ドラゴンをインスタンス化
        GameObject load = (GameObject) Resources.Load(path);
        
        picture = Instantiate(load, new Vector3(0, 0, 0), Quaternion.identity);
        // Parenting under the dialog and resetting to its local origin keeps the picture centred
        // on the dialog wherever it sits in the world.
        picture.transform.SetParent(gameObject.transform);
        picture.transform.localPosition = new Vector3(0, 0, 0);
        picture.transform.localScale = new Vector3( 2, 2, 1 );
        // Making the picture the dialog's first child means that, in UI draw order, it renders
        // underneath the dialog's other children.
        picture.transform.SetAsFirstSibling();

    }
}
