/*
 * Plays a dragon evolution effect as a coroutine. The effect image blinks, the old dragon is
 * swapped for the new one, the effect fades out, and the callback runs last; the game manager
 * passes restartInit as that callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DragonEvolutionAnimScript : MonoBehaviour {
	public delegate void onComplete();

	// Start is called before the first frame update
	void Start () {
		
	}
	
	void Update () {

	}
	private IEnumerator EvoAnim(GameObject oldDragon,GameObject newDragon, onComplete restartInit){
		newDragon.SetActive(false);
		// Ten steps of 0.1 s flip alpha between 0 and 1, about one second in all; any alpha other
		// than exactly 1 becomes 1.
		for(int ii=0;ii<10;ii++){
			float alpha = this.gameObject.GetComponent<CanvasRenderer>().GetAlpha();
			if(alpha==1){
				this.gameObject.GetComponent<CanvasRenderer>().SetAlpha(0);
			}else{
				this.gameObject.GetComponent<CanvasRenderer>().SetAlpha(1);
			}
			yield return new WaitForSeconds(0.1f);
		}
		oldDragon.SetActive(false);
		newDragon.SetActive(true);
		//初期化
		this.gameObject.GetComponent<Image>().color = Color.white;
		float alpha2 = 1;
		// Alpha drops by 0.05 every 0.1 s, so the fade takes about 20 steps, two seconds.
		while(alpha2>0){
			this.gameObject.GetComponent<CanvasRenderer>().SetAlpha(alpha2);
			alpha2-=0.05f;
			yield return new WaitForSeconds(0.1f);
		}
		restartInit();
	}

	public void startEvolutionAnim(GameObject oldDragon,GameObject newDragon, onComplete restartInit){
		StartCoroutine(EvoAnim(oldDragon,newDragon,restartInit));
	}
}
