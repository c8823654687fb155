/*
 * Leaving this animator state reports a won stage through successStage.
 */
using UnityEngine;

public class EnemyAnimCBScript : StateMachineBehaviour {
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		GameObject.Find("GameManager").GetComponent<GameManagerScript>().successStage();
	}
}
