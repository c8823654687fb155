/*
 * Sends a dragon beside its target using one of two randomly chosen offsets, then plays the attack
 * animation that matches the chosen pattern when the tween ends. mAttackPattern carries the choice
 * from move to AnimationEnd, so move must run first.
 */
using UnityEngine;

public class Dragon10Script : DragonScript {

    private static int POSITION_CORRECTION1_X = 260;
    private static int POSITION_CORRECTION1_Y = 90;
    private static int POSITION_CORRECTION2_X = 280;
    private static int POSITION_CORRECTION2_Y = 150;
    private static int ATTACK_PATTERN = 2;

    // Use this for initialization
    void Start () {	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void move(float x, float y, bool reversalFlag) {

        mMovePosX = x;
        mMovePosY = y;
        // The integer Random.Range excludes its upper bound, so this yields 1 or 2.
        mAttackPattern = Random.Range(1, ATTACK_PATTERN + 1);
        int moveX = 0;
        int moveY = 0;
        if (mAttackPattern == 1) {
            moveX = POSITION_CORRECTION1_X;
            moveY = POSITION_CORRECTION1_Y;
        } else if (mAttackPattern == 2) {
            moveX = POSITION_CORRECTION2_X;
            moveY = POSITION_CORRECTION2_Y;
        }
        // With x = 100, y = 50 and pattern 1, a reversed dragon targets (360, 140) and an
        // unreversed one targets (-160, 140).
        movePosDecide(moveX, moveY, reversalFlag);

        base.move(mMovePosX, mMovePosY, reversalFlag);
    }

    protected override void AnimationEnd() {
        base.AnimationEnd();
        changeAnim(mAttackPattern);
    }
}
