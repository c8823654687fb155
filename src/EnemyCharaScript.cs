/*
 * A tappable enemy. Tapping the marked target sends its position and facing to GameManager, and
 * tapping any other enemy reports a miss. A static isAnimation flag, shared by every enemy, blocks
 * further taps until a miss animation finishes or a SuccessDialog object exists. The miss
 * animation moves the enemy to the dragon in 0.5 s, turns it toward the home point saved by
 * setPos, moves it back in 0.5 s, then faces it by side and clears the flag.
 */
using UnityEngine;

public class EnemyCharaScript : EnemyParentScript {

	// Use this for initialization
	void Start () {
        isAnimation = false;
    }

    // Update is called once per frame
    void Update () {
        //SuccessDialogが表示されたら、アニメーションフラグを解除する処理
        if (isAnimation && GameObject.Find("SuccessDialog") != null) {
            // Because the flag is static, whichever enemy finds the dialog first unlocks taps for
            // all enemies.
            isAnimation = false;
        }
    }

    public void pressButton() {

        // The flag is set after this block even on a miss, so every later tap on any enemy is
        // ignored until something clears it.
        if (!isAnimation) {
            //ターゲットならば告知する
            if (isTarget) {
                //敵の向きを見て、反転させるか判定する
                bool reversalFlag = gameObject.transform.localScale.x < 0;
                //GameManagerのselectCharaメソッドを呼び出し、敵の座標とドラゴンを
                //反転させるかどうかを判定するためのフラグを渡す
                GameObject.Find("GameManager").GetComponent<GameManagerScript>().selectChara(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, reversalFlag);
            }
            else {
                //ターゲットでないなら、GameManagerにミスを通知する
                GameObject.Find("GameManager").GetComponent<GameManagerScript>().targetMiss();
            }
        }

        //アニメーションを封じる
        isAnimation = true;
    }

    /// <summary>
    /// The damage animation is driven through the animator's damageState integer.
    /// </summary>
    public void changeAnim(int animState) {
        gameObject.GetComponent<Animator>().SetInteger("damageState", animState);
    }

    /// <summary>
    /// Only sets the flag, and nothing here clears it, so a marked enemy stays the target.
    /// </summary>
    public void markingTarget() {
        isTarget = true;
    }

    /// <summary>
    /// The dragon coordinates are given without the local option, while the return leg in
    /// HalfAnimationEnd passes one.
    /// </summary>
    public void MissAnimationStart(float dragonPosX, float dragonPosY) {

        //ミスしたときに発生させるアニメーション
        if (gameObject.transform.localScale.x > 0) {
            //敵を移動させる処理
            iTween.MoveTo(gameObject, iTween.Hash("x", dragonPosX, "y", dragonPosY, "time", 0.5f,
                "easeType", iTween.EaseType.linear, "oncomplete", "HalfAnimationEnd", "oncompletetarget", gameObject));
        } else {
            iTween.MoveTo(gameObject, iTween.Hash("x", dragonPosX, "y", dragonPosY, "time", 0.5f,
                "easeType", iTween.EaseType.linear, "oncomplete", "HalfAnimationEnd", "oncompletetarget", gameObject));
        }
    }

    /// <summary>
    /// Runs when the first leg finishes. With posX = 120 the x scale turns negative, and with posX
    /// = -120 it stays positive.
    /// </summary>
    private void HalfAnimationEnd() {

        float scaleX = System.Math.Abs(gameObject.transform.localScale.x);
        float scaleY = gameObject.transform.localScale.y;

        //戻る先が右側ならば反転し、そうでなければ反転しない
        if (posX > 0) {
            scaleX *= -1;
        }

        gameObject.transform.localScale = new Vector3(scaleX, scaleY, 1);

        //元の座標に戻す処理
        iTween.MoveTo(gameObject, iTween.Hash("x", posX, "y", posY, "time", 0.5f,
            "easeType", iTween.EaseType.linear, "isLocal", true, "oncomplete", "AnimationEnd", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Final callback: faces the enemy by its local x, negative when it is left of the parent
    /// origin, then unlocks taps for every enemy.
    /// </summary>
    private void AnimationEnd() {
        
        float scaleX = System.Math.Abs(gameObject.transform.localScale.x);
        float scaleY = gameObject.transform.localScale.y;

        if (gameObject.transform.localPosition.x < 0) {
            scaleX *= -1;
        }

        //最後にアニメーションを終了させる処理
        gameObject.transform.localScale = new Vector3(scaleX, scaleY, 1);
        EnemyParentScript.isAnimation = false;
    }

    /// <summary>
    /// Must be called before any miss animation, since HalfAnimationEnd sends the enemy back to
    /// these coordinates.
    /// </summary>
    public void setPos(float x, float y) {
        posX = x;
        posY = y;
    }
}
