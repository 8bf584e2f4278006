// 部屋のデータ (ConnectionCode が dataJson から読み込む) と設定 (RemoteSettingsCode で変わる)
public class DataCode
{
	// テーブル
	public static string[] DATA_CAMERA_TABLE	= new string[64 * 16];
	/// <summary>
	/// Holds 128 rows of 20 strings. A getter reads column c of row index at c + index * 20, so
	/// getDataEvent_HINT(2) reads 19 + 40 = 59. Entries that were never filled stay null. An index
	/// below 0 or above 127 throws IndexOutOfRangeException, because the array holds 2560 entries.
	/// </summary>
	public static string[] DATA_EVENT_TABLE		= new string[128 * 20];
	/// <summary>
	/// Holds 32 rows of 4 strings, read at column + index * 4, so getDataItem_TAG(5) reads 1 + 20 =
	/// 21. Valid indexes are 0 to 31.
	/// </summary>
	public static string[] DATA_ITEM_TABLE		= new string[32 * 4];

	// ストア
	public static string IOS_STORE_URL			= string.Empty;
	/// <summary>
	/// Each URL starts as an empty string rather than null, so it can be joined or compared before
	/// it is set.
	/// </summary>
	public static string ANDROID_STORE_URL		= string.Empty;
	public static string IOS_REVIEW_URL			= string.Empty;
	public static string ANDROID_REVIEW_URL		= string.Empty;

	// ローカルプッシュ
	public static string LOCAL_PUSH_SHORT		= string.Empty;
	public static string LOCAL_PUSH_MIDIUM		= string.Empty;
	public static string LOCAL_PUSH_LONG		= string.Empty;

	// シェア
	public static string SOCIAL_MESSAGE			= string.Empty;

	// 設定
	public static int TRAP_CENTER_COUNT			= 10;
	public static int TRAP_CENTER_COUNT_RAND	= 3;
	public static int TRAP_REFLESH_COUNT		= 5;
	public static float TRAP_TIME				= 1.0f;
	public static int INTERSTITIAL_COUNT		= 5;
	public static int REVIEW_TO_HINT			= 1;
	public static int REVIEW_TO_HINT_COUNT		= 3;
	public static int REVIEW_MOVE_COUNT			= 30;
	public static int OSUSUME					= 1;
	public static int RETENTION					= 1;

	// カメラ
	public static string getDataCamera_NAME ( int index )		{ return DATA_CAMERA_TABLE[1 + index * 16]; }
	/// <summary>
	/// Each camera row is 16 strings, and columns 1 to 15 follow one another. So COLLIDER_n sits at
	/// 5 + 2n and CAMERA_n at 6 + 2n, which puts CAMERA_4 at 14 and BGM at 15.
	/// getDataCamera_LEFT(3) reads 2 + 48 = 50. With 64 rows, index must be 0 to 63.
	/// </summary>
	public static string getDataCamera_LEFT ( int index )		{ return DATA_CAMERA_TABLE[2 + index * 16]; }
	public static string getDataCamera_DOWN ( int index )		{ return DATA_CAMERA_TABLE[3 + index * 16]; }
	public static string getDataCamera_RIGHT ( int index )		{ return DATA_CAMERA_TABLE[4 + index * 16]; }
	public static string getDataCamera_COLLIDER_0 ( int index )	{ return DATA_CAMERA_TABLE[5 + index * 16]; }
	public static string getDataCamera_CAMERA_0 ( int index )	{ return DATA_CAMERA_TABLE[6 + index * 16]; }
	public static string getDataCamera_COLLIDER_1 ( int index )	{ return DATA_CAMERA_TABLE[7 + index * 16]; }
	public static string getDataCamera_CAMERA_1 ( int index )	{ return DATA_CAMERA_TABLE[8 + index * 16]; }
	public static string getDataCamera_COLLIDER_2 ( int index )	{ return DATA_CAMERA_TABLE[9 + index * 16]; }
	public static string getDataCamera_CAMERA_2 ( int index )	{ return DATA_CAMERA_TABLE[10 + index * 16]; }
	public static string getDataCamera_COLLIDER_3 ( int index )	{ return DATA_CAMERA_TABLE[11 + index * 16]; }
	public static string getDataCamera_CAMERA_3 ( int index )	{ return DATA_CAMERA_TABLE[12 + index * 16]; }
	public static string getDataCamera_COLLIDER_4 ( int index )	{ return DATA_CAMERA_TABLE[13 + index * 16]; }
	public static string getDataCamera_CAMERA_4 ( int index )	{ return DATA_CAMERA_TABLE[14 + index * 16]; }
	public static string getDataCamera_BGM ( int index )		{ return DATA_CAMERA_TABLE[15 + index * 16]; }

	// イベント
	public static string getDataEvent_TYPE ( int index )			{ return DATA_EVENT_TABLE[1 + index * 20]; }
	public static string getDataEvent_CAMERA ( int index )			{ return DATA_EVENT_TABLE[2 + index * 20]; }
	public static string getDataEvent_COLLIDER ( int index )		{ return DATA_EVENT_TABLE[3 + index * 20]; }
	public static string getDataEvent_EVENT_FLAG ( int index )		{ return DATA_EVENT_TABLE[4 + index * 20]; }
	/// <summary>
	/// int.Parse throws FormatException when the entry is not a whole number. It throws
	/// ArgumentNullException when the row was never filled, so call this only for rows that have
	/// been loaded.
	/// </summary>
	public static int getDataEvent_SWITCH_MAX ( int index )			{ return int.Parse(DATA_EVENT_TABLE[5 + index * 20]); }
	public static string getDataEvent_SWITCH_COMPLETE ( int index )	{ return DATA_EVENT_TABLE[6 + index * 20]; }
	public static string getDataEvent_USE_ITEM ( int index )		{ return DATA_EVENT_TABLE[7 + index * 20]; }
	public static string getDataEvent_ADD_ITEM ( int index )		{ return DATA_EVENT_TABLE[8 + index * 20]; }
	public static string getDataEvent_REMOVE_ITEM ( int index )		{ return DATA_EVENT_TABLE[9 + index * 20]; }
	public static string getDataEvent_USE_ANIM ( int index )		{ return DATA_EVENT_TABLE[10 + index * 20]; }
	public static string getDataEvent_USE_SE ( int index )			{ return DATA_EVENT_TABLE[11 + index * 20]; }
	public static string getDataEvent_CHANGE_CAMERA ( int index )	{ return DATA_EVENT_TABLE[13 + index * 20]; }
	public static string getDataEvent_AFTER_WAIT ( int index )		{ return DATA_EVENT_TABLE[14 + index * 20]; }
	public static string getDataEvent_BEFORE_WAIT ( int index )		{ return DATA_EVENT_TABLE[15 + index * 20]; }
	/// <summary>
	/// HINT is the last column of a row, 19, one below the next row's start at 20. So
	/// getDataEvent_HINT(0) reads 19 and getDataEvent_TYPE(1) reads 21.
	/// </summary>
	public static string getDataEvent_HINT ( int index )			{ return DATA_EVENT_TABLE[19 + index * 20]; }

	// アイテム
	public static int getDataItem_INDEX ( int index )		{ return int.Parse(DATA_ITEM_TABLE[0 + index * 4]); }
	/// <summary>
	/// Unlike the index getter, which parses column 0 to an int, the tag and name come back exactly
	/// as stored, or null for a row that was never filled.
	/// </summary>
	public static string getDataItem_TAG ( int index )		{ return DATA_ITEM_TABLE[1 + index * 4]; }
	public static string getDataItem_NAME ( int index )		{ return DATA_ITEM_TABLE[2 + index * 4]; }
}
