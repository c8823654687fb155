/*
 * Controls a backdrop object that is shown together with either the dictionary or the review
 * dialog. invisibleDialog hides the backdrop and both dialogs in one call, whichever of them was
 * open.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonConstant;

public class ReviewBlackOutScript : MonoBehaviour {

    public GameObject DragonDictionary;
    public GameObject ReviewDialog;

    // Use this for initialization
    void Awake ()
    {

    }

    void Start ()
    {


    }

    // Update is called once per frame
    void Update ()
    {
    }

    public void visibleDictionaryDialog()
    {
        gameObject.SetActive( true );
        DragonDictionary.SetActive( true );
    }

    public void visibleReviewDialog()
    {
        gameObject.SetActive( true );
        ReviewDialog.SetActive( true );
    }

    public void invisibleDialog()
    {
        gameObject.SetActive( false );
        DragonDictionary.SetActive( false );
        ReviewDialog.SetActive( false );
    }

}
