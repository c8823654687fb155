using UnityEngine;
using UnityEngine.UI;

public class GameCountDownScript : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		//画像を非表示に
		this.GetComponent<Image>().enabled=false;
	}

	// Update is called once per frame
	void Update()
	{
	}
	/// <summary>
	///countDown開始
	/// </summary>
	public void startCountDown(bool isStart)
	{
		// Setting isCount to true starts the countdown; initGame sets it back to false once the
		// countdown state has been left.
		Animator anim = this.GetComponent<Animator>();
		//画像を表示開始
		this.GetComponent<Image>().enabled=true;
		//アニメ開始
		anim.SetBool("isCount",isStart);
	}
	/// <summary>
	///画像のON/OFFを切り替え
	/// </summary>
	public void imgEnable(bool isDraw)
	{
		// The image is hidden after the countdown so it does not cover the field.
		this.GetComponent<Image>().enabled=isDraw;
	}
}
