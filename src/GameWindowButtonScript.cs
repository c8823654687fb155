using UnityEngine;

public class GameWindowButtonScript : MonoBehaviour {
	public GameObject blackOut;
	public GameObject countDownObj;
	// Start is called before the first frame update
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	//ゲーム開始前のOKボタンを押したら呼ばれる
	public void pushOKButton(){
		//ゲームスタート
		blackOut.SetActive(false);
		//カウントダウンアニメーションスタート
		countDownObj.GetComponent<GameCountDownScript>().startCountDown(true);
	}
}
