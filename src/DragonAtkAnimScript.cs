/*
 * When the dragon's animator leaves one of three attack states, tells the scene's GameManager
 * which attack finished, numbered 1 to 3. Leaving any other state does nothing.
 */
using UnityEngine;

public class DragonAtkAnimScript : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        // States are matched by hashing their full layer path, so renaming a state or the layer
        // stops that attack from being reported.
        if (Animator.StringToHash("Base Layer.BlowAnim") == stateInfo.fullPathHash) {
            //息攻撃
            GameObject.Find("GameManager").GetComponent<GameManagerScript>().dragonAttack(1);
        } else if (Animator.StringToHash("Base Layer.SlashAnim") == stateInfo.fullPathHash) {
            //斬撃攻撃
            GameObject.Find("GameManager").GetComponent<GameManagerScript>().dragonAttack(2);
        } else if (Animator.StringToHash("Base Layer.FireAnim") == stateInfo.fullPathHash) {
            //火炎攻撃
            GameObject.Find("GameManager").GetComponent<GameManagerScript>().dragonAttack(3);
        }

    }
}
