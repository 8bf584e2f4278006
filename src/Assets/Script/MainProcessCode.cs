/*
 * Runs as the central controller of a screen-based state machine. Each LateUpdate it first applies
 * pending remote settings, then finishes any pending fade or state switch, then waits out
 * wait_timer, then handles the ad panel or review dialog if one is open, and only then runs
 * process() on the component for main_state. It also loads and saves progress in PlayerPrefs and
 * schedules ads, analytics and notifications through SendMessage. Other classes reach the shared
 * state through the static fields, which Awake fills before any LateUpdate runs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MainProcessCode : MonoBehaviour
{
	/// <summary>
	/// Static references to the step components, looked up by scene path in Awake and used by the
	/// switches in updateChangeState and LateUpdate.
	/// </summary>
	[System.NonSerialized]
	public static ConnectionCode connectionCode;
	[System.NonSerialized]
	public static ResourceCode resourceCode;
	[System.NonSerialized]
	public static IntroCode introCode;
	[System.NonSerialized]
	public static PlayCode playCode;
	[System.NonSerialized]
	public static Game0Code game0Code;
	[System.NonSerialized]
	public static Game1Code game1Code;
	[System.NonSerialized]
	public static Game2Code game2Code;
	[System.NonSerialized]
	public static Game3Code game3Code;
	[System.NonSerialized]
	public static Game4Code game4Code;
	[System.NonSerialized]
	public static EndingCode endingCode;

	/// <summary>
	/// When DEBUG_IGNORE_SAVE is true, saveData writes nothing and returns true.
	/// </summary>
	[System.NonSerialized]
	public const bool DEBUG_RESET_SAVE = false;
	[System.NonSerialized]
	public const bool DEBUG_IGNORE_SAVE = false;

	/// <summary>
	/// Prefabs assigned in the inspector; Awake instantiates each one only when its static
	/// counterpart below is still null.
	/// </summary>
	public GameObject prefabFadeBase;
	public GameObject prefabTrapCenterBase;
	public GameObject prefabReviewSelectBase;
	public GameObject prefabReviewStarBase;

	public Sprite[] spriteItem = new Sprite[32];
	public Sprite[] spriteBgItem = new Sprite[2];

	[System.NonSerialized]
	public static GameObject objectFadeBase;
	[System.NonSerialized]
	public static GameObject objectTrapCenterBase;
	[System.NonSerialized]
	public static GameObject objectReviewSelectBase;
	[System.NonSerialized]
	public static GameObject objectReviewStarBase;

	/// <summary>
	/// Keys for main_state and change_state. For change_state, STATE_NULL means no switch is
	/// pending.
	/// </summary>
	[System.NonSerialized]
	public const int STATE_NULL			= 0;
	[System.NonSerialized]
	public const int STATE_RESOURCE		= 1000;
	[System.NonSerialized]
	public const int STATE_INTRO		= 2000;
	[System.NonSerialized]
	public const int STATE_PLAY			= 3000;
	[System.NonSerialized]
	public const int STATE_GAME0		= 4000;
	[System.NonSerialized]
	public const int STATE_GAME1		= 5000;
	[System.NonSerialized]
	public const int STATE_GAME2		= 6000;
	[System.NonSerialized]
	public const int STATE_GAME3		= 6100;
	[System.NonSerialized]
	public const int STATE_GAME4		= 6200;
	[System.NonSerialized]
	public const int STATE_ENDING		= 7000;

	[System.NonSerialized]
	public static int main_state	= STATE_NULL;
	[System.NonSerialized]
	public static int change_state	= STATE_NULL;
	[System.NonSerialized]
	public static int change_state_old	= STATE_NULL;
	/// <summary>
	/// Seconds the fade_out plays before the target step's init runs, for transition type 0.
	/// </summary>
	[System.NonSerialized]
	public const float CHANGE_STATE_TIMER_SPEED		= 0.5f;

	[System.NonSerialized]
	public static int sub_state			= 0;
	[System.NonSerialized]
	public static float wait_timer		= 0;
	/// <summary>
	/// OnApplicationPause does nothing until this equals the value set in the first STATE_NULL
	/// frame of LateUpdate, so pauses during startup are ignored.
	/// </summary>
	[System.NonSerialized]
	public static int suspend_resume_key = 0;

	[System.NonSerialized]
	public static float change_state_timer	= 0;
	[System.NonSerialized]
	public static int change_state_type		= 0;

	/// <summary>
	/// Ad and review flags. trap_flag keeps showTrap and hideTrap paired; trap_center_flag and
	/// review_flag each take over LateUpdate input while they are set.
	/// </summary>
	[System.NonSerialized]
	public static int game_event_index			= 0;
	[System.NonSerialized]
	public static bool game_event_clear			= false;
	[System.NonSerialized]
	public static bool trap_flag				= false;
	[System.NonSerialized]
	public static bool trap_center_flag			= false;
	[System.NonSerialized]
	public static int trap_count				= 0;
	[System.NonSerialized]
	public static int trap_reflesh_count		= 0;
	[System.NonSerialized]
	public static bool interstitial_load		= false;
	[System.NonSerialized]
	public static int interstitial_count		= 0;
	[System.NonSerialized]
	public static bool review_flag				= false;

	/// <summary>
	/// Persisted progress. saveData stores each field under its own name, and array slots under
	/// keys such as "data_event[5]".
	/// </summary>
	[System.NonSerialized]
	public static string data_camera_name		= string.Empty;
	[System.NonSerialized]
	public static float data_volume				= 0;
	[System.NonSerialized]
	public static int data_is_review			= 0;
	[System.NonSerialized]
	public static int data_review_move_count	= 0;
	[System.NonSerialized]
	public static int[] data_event				= new int[128];
	[System.NonSerialized]
	public static string[] data_item			= new string[10];
	[System.NonSerialized]
	public static int data_loop_now				= 0;
	[System.NonSerialized]
	public static int[] data_loop_clear			= new int[3];
	[System.NonSerialized]
	public static int data_hint_look_count		= 0;

	[System.NonSerialized]
	public static int data_retention0			= 0;
	[System.NonSerialized]
	public static int data_retention1			= 0;
	[System.NonSerialized]
	public static int data_retention2			= 0;

	public virtual void Awake ()
	{
		// Resets time scale and frame pacing: with vSync off, the target of 60 frames per second
		// takes effect.
		Time.timeScale	= 1.0f;
		Application.targetFrameRate	= 60;
		QualitySettings.vSyncCount	= 0;

		// コンポーネント取得
		connectionCode	= (ConnectionCode)GameObject.Find("System/ConnectionCode").GetComponent(typeof(ConnectionCode));
		// Each path must exist in the scene. Find returns null otherwise and the GetComponent call
		// throws.
		resourceCode	= (ResourceCode)GameObject.Find("System/ResourceCode").GetComponent(typeof(ResourceCode));
		introCode		= (IntroCode)GameObject.Find("System/IntroCode").GetComponent(typeof(IntroCode));
		playCode		= (PlayCode)GameObject.Find("System/PlayCode").GetComponent(typeof(PlayCode));
		game0Code		= (Game0Code)GameObject.Find("System/Game0Code").GetComponent(typeof(Game0Code));
		game1Code		= (Game1Code)GameObject.Find("System/Game1Code").GetComponent(typeof(Game1Code));
		game2Code		= (Game2Code)GameObject.Find("System/Game2Code").GetComponent(typeof(Game2Code));
		game3Code		= (Game3Code)GameObject.Find("System/Game3Code").GetComponent(typeof(Game3Code));
		game4Code		= (Game4Code)GameObject.Find("System/Game4Code").GetComponent(typeof(Game4Code));
		endingCode		= (EndingCode)GameObject.Find("System/EndingCode").GetComponent(typeof(EndingCode));

		// Overlay objects are created once and reused while the static reference is non-null; the
		// three hidden ones are switched off again on every Awake.
		if(objectFadeBase == null){
			objectFadeBase	= Instantiate(prefabFadeBase) as GameObject;
		}

		if(objectTrapCenterBase == null){
			objectTrapCenterBase	= Instantiate(prefabTrapCenterBase) as GameObject;
		}
		objectTrapCenterBase.SetActive(false);

		if(objectReviewSelectBase == null){
			objectReviewSelectBase	= Instantiate(prefabReviewSelectBase) as GameObject;
		}
		objectReviewSelectBase.SetActive(false);

		if(objectReviewStarBase == null){
			objectReviewStarBase	= Instantiate(prefabReviewStarBase) as GameObject;
		}
		objectReviewStarBase.SetActive(false);

		// Saving straight after loading writes the "check" key and the defaults on first launch,
		// so the next launch takes the continue path.
		loadData ();
		saveData ();
	}

	public virtual void Start ()
	{
		// トラップセンター初期化
		UnityAdsBuildIn.initialize("YOUR_UNITY_ADS_GAME_ID");

		// バナートラップ生成処理
		GameObject.Find("AdMobBannerCode").SendMessage("init");
		// The smart banner is initialised in two slots. Slot 0 backs the full-screen ad panel from
		// invokeShowTrap, and slot 1 is the banner shown by showTrap.
		GameObject.Find("AdMobBannerCode").SendMessage("show");

		GameObject.Find("AdMobSmartBannerCode").SendMessage("init",0);
		GameObject.Find("AdMobSmartBannerCode").SendMessage("init",1);
		GameObject.Find("AdMobInterstitialCode").SendMessage("init");
		// Marks the interstitial as loaded; showTrap clears this after showing one, and closing
		// the ad panel reloads it.
		interstitial_load	= true;

		// analytics初期化
		GameObject.Find("IgaworksAOS").SendMessage("init");
	}

	/// <summary>
	/// Calls destroy on the nine step components, but not on connectionCode, then forces a garbage
	/// collection.
	/// </summary>
	public virtual void destroyAll ()
	{
		resourceCode.destroy ();		/* ロジック処理クラス */
		introCode.destroy ();			/* ロジック処理クラス */
		playCode.destroy ();			/* ロジック処理クラス */
		game0Code.destroy ();			/* ロジック処理クラス */
		game1Code.destroy ();			/* ロジック処理クラス */
		game2Code.destroy ();			/* ロジック処理クラス */
		game3Code.destroy ();			/* ロジック処理クラス */
		game4Code.destroy ();			/* ロジック処理クラス */
		endingCode.destroy ();			/* ロジック処理クラス */

		System.GC.Collect();
	}

	public virtual void OnApplicationPause (bool pauseStatus)
	{
		// Only acts after startup has set the key. On suspend it replaces all scheduled
		// notifications with three, using delays from DataCode, and tells the analytics object
		// about the suspend or resume.
		if (suspend_resume_key == 123456) {
			if (pauseStatus) {
				Debug.Log ("=== OnApplicationPause is Suspend!");
				GameObject.Find ("SimpleAndroidNotificationsCode").SendMessage ("CancelAll");
				GameObject.Find ("SimpleAndroidNotificationsCode").SendMessage ("ScheduleNormal_short", DataCode.LOCAL_PUSH_SHORT);
				GameObject.Find ("SimpleAndroidNotificationsCode").SendMessage ("ScheduleNormal_midium", DataCode.LOCAL_PUSH_MIDIUM);
				GameObject.Find ("SimpleAndroidNotificationsCode").SendMessage ("ScheduleNormal_long", DataCode.LOCAL_PUSH_LONG);
				GameObject.Find ("IgaworksAOS").SendMessage ("suspend");
			} else {
				Debug.Log ("=== OnApplicationPause is Resume!");
				GameObject.Find ("IgaworksAOS").SendMessage ("resume");
			}
		}
	}

	public virtual void OnApplicationQuit ()
	{
	
	}
	
	/// <summary>
	/// Type 0 starts fade_out and delays the switch by CHANGE_STATE_TIMER_SPEED. Type 1 sets the
	/// timer to 0, so the switch happens on the next updateChangeState. Any other type leaves the
	/// timer at its previous value.
	/// </summary>
	public virtual void setChangeState ( int state, int type )
	{
		if ( type == 0 ) {
			setAnimation(objectFadeBase.transform.Find("anim").GetComponent(typeof(Animation)) as Animation,"fade_out");
			change_state_timer	= CHANGE_STATE_TIMER_SPEED;
		} else if ( type == 1 ) {
			change_state_timer	= 0;
		}

		change_state		= state;
		change_state_type	= type;
	}
	
	/// <summary>
	/// Returns true whenever a switch is pending, including the frame in which init runs, so
	/// LateUpdate skips all other work until the switch is done.
	/// </summary>
	public virtual bool updateChangeState ()
	{
		bool ret		= false;

		if ( change_state != STATE_NULL ) {			
			ret	= true;
			
			// Example: for type 0 the timer starts at 0.5. At 60 fps it reaches 0 after about 30
			// frames, then fade_in plays and the target init runs.
			change_state_timer	-= Time.deltaTime*1.0f;
			if ( change_state_timer <= 0 ) {
				if ( change_state_type == 0 ) {
					setAnimation(objectFadeBase.transform.Find("anim").GetComponent(typeof(Animation)) as Animation,"fade_in");
				}

				// main_state is not assigned here. change_state_old keeps the value main_state had
				// before init runs.
				change_state_old	= main_state;
				switch ( change_state ) {
				case STATE_RESOURCE:
					resourceCode.init ();
					break;
				case STATE_INTRO:
					introCode.init ();
					break;
				case STATE_PLAY:
					playCode.init ();
					break;
				case STATE_GAME0:
					game0Code.init ();
					break;
				case STATE_GAME1:
					game1Code.init ();
					break;
				case STATE_GAME2:
					game2Code.init ();
					break;
				case STATE_GAME3:
					game3Code.init ();
					break;
				case STATE_GAME4:
					game4Code.init ();
					break;
				case STATE_ENDING:
					endingCode.init ();
					break;
				}
				
				// Clearing change_state ends the pending switch, so updateChangeState returns
				// false from the next frame.
				change_state		= STATE_NULL;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Consumes the input: matching slots in the two-entry status array are zeroed, so a second
	/// call with the same code in the same frame returns false.
	/// </summary>
	public virtual bool checkInput ( int code )
	{
		int i	= 0;
		bool f	= false;
		
		for ( i=0; i<2; ++i ) {
			if ( InputCode.input_status[i] == code ) {
				InputCode.input_status[i]	= 0;
				f							= true;
			}
		}
		
		return f;
	}
	
	/// <summary>
	/// Same test as checkInput but leaves the slots unchanged, so the input is still there for
	/// later checks.
	/// </summary>
	public virtual bool checkInputNotChangeNull ( int code )
	{
		int i	= 0;
		bool f	= false;
		
		for ( i=0; i<2; ++i ) {
			if ( InputCode.input_status[i] == code ) {
				f	= true;
			}
		}
		
		return f;
	}
	
	/// <summary>
	/// Like checkInput, but reads and clears the press-down status array instead.
	/// </summary>
	public virtual bool checkDownInput ( int code )
	{
		int i	= 0;
		bool f	= false;
		

		for ( i=0; i<2; ++i ) {
			if ( InputCode.input_down_status[i] == code ) {
				InputCode.input_down_status[i] = 0;
				f	= true;
			}
		}
		
		return f;
	}

	/// <summary>
	/// Returns the offset of a cell code in the range 30000000 to 30000100, for example 30000042
	/// gives 42. It returns -1 if neither slot holds one, and slot 1 wins if both do. Nothing is
	/// cleared.
	/// </summary>
	public virtual int checkCellInput ()
	{
		int i	= 0;
		int ret	= -1;
		

		for ( i=0; i<2; ++i ) {
			if ( (InputCode.input_status[i]>=30000000) && (InputCode.input_status[i]<=30000100) ) {
				ret	= InputCode.input_status[i] - 30000000;
			}
		}
		
		return ret;
	}
	
	public virtual void LateUpdate ()
	{
		// When the remote settings object marks an update as finished, its values are copied into
		// DataCode once and the mark is reset.
		if ( 12345 == RemoteSettingsCode.updateFinish ) {
			RemoteSettingsCode.updateFinish = 0;

			DataCode.TRAP_CENTER_COUNT		= RemoteSettingsCode._AndroidTrapCenterCount;
			DataCode.TRAP_CENTER_COUNT_RAND	= RemoteSettingsCode._AndroidTrapCenterCountRand;
			DataCode.TRAP_REFLESH_COUNT		= RemoteSettingsCode._AndroidTrapRefleshCount;
			DataCode.TRAP_TIME				= RemoteSettingsCode._AndroidTrapTime;
			DataCode.INTERSTITIAL_COUNT		= RemoteSettingsCode._AndroidInterstitialCount;
			DataCode.REVIEW_TO_HINT			= RemoteSettingsCode._AndroidReviewToHint;
			DataCode.REVIEW_TO_HINT_COUNT	= RemoteSettingsCode._AndroidReviewToHintCount;
			DataCode.REVIEW_MOVE_COUNT		= RemoteSettingsCode._AndroidReviewMoveCount;
			DataCode.OSUSUME				= RemoteSettingsCode._AndroidOsusume;
			DataCode.RETENTION				= RemoteSettingsCode._AndroidRetention;
		}

		if ( updateChangeState() ) {
			return;
		}
		
		// While wait_timer is nonzero, the frame only counts it down. A value at or below zero is
		// clamped to 0, so processing resumes on the next frame.
		if(wait_timer != 0){
			wait_timer	-= Time.deltaTime*1.0f;
			if(wait_timer <= 0){
				wait_timer = 0;
			}
		}else{
			// Nothing else runs while a video ad is on screen. A completed reward opens the hint
			// popup once, then the reward flag is reset.
			if ( UnityAdsBuildIn.isShowing() ) {
				return;
			}
			
			if ( UnityAdsBuildIn.checkIncentive() ) {
				playCode.callPopupHint();
				
				UnityAdsBuildIn.setIncentive(false);
			}

			// While the ad panel flag is set, the game step is not processed. Only the close input
			// is handled: it hides the panel, ends the trap cycle, rebuilds smart banner slot 0
			// and reloads the interstitial if one was shown.
			if ( trap_center_flag ) {
				if(checkInput(10000180)){
					SoundCode.playSE(17, true);
					
					trap_center_flag	= false;
					objectTrapCenterBase.SetActive(false);
					
					hideTrap();
					GameObject.Find("AdMobSmartBannerCode").SendMessage("hide", 0);
					GameObject.Find("AdMobSmartBannerCode").SendMessage("destroy", 0);
					GameObject.Find("AdMobSmartBannerCode").SendMessage("init", 0);
					
					if(interstitial_load == false){
						GameObject.Find("AdMobInterstitialCode").SendMessage("destroy");
						GameObject.Find("AdMobInterstitialCode").SendMessage("init");
						interstitial_load	= true;
					}					
				}
			} else if ( review_flag ) {
				if(checkInput( 10000190 )){
					SoundCode.playSE( 17, true );
					
					review_flag		= false;
					
					hideReview();
				}
				// Because of the ||, when 10000200 matches, 10000210 is not checked and stays in
				// its slot.
				if(checkInput( 10000200 ) || checkInput( 10000210 )){
					SoundCode.playSE( 0, true );
					
					changeReview();
				}
				if(checkInput( 10000220 )){
					SoundCode.playSE( 0, true );
					
					review_flag		= false;
					hideReview();
				}
				if(checkInput( 10000230 )){
					SoundCode.playSE( 17, true );
					review_flag		= false;
					hideReview();
					reviewCall();
				}
			} else {
				switch(main_state){
				// First frame after launch: applies the saved volume to both channels, enables
				// pause handling and starts the resource step without a fade.
				case STATE_NULL:
					SoundCode.setBGMVolume(data_volume);
					SoundCode.setSEVolume(data_volume);
					
					suspend_resume_key	= 123456;
					resourceCode.init ();
					break;
				case STATE_RESOURCE:
					resourceCode.process ();
					break;
				case STATE_INTRO:
					introCode.process ();
					break;
				case STATE_PLAY:
					playCode.process ();
					break;
				case STATE_GAME0:
					game0Code.process ();
					break;
				case STATE_GAME1:
					game1Code.process ();
					break;
				case STATE_GAME2:
					game2Code.process ();
					break;
				case STATE_GAME3:
					game3Code.process ();
					break;
				case STATE_GAME4:
					game4Code.process ();
					break;
				case STATE_ENDING:
					endingCode.process ();
					break;
				}

				// Inputs are cleared only after a step has processed them. In the ad-panel and
				// review branches, inputs that were not matched stay in place.
				InputCode.clearInput ();
				Input3DCode.clearInput ();
			}
		}
	}

	/// <summary>
	/// Sets the time to 0 so the clip always restarts from its first frame at normal speed.
	/// </summary>
	public virtual void setAnimation (Animation anim, string anim_str)
	{
		anim[anim_str].speed	= 1.0f;
		anim[anim_str].time		= 0;
		
		anim.Play(anim_str);
	}

	public virtual void setAnimationWithSpeed (Animation anim, string anim_str, float speed)
	{
		anim[anim_str].speed	= speed;
		anim[anim_str].time		= 0;
		
		anim.Play(anim_str);
	}

	/// <summary>
	/// Resets the named clip's speed and time, then stops every clip on the Animation.
	/// </summary>
	public virtual void stopAnimation (Animation anim, string anim_str)
	{
		anim[anim_str].speed	= 1.0f;
		anim[anim_str].time		= 0;
		
		anim.Stop();
	}

	public virtual bool checkIsPlayAnimation (Animation anim, string anim_str)
	{
		bool f	= false;

		if ( anim.IsPlaying(anim_str) == true ) {
			f	= true;
		}

		return f;
	}

	public virtual void enabledAnimation (Animation anim, string anim_str, bool flag)
	{
		anim[anim_str].enabled = flag;
	}

	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a missing key, so a missing "check" key means a first launch
	/// and every field gets its default. Otherwise each field is read back, and keys that are
	/// missing come back as 0 or an empty string.
	/// </summary>
	public virtual void loadData ()
	{
		int i			= 0;
		int check		= PlayerPrefs.GetInt("check");
		if(check == 0){
			Debug.Log("=== RESET DATA ===");
			PlayerPrefs.SetInt("check",1);
			
			data_volume					= 1.0f;
			data_is_review				= 0;
			data_review_move_count		= 0;
			data_camera_name			= "CAMERA_ROOM0";
			
			for(i=0; i<128; i++){
				data_event[i]	= 0;
			}
			
			for(i=0; i<10; i++){
				data_item[i]	= string.Empty;
			}
			
			data_loop_now	= 0;
			
			for(i=0; i<3; i++){
				data_loop_clear[i]	= 0;
			}
			
			data_hint_look_count	= 0;
			
			data_retention0			= 0;
			data_retention1			= 0;
			data_retention2			= 0;
		}else{
			Debug.Log("=== CONTINUE DATA ===");

			data_volume					= PlayerPrefs.GetFloat("data_volume");
			
			data_is_review				= PlayerPrefs.GetInt("data_is_review");
			data_review_move_count		= PlayerPrefs.GetInt("data_review_move_count");
			
			data_camera_name			= PlayerPrefs.GetString("data_camera_name");
			
			for(i=0; i<128; i++){
				data_event[i]	= PlayerPrefs.GetInt("data_event["+i+"]");
			}
			
			for(i=0; i<10; i++){
				data_item[i]	= PlayerPrefs.GetString("data_item["+i+"]");
			}
			
			data_loop_now	= PlayerPrefs.GetInt("data_loop_now");
			
			for(i=0; i<3; i++){
				data_loop_clear[i]	= PlayerPrefs.GetInt("data_loop_clear["+i+"]");
			}
			
			data_hint_look_count	= PlayerPrefs.GetInt("data_hint_look_count");
			
			data_retention0			= PlayerPrefs.GetInt("data_retention0");
			data_retention1			= PlayerPrefs.GetInt("data_retention1");
			data_retention2			= PlayerPrefs.GetInt("data_retention2");
		}
	}

	/// <summary>
	/// Returns false after writing, and true when DEBUG_IGNORE_SAVE skips the write.
	/// </summary>
	public virtual bool saveData ()
	{
		if ( DEBUG_IGNORE_SAVE ) {
			return true;
		}

		int i			= 0;

		Debug.Log("=== SAVE DATA ===");
		PlayerPrefs.SetInt("check",1);

		PlayerPrefs.SetFloat("data_volume",data_volume);
		
		PlayerPrefs.SetInt("data_is_review",data_is_review);
		PlayerPrefs.SetInt("data_review_move_count",data_review_move_count);
		
		PlayerPrefs.SetString("data_camera_name",data_camera_name);
		
		for(i=0; i<128; i++){
			PlayerPrefs.SetInt("data_event["+i+"]",data_event[i]);
		}
		
		for(i=0; i<10; i++){
			PlayerPrefs.SetString("data_item["+i+"]",data_item[i]);
		}
		
		PlayerPrefs.SetInt("data_loop_now",data_loop_now);
		
		for(i=0; i<3; i++){
			PlayerPrefs.SetInt("data_loop_clear["+i+"]",data_loop_clear[i]);
		}
		
		PlayerPrefs.SetInt("data_hint_look_count",data_hint_look_count);
		
		PlayerPrefs.SetInt("data_retention0",data_retention0);
		PlayerPrefs.SetInt("data_retention1",data_retention1);
		PlayerPrefs.SetInt("data_retention2",data_retention2);

		return false;
	}

	/// <summary>
	/// Does nothing if a trap is already showing, until hideTrap runs. Example with
	/// TRAP_CENTER_COUNT 5: for trap_count 0 to 3 the slot 1 banner is shown; at 4 the panel is
	/// scheduled after TRAP_TIME seconds.
	/// </summary>
	public virtual void showTrap ()
	{
		if(trap_flag == true){
			return;
		}
		trap_flag	= true;
		
		if(trap_count < (DataCode.TRAP_CENTER_COUNT-1)){
			GameObject.Find("AdMobSmartBannerCode").SendMessage("show", 1);
		}else{
			trap_center_flag	= true;
			Invoke("invokeShowTrap", DataCode.TRAP_TIME);
		}
		
		// The interstitial is counted only on banner cycles. With INTERSTITIAL_COUNT 3, the count
		// goes 0, 1, 2, and the third banner cycle shows the interstitial and resets the count to
		// 0.
		if(trap_center_flag == false){
			if(interstitial_count < (DataCode.INTERSTITIAL_COUNT-1)){
				interstitial_count++;
			}else{
				interstitial_load = false;
				interstitial_count = 0;
				GameObject.Find("AdMobInterstitialCode").SendMessage("show");
			}
		}
		
		GameObject.Find("AdMobBannerCode").SendMessage("hide");
	}

	public virtual void invokeShowTrap ()
	{
		objectTrapCenterBase.SetActive(true);
		GameObject.Find("AdMobSmartBannerCode").SendMessage("show", 0);
	}

	/// <summary>
	/// On banner cycles, trap_count advances and every TRAP_REFLESH_COUNT-th hide rebuilds smart
	/// banner slot 1. After a panel cycle, trap_count restarts at a random value from 0 to
	/// TRAP_CENTER_COUNT_RAND inclusive, because the integer Random.Range excludes its upper bound.
	/// </summary>
	public virtual void hideTrap ()
	{
		if(trap_flag == false){
			return;
		}
		trap_flag	= false;
		
		if(trap_count < (DataCode.TRAP_CENTER_COUNT-1)){
			if(trap_reflesh_count < (DataCode.TRAP_REFLESH_COUNT-1)){
				GameObject.Find("AdMobSmartBannerCode").SendMessage("hide", 1);
				trap_reflesh_count++;
			}else{
				GameObject.Find("AdMobSmartBannerCode").SendMessage("hide", 1);
				GameObject.Find("AdMobSmartBannerCode").SendMessage("destroy", 1);
				GameObject.Find("AdMobSmartBannerCode").SendMessage("init", 1);
				trap_reflesh_count	= 0;
			}

			trap_count++;
		} else {
			trap_count = Random.Range(0, (DataCode.TRAP_CENTER_COUNT_RAND+1));
		}
		
		GameObject.Find("AdMobBannerCode").SendMessage("show");
	}
	
	/// <summary>
	/// Opens the review dialog on its selection view. While review_flag is set, LateUpdate handles
	/// only the review inputs.
	/// </summary>
	public virtual void showReview ()
	{
		review_flag = true;
		
		objectReviewSelectBase.SetActive(true);
		objectReviewStarBase.SetActive(false);
	}

	/// <summary>
	/// Swaps the selection view for the star view; review_flag stays set.
	/// </summary>
	public virtual void changeReview ()
	{
		objectReviewSelectBase.SetActive(false);
		objectReviewStarBase.SetActive(true);
	}

	public virtual void hideReview ()
	{
		objectReviewSelectBase.SetActive(false);
		objectReviewStarBase.SetActive(false);
	}

	/// <summary>
	/// Records the review and saves before opening the store page, so the flag survives even if the
	/// app is left.
	/// </summary>
	public virtual void reviewCall ()
	{		
		data_is_review	= 1;
		saveData();
		
		Application.OpenURL(DataCode.ANDROID_STORE_URL);
	}

	/// <summary>
	/// Replaces every "&lt;url&gt;" token with the store URL. With no texture name it shares text
	/// only; otherwise the image share object receives the text and image before share is sent.
	/// </summary>
	public virtual void shareCall ( string str, string texture_str )
	{
		str	= str.Replace ("<url>", DataCode.ANDROID_STORE_URL);

		if (texture_str == string.Empty) {
			SocialConnector.Share (str, " ");
		} else {
			GameObject.Find("AndroidImageShare").SendMessage("setText", str);
			GameObject.Find("AndroidImageShare").SendMessage("setImage", texture_str);
			GameObject.Find("AndroidImageShare").SendMessage("share");
		}
	}

	/// <summary>
	/// Example: event 7 sends a "GameProgress" event with the single entry "progress_7" set to
	/// true.
	/// </summary>
	public virtual void sendUnityAnalytics ( int				@event )
	{
		Dictionary<string, object> data	= new Dictionary<string, object> ();
		data.Add ("progress_"+@event, true);
		UnityEngine.Analytics.Analytics.CustomEvent ("GameProgress", data);
	}

	/// <summary>
	/// Only when DataCode.RETENTION is 1, reports loops 0 to 2 each at most once, with the flags
	/// persisted. Any other loop value reports nothing, but saveData still runs on every enabled
	/// call.
	/// </summary>
	public virtual void sendRetention ( int					loop )
	{
		if ( DataCode.RETENTION == 1 ) {
			if ( data_retention0 == 0 && loop == 0 ) {
				GameObject.Find("IgaworksAOS").SendMessage ("retention0");
				data_retention0 = 1;			
			}
			if ( data_retention1 == 0 && loop == 1 ) {
				GameObject.Find("IgaworksAOS").SendMessage ("retention1");
				data_retention1 = 1;			
			}
			if ( data_retention2 == 0 && loop == 2 ) {
				GameObject.Find("IgaworksAOS").SendMessage ("retention2");
				data_retention2 = 1;			
			}
			saveData();
		}
	}
}
