/*
 * Button handlers for the game's dialogs. Each handler finds a scene object by name and forwards
 * the press to it. Retry, next stage and new game go to the game manager's failedInit, successInit
 * and reGameInit, and return loads the Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogButtonScript : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void retryButton()
	{
		GameObject.Find("GameManager").GetComponent<GameManagerScript>().failedInit();
	}

	public void returnButton()
	{
		SceneManager.LoadScene("Title");
	}

	public void nextStageButton()
	{
		GameObject.Find("GameManager").GetComponent<GameManagerScript>().successInit();
	}

	public void nextGameButton()
	{
		GameObject.Find("GameManager").GetComponent<GameManagerScript>().reGameInit();
	}

	public void positiveReview(){
		// Only Android and iPhone players open a store page; on any other platform this does
		// nothing.
		if(Application.platform == RuntimePlatform.Android){
			Application.OpenURL("market://details?id=jp.co.brarenia.dotdragon");
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			Application.OpenURL("http://appstore.com/dotdragon");
		}
	}

	public void negativeReview(){
		GameObject.Find("ReviewBlackOut").GetComponent<ReviewBlackOutScript>().invisibleDialog();
		// Sets game time back to normal speed once the dialog is closed.
		Time.timeScale = 1.0f;
	}

	public void libraryPrev(){
		GameObject.Find("DragonDictionary").GetComponent<DictionaryDialogScript>().prev();
	}

	public void libraryNext(){
		GameObject.Find("DragonDictionary").GetComponent<DictionaryDialogScript>().next();
	}

	public void libarryClose(){
		//図鑑画面を閉じる
		GameObject.Find("ReviewBlackOut").GetComponent<ReviewBlackOutScript>().invisibleDialog();
		//タイトル以外でゲームオーバーでも進化中でもないならばタイマー動かし始める
		if(SceneManager.GetActiveScene().name!="Title" && GameObject.Find("BlackOut")==null &&
		   !GameObject.Find("GameManager").GetComponent<GameManagerScript>().evolutionEffectObject.activeSelf){
			// The timer restarts only outside the Title scene, when no active object named
			// BlackOut is found and the evolution effect is hidden; GameObject.Find skips inactive
			// objects, so a hidden BlackOut counts as absent.
			GameObject.Find("Timer").GetComponent<GameLimitBarScript>().startTimeCount();
		}
	}
}
