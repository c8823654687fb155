/*
 * Holds shared PlayerPrefs-style string keys for settings and progress, plus two scale factors, as
 * static fields; they are not readonly, so any code may reassign them.
 */
namespace CommonConstant
{
public static class CommonConstant
{
	public static string SoundPlaySettingKey = "soundPlaySettingKey";
	public static string SEARCH_CHARA_TYPE = "searchCharaTypeKey";
	public static string SEARCH_CHARA_KIND = "searchCharaKind";
	public static string KEY_NOW_LEVEL = "keyNowLevel";
	public static string KEY_NOW_STAGE = "keyNowStage";
    public static string KEY_CLEAR_FLAG = "keyClearFlag";
    public static string KEY_DICTIONARY_RELEASE = "keDictionaryRelease";

    public static float SCALE_X = 3;
	public static float SCALE_Y = 3;
}
}
