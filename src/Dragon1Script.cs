/*
 * Places a dragon at a fixed horizontal offset from its target, mirrored by facing, and picks its
 * attack animation after the move.
 */
using UnityEngine;

public class Dragon1Script : DragonScript {

    private static int POSITION_CORRECTION_X = 90;
    private static int POSITION_CORRECTION_Y = 0;
    private static int ATTACK_PATTERN = 1;

    // Use this for initialization
    void Start () {	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void move(float x, float y, bool reversalFlag) {

        // With x = -50, a reversed dragon lands at 40 and an unreversed one lands at -140.
        x += POSITION_CORRECTION_X * (reversalFlag ? 1 :-1);
        y += POSITION_CORRECTION_Y;

        base.move(x, y, reversalFlag);
    }

    protected override void AnimationEnd() {
        base.AnimationEnd();
        // Equal bounds of 1 make the integer Random.Range return 1 every time.
        changeAnim(Random.Range(1, ATTACK_PATTERN));
    }
}
