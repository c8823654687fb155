/*
 * Handles menu buttons shared by the Title and game scenes: sharing a screenshot, opening the
 * dragon dictionary, and tinting the dictionary button once the game is cleared. Outside Title,
 * both buttons act only when the CountDown image is disabled. The dictionary also needs the saved
 * clear flag and an idle enemy. Sharing runs as a coroutine that captures the screen, writes a PNG
 * to the temporary cache folder and passes its path to SocialConnector.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CommonConstant;
using SocialConnector;


public class MenuButtonScript : MonoBehaviour
{

    public GameObject BlackOutObj;

    // Use this for initialization
    void Start ()
    {

        // BookBtn is tinted white only after a clear; otherwise it keeps the colour set in the
        // scene.
        if ( SaveLoadScript.loadBoolean(CommonConstant.CommonConstant.KEY_CLEAR_FLAG, false))
        {
			
            GameObject.Find("BookBtn").GetComponent<Image>().color = Color.white;
			
        }

    }

    // Update is called once per frame
    void Update ()
    {
    
    }

    IEnumerator startSocial()
    {

        string filename = "dotDragonsc.png";

        // Waiting until the frame has finished rendering lets ReadPixels copy the completed
        // screen.
        yield return new WaitForEndOfFrame();

        Texture2D texture2D = new Texture2D(Screen.width, Screen.height);
        texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture2D.Apply();

        string path = imagePath + "/" + filename;

        // Any earlier capture with the same name is removed before the new one is written.
        if ( File.Exists( path ) )
        {

            File.Delete( path );
			
        }

        byte[] pngData = texture2D.EncodeToPNG();
        // The texture is destroyed once it is encoded, since pngData now holds everything that is
        // written.
        Destroy(texture2D);

        File.WriteAllBytes( path, pngData );

        // Sharing happens only if the file exists, and only on Android or iPhone; on other
        // platforms the file is written but nothing is shared.
        if ( File.Exists( path ) )
        {
            if ( Application.platform == RuntimePlatform.Android )
            {
                SocialConnector.SocialConnector.Share( "Androidアプリ[DOTドラゴン]"
                            , "market://details?id=jp.co.brarenia.dotdragon", path );
            }
            else if ( Application.platform == RuntimePlatform.IPhonePlayer )
            {

                SocialConnector.SocialConnector.Share( "iPhoneアプリ[DOTドラゴン]"
                            , "http://appstore.com/dotdragon", path );
            }
        }

        yield return null;

    }

    static string imagePath
    {
        get
        {

            //  画像保存パス
            return Application.temporaryCachePath;

        }
    }

    // Twitterボタン
    public void pushTwitterBtn()
    {
        // In Title the || short-circuits, so CountDown is looked up only in other scenes, where it
        // must exist.
        if ( SceneManager.GetActiveScene().name == "Title" || GameObject.Find("CountDown").GetComponent<Image>().enabled == false )
        {
            StartCoroutine( startSocial() );
        }
    }

    public void pushLibraryBtn()
    {

        // Without the saved clear flag, this button does nothing.
        if ( SaveLoadScript.loadBoolean(CommonConstant.CommonConstant.KEY_CLEAR_FLAG, false))
        {
            if (SceneManager.GetActiveScene().name == "Title")
            {
                BlackOutObj.GetComponent<ReviewBlackOutScript>().visibleDictionaryDialog();
            }
            else if ( GameObject.Find("CountDown").GetComponent<Image>().enabled == false && getAnimFlag() )
            {

                BlackOutObj.GetComponent<ReviewBlackOutScript>().visibleDictionaryDialog();
                // Outside Title, the game timer is stopped while the dictionary is open.
                GameObject.Find( "Timer" ).GetComponent<GameLimitBarScript>().stopTimeCount();
            }

        }

    }

    /// <summary>
    /// Returns true when there is no enemy or its animation flag is false. In Title it
    /// always returns false.
    /// </summary>
    private bool getAnimFlag()
    {

        if (SceneManager.GetActiveScene().name == "Title")
        {
            return false;
        }

        // The null check comes first and short-circuits, so getAnimationFlag is called only when
        // an enemy exists.
        if (FindObjectOfType<EnemyCharaScript>() == null || FindObjectOfType<EnemyCharaScript>().getAnimationFlag() == false)
        {
            return true;
        }

        return false;

    }


}
