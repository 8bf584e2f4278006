/*
 * Holds tuning values for traps, interstitials, review prompts and retention as static fields that
 * Unity Remote Settings can replace. Start subscribes HandleRemoteUpdate to
 * RemoteSettings.Updated. Each update rereads every key, and a missing key takes the DataCode
 * constant rather than the value already held. Until the first update, every field is 0 and
 * updateFinish stays 0.
 */
using UnityEngine;

[System.Serializable]
public class RemoteSettingsCode : MonoBehaviour
{
	[System.NonSerialized]
	public static int updateFinish					= 0;

	[System.NonSerialized]
	public static int _AndroidTrapCenterCount		= 0;
	[System.NonSerialized]
	public static int _AndroidTrapCenterCountRand	= 0;
	[System.NonSerialized]
	public static int _AndroidTrapRefleshCount		= 0;
	[System.NonSerialized]
	public static float _AndroidTrapTime			= 0;
	[System.NonSerialized]
	public static int _AndroidInterstitialCount		= 0;
	[System.NonSerialized]
	public static int _AndroidReviewToHint			= 0;
	[System.NonSerialized]
	public static int _AndroidReviewToHintCount		= 0;
	[System.NonSerialized]
	public static int _AndroidReviewMoveCount		= 0;
	[System.NonSerialized]
	public static int _AndroidOsusume				= 0;
	[System.NonSerialized]
	public static int _AndroidRetention				= 0;

	public virtual void Start ()
	{
		RemoteSettings.Updated += HandleRemoteUpdate;
	}

	// リモート設定が更新されたら読み込む (無ければ今の設定のまま)
	public virtual void HandleRemoteUpdate ()
	{
		_AndroidTrapCenterCount		= RemoteSettings.GetInt("AndroidTrapCenterCount", DataCode.TRAP_CENTER_COUNT);
		_AndroidTrapCenterCountRand	= RemoteSettings.GetInt("AndroidTrapCenterCountRand", DataCode.TRAP_CENTER_COUNT_RAND);
		_AndroidTrapRefleshCount	= RemoteSettings.GetInt("AndroidTrapRefleshCount", DataCode.TRAP_REFLESH_COUNT);
		_AndroidTrapTime			= RemoteSettings.GetFloat("AndroidTrapTime", DataCode.TRAP_TIME);
		_AndroidInterstitialCount	= RemoteSettings.GetInt("AndroidInterstitialCount", DataCode.INTERSTITIAL_COUNT);
		_AndroidReviewToHint		= RemoteSettings.GetInt("AndroidReviewToHint", DataCode.REVIEW_TO_HINT);
		_AndroidReviewToHintCount	= RemoteSettings.GetInt("AndroidReviewToHintCount", DataCode.REVIEW_TO_HINT_COUNT);
		_AndroidReviewMoveCount		= RemoteSettings.GetInt("AndroidReviewMoveCount", DataCode.REVIEW_MOVE_COUNT);
		_AndroidOsusume				= RemoteSettings.GetInt("AndroidOsusume", DataCode.OSUSUME);
		_AndroidRetention			= RemoteSettings.GetInt("AndroidRetention", DataCode.RETENTION);

		// Set only after all ten fields are assigned, so a reader that sees 12345 gets a complete
		// set.
		updateFinish = 12345;
	}
}
