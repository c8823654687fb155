/*
 * When this animator state exits, the game manager's initGame starts the round.
 */
using UnityEngine;

public class CountDownAnimControllScript : StateMachineBehaviour {
	//ステートから抜けるときのアニメーションが終了したら呼ばれる
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		GameObject.Find("GameManager").GetComponent<GameManagerScript>().initGame();
	}
}
