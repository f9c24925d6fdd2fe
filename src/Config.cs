/*
 * Holds shared constants: PlayerPrefs key names, some with a {0} placeholder filled by
 * string.Format with a stage number, plus a stage count and a resource path; as a component, it
 * also caps the frame rate at 60 when its object awakes.
 */
using UnityEngine;

public class Config : MonoBehaviour {

	public enum Difficulty{
		EASY,
		NOMAL,
		HARD,
		SUPER,
		SUPECIL,
	}

	public static int StageCount = 20;


	public static string KEY_SOUND_FLG = "KEY_SOUND_FLG";

	/// <summary>
	/// The {0} is replaced by the stage ID, so stage 21 is stored under STAGE_RELEASE_21.
	/// </summary>
	public static string KEY_STAGE_RELEASE = "STAGE_RELEASE_{0}";
	public static string KEY_STAGE_CLEAR   = "STAGE_CLEAR_{0}";

	public static string KEY_STAGE_DIFFICULTY   = "KEY_STAGE_DIFFICULTY";
	public static string KEY_STAGE_SELECT   = "KEY_STAGE_SELECT";

	public static string LAUNCH = "LAUNCH";
	public static string REVIEW = "REVIEW";
	public static string REVIEW_REJECT = "REVIEW_REJECT";

	public static string key_1 = "key_1";
	public static string key_2 = "key_2";
	public static string key_3 = "key_3";
	public static string key_4 = "key_4";
	public static string key_5 = "key_5";
	public static string key_6 = "key_6";
	public static string key_7 = "key_7";
	public static string key_8 = "key_8";

	public static string STAGE_DATA_PATH = "Json/stage_data";


	void Awake () {
		Application.targetFrameRate = 60;
	}
}
