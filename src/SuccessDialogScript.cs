using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the stage label and the clear time on the success dialog.
/// </summary>
public class SuccessDialogScript : MonoBehaviour {

    public GameObject stageText;
    public GameObject clearTimeText;

    private float startTime;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        startTime += Time.deltaTime;
    }

    //タイムを初期化するメソッド
    public void startTimer() {
        // The clear time is measured against realtimeSinceStartup, which keeps running while the
        // game is paused.
        startTime = Time.realtimeSinceStartup;
        Debug.Log("startTime=" + startTime);
    }

    //クリアタイムを計算して、表示するメソッド
    public void stopTimer() {
        float time = Time.realtimeSinceStartup - startTime;
        Debug.Log("time=" + time);
        // The decimal point becomes an apostrophe, so 2.345 is shown as 02'34 and 12.345 as 12'34.
        string strTime = time.ToString("00.000").Replace(".", "'");
        strTime = strTime.Substring(0, strTime.Length - 1);

        //クリアタイムを表示
        clearTimeText.GetComponent<Text>().text = strTime;
    }

    //ステージを設定するメソッド
    public void setStage(int level, int stage) {
        // Level and stage are zero-based, so (0, 2) is shown as "Lv.1-3".
        stageText.GetComponent<Text>().text = "Lv." + (level + 1) + "-" + (stage + 1);
    }
}
