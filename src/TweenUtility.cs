/*
 * Passes an object and an iTween options table straight to iTween.MoveTo.
 */
using System.Collections;
using UnityEngine;

public class TweenUtility
{
	public static void MoveTo( GameObject obj, Hashtable hash )
	{
		iTween.MoveTo( obj, hash );
	}

}
