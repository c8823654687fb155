/*
 * Links a Toggle to the saved sound setting and to a bgmToggle graphic whose enabled state is set
 * to the inverse of the toggle, and starts or stops BGM when the toggle changes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CommonConstant;


[RequireComponent (typeof(Toggle))]
public class SoundToggleScript : MonoBehaviour
{

    public Graphic bgmToggle;




    // Use this for initialization
    void Start ()
    {

        Toggle soundToggle = GetComponent<Toggle> ();
        
        // The listener is added before isOn is set, so if that assignment changes the toggle's
        // value, OnValueChanged runs and saves the setting and starts or stops BGM.
        soundToggle.onValueChanged.AddListener ( ( value ) =>
        {
            
            OnValueChanged ( value );
        } );
                
        // A saved value of true, or no saved value, leaves the toggle off and the graphic enabled;
        // a saved value of false turns the toggle on.
        if ( SaveLoadScript.loadBoolean ( CommonConstant.CommonConstant.SoundPlaySettingKey, true ) )
        {

            soundToggle.isOn = false;
            
        }
        else
        {

            soundToggle.isOn = true;
            
        }

        bgmToggle.enabled = !soundToggle.isOn;
        
    }


    
    
    private void OnValueChanged ( bool value )
    {

        if ( bgmToggle != null)
        {
            bgmToggle.enabled = !value;

            // The saved value is the graphic's enabled state, which is the inverse of the toggle.
            SaveLoadScript.saveBoolean(CommonConstant.CommonConstant.SoundPlaySettingKey, bgmToggle.enabled);

            if ( bgmToggle.enabled == true )
            {
                GameObject.Find( "BGMObject" ).GetComponent<BGMScript>().stopBGM();
            }
            else
            {
                GameObject.Find( "BGMObject" ).GetComponent<BGMScript>().PlayBGM();
            }
        }        
        
    }

    public bool isBGM()
    {
        // Returns the toggle's state, recovered by inverting the graphic's enabled flag.
        return !bgmToggle.enabled;
    }

}
