/*
 * Runs the ending screen. `init` clears the previous scene through `mainProcessCode` and loads the
 * ending prefab. It then marks the current loop as cleared and saves, shows one of two image/text
 * pairs, starts the "ending" animation and calls `sendRetention`. `process` counts `ending_timer`
 * down and only then accepts input, which plays a sound and requests the intro state. `Start` must
 * run first, because it caches the `MainProcessCode` reference that every other method uses.
 */
using UnityEngine;

[System.Serializable]
public class EndingCode : MonoBehaviour {
	static public MainProcessCode mainProcessCode;

	static public GameObject objectEndingBase = null;

	/// <summary>
	/// Seconds left before input is accepted; `process` clamps it to exactly 0, the value it tests.
	/// </summary>
	static public float  ending_timer;

	public void Start () {
		mainProcessCode = (MainProcessCode)GameObject.Find ("System/MainProcessCode").GetComponent (typeof(MainProcessCode));
	}

	public void init () {
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = MainProcessCode.STATE_ENDING;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;
		objectEndingBase = Instantiate(Resources.Load("Prefabs/prefabEndingBase", typeof(GameObject))) as GameObject;
		ending_timer = 25.0f;
		MainProcessCode.sub_state = 0;
		// The current loop's cleared flag is set before `saveData` so that the save includes it.
		MainProcessCode.data_loop_clear[MainProcessCode.data_loop_now] = 1;
		mainProcessCode.saveData();
		// All four are hidden first so only the pair chosen below stays visible: loop 2 shows the
		// second pair, and any other loop shows the first.
		objectEndingBase.transform.FindChild("anim/base/ending_img1").gameObject.SetActive(false);
		objectEndingBase.transform.FindChild("anim/base/ending_img2").gameObject.SetActive(false);
		objectEndingBase.transform.FindChild("anim/base/texts/text1").gameObject.SetActive(false);
		objectEndingBase.transform.FindChild("anim/base/texts/text2").gameObject.SetActive(false);

		if(MainProcessCode.data_loop_now == 2){
			objectEndingBase.transform.FindChild("anim/base/ending_img2").gameObject.SetActive(true);
			objectEndingBase.transform.FindChild("anim/base/texts/text2").gameObject.SetActive(true);
		}else{
			objectEndingBase.transform.FindChild("anim/base/ending_img1").gameObject.SetActive(true);
			objectEndingBase.transform.FindChild("anim/base/texts/text1").gameObject.SetActive(true);
		}
		mainProcessCode.setAnimation((Animation)objectEndingBase.transform.FindChild ("anim").GetComponent (typeof(Animation)),"ending");
		mainProcessCode.sendRetention(MainProcessCode.data_loop_now);
		
	}
	
	public void destroy(){
		Destroy(objectEndingBase);
		objectEndingBase = null;
		Resources.UnloadAsset(objectEndingBase);
	}

	public void process () {
		// The exact comparison with 0 works because of the clamp below. For example, with 0.01 s
		// left and a 0.02 s frame, the timer drops to -0.01, is clamped to 0, and input is read
		// from the next call.
		if(ending_timer != 0){
			ending_timer -= Time.deltaTime * 1.0f;
			if(ending_timer <= 0) ending_timer = 0;
		}else{
			if(mainProcessCode.checkInput(3000)){
				SoundCode.playSE(0, true);
				mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO, 0);		
			}
		}
	}
	
	public void Main(){
	}
	

}
