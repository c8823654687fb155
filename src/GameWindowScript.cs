/*
 * Shows the start window's time-limit caption and a last-level notice. Each frame, Update swaps in
 * the 5-second caption once the clear flag is saved and the 10-second caption otherwise; the game
 * manager toggles the NG message.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameWindowScript : MonoBehaviour {
	public UnityEngine.UI.Image title5SecImg;
	public UnityEngine.UI.Image title10SecImg;
	public UnityEngine.UI.Image NGMissMessage;
	// Start is called before the first frame update
	void Start () 
	{
		title5SecImg.enabled=false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//クリアフラグが立っているならば5秒
		if(SaveLoadScript.loadBoolean(CommonConstant.CommonConstant.KEY_CLEAR_FLAG,false))
		{
			// A swap happens only while the other caption is enabled; when both are disabled,
			// neither changes.
			if(title10SecImg.enabled)
			{
				title10SecImg.enabled=false;
				title5SecImg.enabled=true;
			}
		}else
		{
			if(title5SecImg.enabled)
			{
				title10SecImg.enabled=true;
				title5SecImg.enabled=false;
			}
		}
	}

	public void enableNGMessage()
	{
		NGMissMessage.enabled=true;
	}
	public void disableNGMessage()
	{
		NGMissMessage.enabled=false;
	}
}
