/*
 * Runs the find-the-target round. Start loads the saved level and stage, then builds the dragon,
 * the background and the start dialog. After the count-down, initGame places characters on
 * shuffled slots with the target created last. Other scripts call selectChara, dragonAttack,
 * targetMiss and successStage, and the timer's timeout calls failedStage. The dialog buttons lead
 * through evolutionStart, which may advance the stage and level and play the evolution effect, and
 * then restartInit destroys the round's objects and rebuilds the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{
	// ステージ情報管理部
	private int[,] CHARA_POS = new int[,]{
											{ 10, 350},
											{ 0, -350},
											{ -322, -350},
											{ 247, -350},
											{ 327, -302},
											{ 231, 387},
											{ 84, 252},
											{ -344, 82},
											{ -120, 375},
											{ 247, 34},
											{ 48, -267},
											{ -171, -330},
											{ 327, 327},
											{ 181, 189},
											{ 208, -110},
											{ 160, -282},
											{ -248, -267},
											{ -322, 279},
											{ -322, -74},
											{ -72, -267},
											{ 327, -110},
											{ 295, -197},
											{ -344, -197},
											{ 327, 130},
											{ 361, -14},
											{ -296, 176},
											{ -248, 350},
											{ 160, 327},
											{ -142, 279},
											{ 313, 237}};


	/// <summary>
	/// One dragon prefab per level, indexed by level in makeDragon; its 15 entries match the 15
	/// levels of STAGE_DATA.
	/// </summary>
	private string[] dragonPrefabPath = new string[]{
		"Game/Animation/dragon/Dragon0/Dragon0",
		"Game/Animation/dragon/Dragon1/Dragon1",
		"Game/Animation/dragon/Dragon2/Dragon2",
		"Game/Animation/dragon/Dragon3/Dragon3",
		"Game/Animation/dragon/Dragon4/Dragon4",
		"Game/Animation/dragon/Dragon5/Dragon5",
		"Game/Animation/dragon/Dragon6/Dragon6",
		"Game/Animation/dragon/Dragon7/Dragon7",
		"Game/Animation/dragon/Dragon8/Dragon8",
		"Game/Animation/dragon/Dragon9/Dragon9",
		"Game/Animation/dragon/Dragon10/Dragon10",
		"Game/Animation/dragon/Dragon11/Dragon11",
		"Game/Animation/dragon/Dragon12/Dragon12",
		"Game/Animation/dragon/Dragon13/Dragon13",
		"Game/Animation/dragon/Dragon14/Dragon14"
	};

	// Unity画面情報
	public GameObject blackOut;
	/// <summary>
	/// Each enable method activates one of these dialogs together with blackOut and deactivates the
	/// others.
	/// </summary>
	public GameObject startDialog;
	public GameObject succsessDialog;
	public GameObject failedDialog;
	public GameObject gameClearDialog;
	/// <summary>
	/// Active only while the evolution effect plays; DialogButtonScript reads activeSelf so it does
	/// not restart the timer then.
	/// </summary>
	public GameObject evolutionEffectObject;
	public GameObject targetFrame;
	/// <summary>
	/// Parent of the dragon and of every character, so CHARA_POS values are local positions inside
	/// it.
	/// </summary>
	public GameObject characterField;

	// キャラクター
	private string[,] PREFAB_PATH_ARRAY = new string[,]{
		{"Game/Animation/slime/slime0/slime0",
		 "Game/Animation/slime/slime1/slime1",
		 "Game/Animation/slime/slime2/slime2",
		 "Game/Animation/slime/slime3/slime3",
		 "Game/Animation/slime/slime4/slime4",
		 "Game/Animation/slime/slime5/slime5"},
		{"Game/Animation/fighter/fighter0/Fighter0",
		 "Game/Animation/fighter/fighter1/Fighter1",
		 "Game/Animation/fighter/fighter2/Fighter2",
		 "Game/Animation/fighter/fighter3/Fighter3",
		 "Game/Animation/fighter/fighter4/Fighter4",
		 "Game/Animation/fighter/fighter5/Fighter5"},
		{"Game/Animation/wizzerd/wizzerd0/wiz0",
		 "Game/Animation/wizzerd/wizzerd1/wiz1",
		 "Game/Animation/wizzerd/wizzerd2/wiz2",
		 "Game/Animation/wizzerd/wizzerd3/wiz3",
		 "Game/Animation/wizzerd/wizzerd4/wiz4",
		 "Game/Animation/wizzerd/wizzerd5/wiz5"}
	
	};

	private GameObject dragonObj;
	/// <summary>
	/// makeDragon moves the current dragon here before creating the next one, so the evolution
	/// effect can swap the two and releaseData can destroy the previous one.
	/// </summary>
	private GameObject oldDragonObj;
	public GameObject coundDownObject;
	public GameObject timeLimitBar;

	/// <summary>
	/// A permutation of the 30 CHARA_POS row indexes. The nth character created takes row
	/// charaPosDecide[n], so no two characters share a slot and a stage can place at most 30.
	/// </summary>
	private int[] charaPosDecide;
	/// <summary>
	/// Current level, the first STAGE_DATA index, running 0 to 14.
	/// </summary>
	private int nowLevel;
	/// <summary>
	/// Stage within the level, the second STAGE_DATA index, running 0 to 2; makeGameUI saves both
	/// values.
	/// </summary>
	private int nowStage;

	/// <summary>
	/// Copy of the target prefab shown in the start dialog.
	/// </summary>
	private GameObject targetObject;
	/// <summary>
	/// A second copy of the target, shown in targetFrame during play; releaseData destroys both
	/// copies.
	/// </summary>
	private GameObject inTargetWindowObject;
	/// <summary>
	/// Every character of the current round, with the target as the last element; releaseData
	/// empties it.
	/// </summary>
	private List<GameObject> enemyArray;

	/// <summary>
	/// Row of PREFAB_PATH_ARRAY for the target, taken from STAGE_DATA field 6.
	/// </summary>
	private int searchCharaType;
	/// <summary>
	/// Column of PREFAB_PATH_ARRAY for the target, taken from STAGE_DATA field 7.
	/// </summary>
	private int searchCharaColor;
	//広告
	AdfurikunInterstitialUtility interstitialUtility;
	AdfurikunBannerUtility bannerUtility;

	/// <summary>
	/// Banner size in pixels and a bottom-centred origin for it, all computed in Start.
	/// </summary>
	private float x;
	private float y;
	private float width;
	private float height;

	void Start()
	{
		//広告
		GameObject AUObj = GameObject.Find ("adnet");
		// The ad setup runs only when an object named adnet exists; otherwise both ad utilities
		// stay null, which enableSuccessDialog checks before it plays an interstitial.
		if(AUObj != null)
		{
			// 320 by 50 dp in pixels: at 480 dpi the scale is 3, which gives 960 by 150.
			width  = convertDpToPx(320);
			height = convertDpToPx(50);

			bannerUtility = AUObj.GetComponent<AdfurikunBannerUtility>();
			if(bannerUtility != null)
			{
				// Centres the banner horizontally at the bottom of the screen; a 1080-pixel-wide
				// screen and a 960-pixel banner give x = 60.
				x = (Screen.width  - width) / 2;
				y = Screen.height - height;
			}

			// The banner is requested here only on Android; HandleLoadFinish shows it once it is
			// loaded and HandleLoadError requests it again.
			if(Application.platform == RuntimePlatform.Android){
				bannerUtility.loadBannerView();
			}
			bannerUtility.onLoadFinish = HandleLoadFinish;
			bannerUtility.onLoadError  = HandleLoadError;

			//インスターを読み込む
			interstitialUtility = AUObj.GetComponent<AdfurikunInterstitialUtility>();
			// Loading starts now so an interstitial can be ready by the first success dialog; the
			// handlers below request a new one after a failure or after playback.
			interstitialUtility.loadInterstitial();

			interstitialUtility.onPrepareSuccess       = HandlePrepareSuccess;
			interstitialUtility.onPrepareFailure       = HandlePrepareFailure;
			interstitialUtility.onFinishPlaying        = HandleFinishPlaying;
		}
		//キャラ配置のランダム設定
		charaPosDecide = new int[CHARA_POS.GetLength(0)];
		// Starts as the identity order 0 to 29; shuffleEnemyPos reorders it before each round and
		// after each miss.
		for (int ii=0;ii<CHARA_POS.GetLength(0);ii++){
			charaPosDecide[ii]=ii;
		}
		enemyArray = new List<GameObject>();

		// Resumes from the saved level and stage, 0 when nothing was saved; both must be valid
		// STAGE_DATA indexes.
		nowLevel = SaveLoadScript.loadInt(CommonConstant.CommonConstant.KEY_NOW_LEVEL,0);
		nowStage = SaveLoadScript.loadInt(CommonConstant.CommonConstant.KEY_NOW_STAGE,0);

		//ドラゴン作成
		makeDragon(nowLevel);

		updateBackGround();

		// Must come after makeDragon, because makeGameUI calls init on dragonObj; updateBackGround
		// above reads the level and stage just loaded.
		makeGameUI();
	}

	// Update is called once per frame
	void Update()
	{
	}
	/// ゲーム開始時の設定UI
	private void makeGameUI()
	{
		//スタート画面を作る
		enableStartDialog();
		// 最終ステージ
		SaveLoadScript.saveInt(CommonConstant.CommonConstant.KEY_NOW_LEVEL,nowLevel);
		// Saving here records the stage about to start, so the next launch resumes at it.
		SaveLoadScript.saveInt(CommonConstant.CommonConstant.KEY_NOW_STAGE,nowStage);
		//図鑑覚えたキャラ増やす
		//図鑑説明をクリアした時に登録する
		if(SaveLoadScript.loadBoolean(CommonConstant.CommonConstant.KEY_CLEAR_FLAG,false)&&SaveLoadScript.loadInt(CommonConstant.CommonConstant.KEY_DICTIONARY_RELEASE,0)<nowLevel){
			// Runs only once the clear flag is set; the stored value is raised to nowLevel and is
			// never lowered.
			SaveLoadScript.saveInt(CommonConstant.CommonConstant.KEY_DICTIONARY_RELEASE,nowLevel);
		}
		//探すキャラの種類と色
		searchCharaType = GameManagerScript.STAGE_DATA[nowLevel,nowStage,6];
		// For example, STAGE_DATA[0,0] is {0,0,1,1,2,1,0,0,0}, so the target is row 0, column 0 of
		// PREFAB_PATH_ARRAY.
		searchCharaColor = GameManagerScript.STAGE_DATA[nowLevel,nowStage,7];

		//StartDialogにターゲットキャラを表示
		targetObject=(GameObject)Resources.Load(PREFAB_PATH_ARRAY[searchCharaType,searchCharaColor]);
		// The same prefab is instantiated twice: one copy 30 units up in the start dialog and one
		// centred in targetFrame.
		Vector3 pos = new Vector3(0,0,0);
		//キャラクター生成
		targetObject=Instantiate(targetObject,pos,Quaternion.identity);
		//キャラクターのペアレントをフィールドに設定
		targetObject.transform.SetParent(startDialog.transform);
		//フィールドのサイズに合わせる
		targetObject.transform.localScale = new Vector3(CommonConstant.CommonConstant.SCALE_X,CommonConstant.CommonConstant.SCALE_Y,1);
		targetObject.transform.localPosition  = new Vector3(0,30,1);

		//targetFrameに探すキャラを表示
		inTargetWindowObject=(GameObject)Resources.Load(PREFAB_PATH_ARRAY[searchCharaType,searchCharaColor]);
		//キャラクター生成
		inTargetWindowObject=Instantiate(inTargetWindowObject,pos,Quaternion.identity);
		//キャラクターのペアレントをフィールドに設定
		inTargetWindowObject.transform.SetParent(targetFrame.transform);
		//フィールドのサイズに合わせる
		inTargetWindowObject.transform.localScale = new Vector3(CommonConstant.CommonConstant.SCALE_X,CommonConstant.CommonConstant.SCALE_Y,1);
		inTargetWindowObject.transform.localPosition = new Vector3(0,0,1);

		//ドラゴンのsil画像作成
		dragonObj.GetComponent<DragonScript>().init();
	}

	//ゲームを開始する
	public void initGame()
	{
		//ゲームスタート
		coundDownObject.GetComponent<GameCountDownScript>().startCountDown(false);
		// Reached when the count-down animator state exits: the count-down flag is reset and its
		// image is hidden before play starts.
		coundDownObject.GetComponent<GameCountDownScript>().imgEnable(false);

		//ゲームの制限時間付きバーを動かす
		timeLimitBar.GetComponent<GameLimitBarScript>().startTimeCount();

		//ダイアログのスコアカウントスタート
		succsessDialog.GetComponent<SuccessDialogScript>().startTimer();
		// The success dialog's timer runs from here until selectChara stops it; the current level
		// and stage go with it.
		succsessDialog.GetComponent<SuccessDialogScript>().setStage(nowLevel,nowStage);

		//敵をランダム配置座標の作成
		shuffleEnemyPos();

		//キャラクターの生成
		//形状
		for(int ii=0;ii<GameManagerScript.STAGE_DATA[nowLevel,nowStage,1];ii++){
			// Fields 0 to 5 form three type-and-count pairs, all created with color 0. For
			// STAGE_DATA[0,0] that is none of type 0, one of type 1 and one of type 2, and with
			// the target three characters. The counts plus one must not exceed 30; the last
			// level's stage 0 uses 27+1+1+1 = 30.
			makeStage(GameManagerScript.STAGE_DATA[nowLevel,nowStage,0],0);
		}
		//色(形状追加)
		for(int ii=0;ii<GameManagerScript.STAGE_DATA[nowLevel,nowStage,3];ii++){
			makeStage(GameManagerScript.STAGE_DATA[nowLevel,nowStage,2],0);
		}
		//色(色追加)
		for(int ii=0;ii<GameManagerScript.STAGE_DATA[nowLevel,nowStage,5];ii++){
			// The target is created after every decoy, so it is the last element of enemyArray,
			// which the marking and SetAsLastSibling calls below rely on; as last sibling it also
			// draws above the others.
			makeStage(GameManagerScript.STAGE_DATA[nowLevel,nowStage,4],0);
		}
		//ターゲット
		makeStage(searchCharaType,searchCharaColor);

		// ターゲットのキャラをタップできるようにする
		enemyArray[enemyArray.Count-1].GetComponent<EnemyCharaScript>().markingTarget();
		// ターゲットキャラをリストの最後からみんなのキャラクターの上に移動する
		enemyArray[enemyArray.Count-1].transform.SetAsLastSibling();

		// enableFailedDialog deactivates the field, so it is activated again here for play.
		characterField.SetActive(true);
	}

	/// <summary>
	///キャラ配置の乱数を作る
	/// </summary>
	private void shuffleEnemyPos(){
		// 配列をシャッフル
		for (int i = 0; i < charaPosDecide.Length; i++)
		{
			// Random.Range with int arguments excludes the maximum, so rand is in [0, Length).
			// Swapping keeps the array a permutation, so positions stay distinct.
			int rand = Random.Range(0,charaPosDecide.Length);
			int temp = charaPosDecide[i];
			charaPosDecide[i] = charaPosDecide[rand];
			charaPosDecide[rand] = temp;
		}
	}

	/// <summary>
	/// 最初のダイアログを表示する
	/// </summary>
	public void enableStartDialog()
	{
		blackOut.SetActive(true);
		startDialog.SetActive(true);

		failedDialog.SetActive(false);
		succsessDialog.SetActive(false);
		gameClearDialog.SetActive(false);
		characterField.SetActive(true);

		//最後のステージ到達だとNGテキスト表示
		if(nowLevel>=GameManagerScript.STAGE_DATA.GetLength(0)-1){
			// Levels 14 and above, the last of 15, show the NG message. The lookup by name runs
			// after startDialog is activated, because GameObject.Find skips inactive objects.
			GameObject.Find("StartDialog").GetComponent<GameWindowScript>().enableNGMessage();
		}else{
			GameObject.Find("StartDialog").GetComponent<GameWindowScript>().disableNGMessage();
		}
	}

	/// <summary>
	/// 失敗ダイアログを表示する
	/// </summary>
	private void enableFailedDialog()
	{
		blackOut.SetActive(true);
		startDialog.SetActive(false);

		failedDialog.SetActive(true);
		succsessDialog.SetActive(false);
		gameClearDialog.SetActive(false);
		// Hiding characterField also hides the dragon and the characters behind the failure
		// dialog.
		characterField.SetActive(false);
	}

	/// <summary>
	///成功ダイアログを表示する
	/// </summary>
	private void enableSuccessDialog()
	{
		blackOut.SetActive(true);
		startDialog.SetActive(false);

		failedDialog.SetActive(false);
		succsessDialog.SetActive(true);
		gameClearDialog.SetActive(false);

		//インタースティシャル広告を表示
		Debug.Log("ダイアログ表示="+(interstitialUtility != null && interstitialUtility.isPreparedInterstitial()).ToString());
		// An interstitial plays only when the ad object was found and an ad is prepared; otherwise
		// the success dialog shows alone.
		if(interstitialUtility != null && interstitialUtility.isPreparedInterstitial())
		{
			Debug.Log("インターオン");
			interstitialUtility.playInterstitial();
		}
	}

	/// <summary>
	///ゲームクリアダイアログを表示する
	/// </summary>
	private void enableGameClearDialog()
	{
		blackOut.SetActive(true);
		startDialog.SetActive(false);

		failedDialog.SetActive(false);
		succsessDialog.SetActive(false);
		gameClearDialog.SetActive(true);
	}

	/// <summary>
	///キャラクターを作る
	/// </summary>
	private void makeStage(int charaType,int charaColor)
	{
		GameObject child = makeChara(charaType,charaColor);
		initCharaPosition(child);
		// Add must come after makeChara, which uses the current count as the slot index; adding
		// first would skip a slot and could run past the 30 positions.
		enemyArray.Add(child);
	}

	/// <summary>
	///キャラクターの絵を作る
	/// </summary>
	private GameObject makeChara(int charaType,int charaColor)
	{
		//ステージからキャラクターの情報を取得
		GameObject c = Resources.Load(PREFAB_PATH_ARRAY[charaType,charaColor]) as GameObject;
		Vector3 pos = new Vector3(0,0,0);
		//キャラクター生成
		c=Instantiate(c,pos,Quaternion.identity);
		//キャラクターのペアレントをフィールドに設定
		c.transform.SetParent(this.characterField.transform);
		//X
		Vector3 charapos = new Vector3(CHARA_POS[charaPosDecide[enemyArray.Count],0],
									   CHARA_POS[charaPosDecide[enemyArray.Count],1],
									   1);
		// With two characters already in enemyArray, this one gets CHARA_POS row
		// charaPosDecide[2]; z is 1, while the dragon sits at z -1.
		c.transform.localPosition  = charapos;
		return c;
	}

	/// <summary>
	/// 座標にあわせて画像の向きを変える
	/// </summary>
	private void initCharaPosition(GameObject chara){
		// A negative x gets a negated X scale, which mirrors the sprite; x = 0 and positive x keep
		// the normal scale. For example, x = -322 gives -SCALE_X.
		if(chara.transform.localPosition.x<0){
			//符号を変えて右側向き
			chara.transform.localScale = new Vector3(-CommonConstant.CommonConstant.SCALE_X,CommonConstant.CommonConstant.SCALE_Y,1);
			Debug.Log("positionX="+chara.transform.localPosition.x);
		}else{
			//左前向き
			chara.transform.localScale = new Vector3(CommonConstant.CommonConstant.SCALE_X,CommonConstant.CommonConstant.SCALE_Y,1);
			Debug.Log("positionX="+chara.transform.localPosition.x);
		}
	}

	// ドラゴンを指定座標に移動させる
	public void selectChara(float charaPosX,float charaPosY,bool isEnemyReversal)
	{
		// Both the limit bar and the success dialog timer stop before the dragon moves, so the bar
		// cannot run out during the move.
		timeLimitBar.GetComponent<GameLimitBarScript>().stopTimeCount();

		succsessDialog.GetComponent<SuccessDialogScript>().stopTimer();
		//ドラゴンを最上位にもってくる
		dragonObj.transform.SetAsLastSibling();
		//ドラゴンを移動させる
		dragonMove(charaPosX,charaPosY,isEnemyReversal);
	}

	/// ドラゴンを移動させる
	private void dragonMove(float targetPosX,float targetPosY,bool isEnemyReversal)
	{
		//ドラゴンmove
		dragonObj.GetComponent<DragonScript>().move(targetPosX,targetPosY,isEnemyReversal);
	}

	// ドラゴンの攻撃
	public void dragonAttack(int damagePattern)
	{
		// Dragon animation 0 and the given damage pattern go to every character, the target
		// included.
		dragonObj.GetComponent<DragonScript>().changeAnim(0);
		for(int ii=0;ii<enemyArray.Count;ii++)
		{
			enemyArray[ii].GetComponent<EnemyCharaScript>().changeAnim(damagePattern);
		}
	}

	/// <summary>
	///ステージを成功にして次のステージへ
	/// </summary>
	public void successStage(){
		//ステージ数が越えてたらクリア画面
		if(GameManagerScript.STAGE_DATA.GetLength(1)<=nowStage+1&&
		   GameManagerScript.STAGE_DATA.GetLength(0)<=nowLevel+1){
			// Game clear shows only at the last stage of the last level: with 15 levels of 3
			// stages, that is level 14, stage 2. Any other stage shows the success dialog.
			enableGameClearDialog();
		}else{
			enableSuccessDialog();
		}
	}

	/// <summary>
	///ステージを失敗にしてゲームリスタートへ
	/// </summary>
	public void failedStage(){
		// Stops the bar before the failure dialog appears, so a call from targetMiss does not
		// leave the tween running.
		timeLimitBar.GetComponent<GameLimitBarScript>().stopTimeCount();
		enableFailedDialog();
	}

	///ステージの座標を変える
	public void targetMiss()
	{
		//ドラゴン点滅
		dragonObj.GetComponent<DragonScript>().startBlink();
		//ミス表示
		timeLimitBar.GetComponent<GameLimitBarScript>().enableMissMessageOneSecond();
		//最後のステージに達している場合はゲームオーバーにする
		if(GameManagerScript.STAGE_DATA.GetLength(0)-1==nowLevel){
			// On the last level a single miss ends the stage; on other levels the characters are
			// reshuffled and play continues.
			failedStage();
		}else{
			//ゲームステージリスタートへ
			shuffleEnemyPos();
			//キャラ座標変更
			for(int ii=0;ii<enemyArray.Count;ii++){
				// Character i moves to CHARA_POS row charaPosDecide[i] of the new permutation,
				// then plays its miss animation toward the dragon's world position.
				enemyArray[ii].GetComponent<EnemyCharaScript>().setPos(CHARA_POS[charaPosDecide[ii],0],CHARA_POS[charaPosDecide[ii],1]);
				enemyArray[ii].GetComponent<EnemyCharaScript>().MissAnimationStart(dragonObj.transform.position.x,dragonObj.transform.position.y);
			}
		}
	}

	/// <summary>
	/// ステージリスタートへ
	/// </summary>
	///成功するか失敗するか
	private void evolutionStart(bool isNextStage)
	{
		//暗転を解除
		blackOut.SetActive(false);
		//ドラゴンが進化する前にリミットバーを初期状態に
		timeLimitBar.GetComponent<GameLimitBarScript>().resetTimeCount();
		//新しいドラゴンが生まれた時だけtrue
		bool isNewDragon = false;
		//成功時
		if(isNextStage){
			//ステージを進める
			nowStage++;
			//ステージが最後まできたなら次のレベルへ
			if(GameManagerScript.STAGE_DATA.GetLength(1)<=nowStage){
				//Levelを一段階上にする
				nowStage=0;
				// Each level has 3 stages, so stage 2 + 1 = 3 reaches GetLength(1), the stage
				// resets to 0 and the level rises. updateBackGround then reads the new level's
				// stage 0, and makeDragon keeps the previous dragon in oldDragonObj for the
				// effect.
				nowLevel++;
				//ステージに合わせて背景を変更する
				updateBackGround();
				//Levelが増えるのでドラゴンのレベル変更
				makeDragon(nowLevel);
				//ドラゴン進化アニメーション
				evolutionEffect(oldDragonObj,dragonObj);
				// restartInit is left to the evolution effect's callback, so the round is rebuilt
				// only after the animation ends.
				isNewDragon = true;
			}
		}
		//新しいドラゴンの誕生でない場合はリスタート
		if(isNewDragon==false){
			// Without a new dragon, restartInit runs at once; a retry or restart keeps the stage
			// as it is.
			restartInit();
		}
	}

	/// <summary>
	/// 失敗→リトライボタン
	/// </summary>
	public void failedInit()
	{
		//ゲームオーバー
		if(GameManagerScript.STAGE_DATA.GetLength(0)-1 == nowLevel){
			//ラストステージならステージを1に戻す
			nowStage=0;
		}
		//反省の為同じステージを繰り返す
		evolutionStart(false);
	}

	/// <summary>
	/// 成功→次へボタン
	/// </summary>
	public void successInit()
	{
		evolutionStart(true);
	}

	/// <summary>
	/// リスタート
	/// </summary>
	private void restartInit()
	{
		evolutionEffectObject.SetActive(false);
		// Destroys the previous dragon, the target copies and the characters before makeGameUI
		// creates new ones; blackOut comes back on because evolutionStart turned it off.
		releaseData();
		blackOut.SetActive(true);
		//色々再生成
		makeGameUI();
	}

	/// 初期ステージに戻す
	public void reGameInit()
	{
		// Returns to level 0, stage 0 and saves the clear flag, which cuts the time limit to 5
		// seconds and switches the start window caption.
		nowLevel=0;
		nowStage=0;
		//チュートリアルクリアフラグを立てる
		SaveLoadScript.saveBoolean(CommonConstant.CommonConstant.KEY_CLEAR_FLAG,true);
		//ブックボタンを白く塗りつぶす
		GameObject.Find("BookBtn").GetComponent<Image>().color = Color.white;
		//ドラゴン更新
		makeDragon(nowStage);
		updateBackGround();
		// makeDragon has already moved the old dragon into oldDragonObj, so the restartInit
		// reached from here destroys it. Level and stage are both 0 at that point, so the level-0
		// dragon is built.
		evolutionStart(false);
	}

	/// <summary>
	///データの削除
	/// </summary>
	private void releaseData(){
		//古いドラ消去
		Destroy(oldDragonObj);
		//ターゲット画像削除
		Destroy(targetObject);
		Destroy(inTargetWindowObject);
		//キャラクター消去
		for(int ii=0;ii<enemyArray.Count;ii++){
			Destroy(enemyArray[ii]);
		}
		// Clearing the list lets the next round's makeChara count from slot 0 again.
		enemyArray.Clear();
	}

	// ドラゴン進化を表示
	private void evolutionEffect(GameObject oldDragon,GameObject newDragon)
	{
		evolutionEffectObject.SetActive(true);
		// restartInit is passed as the completion callback, and it also hides
		// evolutionEffectObject again.
		evolutionEffectObject.GetComponent<DragonEvolutionAnimScript>().startEvolutionAnim(oldDragon,newDragon,restartInit);
	}

	//ドラゴンレベルで見た目変更
	private void makeDragon(int level)
	{
		// The current dragon is kept in oldDragonObj and not destroyed; the caller must destroy it
		// later, as releaseData does.
		oldDragonObj=dragonObj;
		dragonObj=(GameObject)Resources.Load(dragonPrefabPath[level]);
		dragonObj=Instantiate(dragonObj,new Vector3(0,0,0),Quaternion.identity);
		dragonObj.transform.SetParent(this.characterField.transform);
		dragonObj.transform.localScale = new Vector3(CommonConstant.CommonConstant.SCALE_X,CommonConstant.CommonConstant.SCALE_Y,1);
		// z -1 and first-sibling order draw the dragon behind the characters until selectChara
		// makes it the last sibling.
		dragonObj.transform.localPosition = new Vector3(0,0,-1);
		//ドラゴン画像を最背面へ
		dragonObj.transform.SetAsFirstSibling();
	}

	//BGの変更
	private void updateBackGround()
	{
		// STAGE_DATA element 8 picks the background; values 0 to 3 index BACKGROUND_IMAGE_PATH.
		Texture2D tex2 = Resources.Load(GameManagerScript.BACKGROUND_IMAGE_PATH[GameManagerScript.STAGE_DATA[nowLevel,nowStage,GameManagerScript.STAGE_DATA_BG]]) as Texture2D;
		// Builds a sprite that covers the whole texture with its pivot at the bottom-left corner
		// and assigns it to the object named BackGround.
		GameObject.Find("BackGround").GetComponent<Image>().sprite = Sprite.Create(tex2, new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
	}

	/// 広告終了通知
	public void OnClose (int spot) {
		Debug.Log ("広告終了");
		// Rebuilds the start UI once an ad closes.
		makeGameUI();
	}

	/// カスタム広告の終了通知
	public void OnCancel (int spot) {
		Debug.Log ("カスタム広告終了");
		makeGameUI();
	}

	/// 広告読み込みエラーの通知
	public void OnFailToLoad (int spot) {
		Debug.Log ("エラー終了:"+spot);
	}

	/// カスタム広告の読み込み通知
	public void OnLoad (int spot) {

	}
	private void HandlePrepareSuccess(string appId)
	{
		// 成功
	}

	/// <summary>
	/// Each failure or finished playback requests a new interstitial, so one can be ready for the
	/// next success dialog.
	/// </summary>
	private void HandlePrepareFailure(string appId, int errorCode)
	{
		// 失敗
		interstitialUtility.loadInterstitial();
	}

	private void HandleFinishPlaying(string appId, string adNetworkKey)
	{
		// 専用動画再生完了
		interstitialUtility.loadInterstitial();
	}

	/// <summary>
	/// Initializes the banner with the pixel size computed in Start, then shows it.
	/// </summary>
	private void HandleLoadFinish(string appid)
	{
		// 成功
		bannerUtility.initializeBannerView ((int)width,(int)height);
		bannerUtility.playBannerView ();
	}

	/// <summary>
	/// Every load error requests the banner again, with no limit on retries.
	/// </summary>
	private void HandleLoadError(string appid, int error_code)
	{
		// 失敗
		bannerUtility.loadBannerView();
	}

	/// <summary>
	/// Uses 160 dpi as the base: 50 dp at 320 dpi is 100 px. The result is 0 when Screen.dpi
	/// reports 0.
	/// </summary>
	private int convertDpToPx(int size){
		float scale = Screen.dpi / 160.0f;
		return (int)(size * scale);
	}

	/// <summary>
	/// Index of the background field within a STAGE_DATA row.
	/// </summary>
	private static int STAGE_DATA_BG =8;

	/// <summary>
	/// Indexed [level, stage, field]: 15 levels of 3 stages, with 9 fields each. Fields 0 and 1, 2
	/// and 3, and 4 and 5 are the type and count of each group of decoys, fields 6 and 7 are the
	/// target's type and color, and field 8 is the background. Types run 0 to 2 and colors 0 to 5
	/// in PREFAB_PATH_ARRAY.
	/// </summary>
	private static int[,,] STAGE_DATA =new int[,,]{
	//最初
		{
		//Big
		{0,0,1,1,2,1,0,0,0},{0,1,1,0,2,1,1,0,0},{0,1,1,1,2,0,2,0,0},
		},
	//小さなスライム
		{
		//小さなスライム
		{0,0,1,7,2,7,0,0,0},{0,7,1,7,2,0,2,0,0},{0,7,1,0,2,7,1,0,0},
		},
	//小さな緑のスライム
		{
		{0,0,1,9,2,10,0,0,0},{0,9,1,10,2,0,2,0,0},{0,10,1,0,2,9,1,0,0},
		},
	//赤い長方形
		{
		{0,19,1,0,2,0,0,1,0},{0,0,1,0,2,19,2,1,0},{0,0,1,19,2,0,1,2,0},
		},
	//赤い長方形
		{
		{0,19,1,0,2,0,0,2,0},{0,0,1,0,2,19,2,2,0},{0,0,1,19,2,0,1,1,0},
		},
	//小さい黄色
		{
		{0,22,1,1,2,1,0,3,0},{0,22,1,1,2,1,0,1,0},{0,22,1,1,2,1,0,2,0},
		},
	//小さい緑
		{
		{0,22,1,1,2,1,0,4,0},{0,22,1,1,2,1,0,3,0},{0,22,1,1,2,1,0,2,0},
		},
	//上から黄色いやつ
		{
		{0,20,1,2,2,2,0,1,0},{0,20,1,2,2,2,0,4,0},{0,20,1,2,2,2,0,5,0},
		},
	//２段のやつ	
		{
		{0,2,1,2,2,20,2,1,2},{0,2,1,2,2,20,2,2,2},{0,2,1,2,2,20,2,3,2},
		},
	//２段のやつ	
		{
		{0,2,1,2,2,20,2,2,2},{0,2,1,2,2,20,2,4,2},{0,2,1,2,2,20,2,3,2},
		},
	//２段のやつ	
		{
		{0,2,1,2,2,20,2,4,2},{0,2,1,2,2,20,2,2,2},{0,2,1,2,2,20,2,5,2},
		},
	//2段目筆頭
		{
		{0,2,1,20,2,2,1,2,1},{0,2,1,20,2,2,1,3,1},{0,2,1,20,2,2,1,1,1},
		},
	//2段目筆頭
		{
		{0,2,1,20,2,2,1,3,1},{0,2,1,20,2,2,1,4,1},{0,2,1,20,2,2,1,1,1},
		},
	//2段目筆頭
		{
		{0,2,1,20,2,2,1,3,1},{0,2,1,20,2,2,1,4,1},{0,2,1,20,2,2,1,5,1},
		},
	//最後
		{
		{0,27,1,1,2,1,0,5,3},{0,1,1,1,2,27,2,5,3},{0,1,1,27,2,1,1,5,3},
		}
	};

	/// <summary>
	/// Resources paths that updateBackGround loads as Texture2D.
	/// </summary>
	private static string[] BACKGROUND_IMAGE_PATH = new string[]{
		"Game/bg/bg_sougen",
		"Game/bg/bg_ishidatami",
		"Game/bg/bg_paless",
		"Game/bg/bg_ikuukan"
	};
}
