/*
 * Shared dragon behaviour: resets the sprite, tweens it to a point over one second, mirrors it
 * left or right, selects an attack through the animator's attackParam integer, and blinks its
 * image. move records the facing and registers AnimationEnd on this object as the tween's
 * completion callback, so a subclass override of AnimationEnd runs when the dragon arrives.
 * Subclasses fill mMovePosX, mMovePosY and mAttackPattern in their own move before calling this
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonConstant;

public class DragonScript : MonoBehaviour {
    /// <summary>
    /// Written by move and read by AnimationEnd, so the facing survives until the tween completes.
    /// </summary>
    private bool isEnemyReversal;
    protected int mAttackPattern;
    protected float mMovePosX;
    protected float mMovePosY;
    private float animationTime_;

    // Use this for initialization
    void Start() {
        animationTime_ = 0;
    }

    // Update is called once per frame
    void Update() {

    }

    public void init() {
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
        // Replaces any mirroring left by an earlier move with the shared scale constants.
        gameObject.transform.localScale = new Vector3(CommonConstant.CommonConstant.SCALE_X, CommonConstant.CommonConstant.SCALE_Y, 1);
        gameObject.GetComponent<Image>().enabled = true;
    }

    public void changeAnim(int animState) {
        GetComponent<Animator>().SetInteger("attackParam", animState);
    }

    public virtual void move(float x, float y, bool reversalFlag) {
        isEnemyReversal = reversalFlag;

        //敵を移動させる処理
        iTween.MoveTo(gameObject, iTween.Hash("x", x, "y", y, "islocal", true, "time", 1f,
            "easeType", iTween.EaseType.linear, "oncomplete", "AnimationEnd", "oncompletetarget", gameObject));

        float scaleX = gameObject.transform.localScale.x;
        float scaleY = gameObject.transform.localScale.y;


        // A negative x scale mirrors the sprite. Taking the absolute value first keeps the size
        // and sets only the sign.
        if (isEnemyReversal) {
            gameObject.transform.localScale = new Vector3(-System.Math.Abs(scaleX), scaleY, 1);
        } else {
            gameObject.transform.localScale = new Vector3(System.Math.Abs(scaleX), scaleY, 1);
        }
    }

    /// <summary>
    /// Runs as the tween callback and reapplies the sign recorded by the latest move while keeping
    /// the size.
    /// </summary>
    protected virtual void AnimationEnd() {
        float scaleX = gameObject.transform.localScale.x;
        float scaleY = gameObject.transform.localScale.y;

        if (isEnemyReversal) {
            gameObject.transform.localScale = new Vector3(System.Math.Abs(scaleX) * (-1), scaleY, 1);
        } else {
            gameObject.transform.localScale = new Vector3(System.Math.Abs(scaleX) * 1, scaleY, 1);
        }
    }

    protected void movePosDecide(int movex, int movey, bool reverse) {
        // The x offset is mirrored by facing. With mMovePosX = 100 and movex = 200, reverse gives
        // 300 and not reverse gives -100.
        mMovePosX += movex * (reverse ? 1 : -1);
        mMovePosY += movey;
    }

    //点滅アニメーション（コルーチン）
    private IEnumerator BlinkAnimation() {
        yield return new WaitForSeconds(0.5f);
        // Ten toggles is an even count, so the image ends as it started, about 1.1 s after
        // startBlink (0.5 s plus 10 × 0.06 s).
        for (int i = 0; i < 10; i++) {
            gameObject.GetComponent<Image>().enabled = !gameObject.GetComponent<Image>().enabled;
            yield return new WaitForSeconds(0.06f);
        }
    }

    public void startBlink() {
        // The coroutine is started by its name string, so renaming BlinkAnimation breaks this
        // call.
        StartCoroutine("BlinkAnimation");
    }
}
