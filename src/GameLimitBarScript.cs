/*
 * Runs the stage time limit by tweening limitBar's X scale to 0 with iTween. When the tween
 * completes, AnimationEnd reports failure to the game manager. stopTimeCount halts the scale tween
 * and resetTimeCount restores full scale. Update hides the miss mark once it has been shown for
 * over a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLimitBarScript : MonoBehaviour
{
	public GameObject limitBar;
	public GameObject missEffect;
	private float oneSecCounter;

	void Start()
	{
		disableMissMessage();
	}

	void Update()
	{
		//バツマークが表示されているとき
		if(missEffect.GetComponent<Image>().enabled)
		{
			//タイマースタート
			oneSecCounter+=Time.deltaTime;
			//1秒経過したら消す
			if(oneSecCounter>1)
			{
				disableMissMessage();
				oneSecCounter = 0;
			}
		}
	}

	///タイマースタート
	public void startTimeCount()
	{
		//_制限時間設定
		float animTime = 10;
		if(SaveLoadScript.loadBoolean(CommonConstant.CommonConstant.KEY_CLEAR_FLAG,false)){
			// Once the clear flag is saved, the limit drops from 10 to 5 seconds.
			animTime = 5;
		}
		// iTween sends AnimationEnd to this object by name, so renaming that method breaks the
		// timeout failure.
		iTween.ScaleTo(limitBar,iTween.Hash("x",0f,"time",animTime,"easeType",iTween.EaseType.linear,
		"oncomplete","AnimationEnd","oncompletetarget",this.gameObject));
	}

	///タイマー停止
	public void stopTimeCount()
	{
		iTween.Stop(limitBar,"scale");
	}

	///タイマーリセット
	public void resetTimeCount()
	{
		limitBar.transform.localScale=new Vector3(1,1,1);
	}

	/// 失敗
	private void AnimationEnd()
	{
		Debug.Log("アニメーション終了");
		//ゲームオーバー
		GameObject.Find("GameManager").GetComponent<GameManagerScript>().failedStage();
	}

	/// ミスを知らせるバツマークを表示する
	public void enableMissMessageOneSecond()
	{
		missEffect.GetComponent<Image>().enabled = true;
	}

	/// ミスを知らせるバツマークを非表示する
	private void disableMissMessage()
	{
		missEffect.GetComponent<Image>().enabled = false;
	}
}
