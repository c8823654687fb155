/*
 * Static helpers that store and read integers, floats, strings and booleans in PlayerPrefs under a
 * caller's key. Each load returns the given default when the key is absent. Booleans are stored as
 * integers, 1 for true and 0 for false.
 */
using UnityEngine;

public class SaveLoadScript {
    //  パラメーター保存メソッド
    public static void saveInt(string strKey, int saveNum) {
        PlayerPrefs.SetInt(strKey, saveNum);
    }

    //  パラメーター読み込みメソッド
    public static int loadInt(string strKey, int defNum) {
        // The default is only returned and is never written, so the key stays absent after this
        // call.
        return PlayerPrefs.GetInt(strKey, defNum);
    }

    //  パラメーター保存メソッド
    public static void saveFloat(string strKey, float saveNum) {
        PlayerPrefs.SetFloat(strKey, saveNum);
    }

    //  パラメーター読み込みメソッド
    public static float loadFloat(string strKey, float defNum) {
        return PlayerPrefs.GetFloat(strKey, defNum);
    }

    //  パラメーター保存メソッド
    public static void saveString(string strKey, string saveStr) {
        PlayerPrefs.SetString(strKey, saveStr);
    }

    //  パラメーター読み込みメソッド
    public static string loadString(string strKey, string defStr) {
        return PlayerPrefs.GetString(strKey, defStr);
    }

    //  パラメーター保存メソッド
    public static void saveBoolean(string strKey, bool saveFlag) {
        // Writing 0 or 1 keeps the stored value readable by loadInt under the same key.
        int boolToInt = 0;
        if (saveFlag) boolToInt = 1;
        PlayerPrefs.SetInt(strKey, boolToInt);
    }

    //  パラメーター読み込みメソッド
    public static bool loadBoolean(string strKey, bool defFlag) {
        // The default is turned into the same 1 or 0 encoding, so a missing key gives back defFlag.
        int defBoolToInt;
        if (defFlag) {
            defBoolToInt = 1;
        } else {
            defBoolToInt = 0;
        }
        // Only a stored 1 reads as true. Any other integer under the key, such as 2 or -1, reads
        // as false.
        if (PlayerPrefs.GetInt(strKey, defBoolToInt) != 1) return false;
        return true;
    }
}
