/*
 * Runs a face-building puzzle. `init` picks five random part indices, each 0–4, and `updateScreen`
 * shows the matching sprites from five inspector-assigned arrays. In sub_state 0, a cell chosen
 * through `checkCellInput` steps one part down or up with wraparound. A confirm input then
 * compares all five parts with one fixed combination, plays a success or fail sound and animation,
 * and sets `game_event_clear` only on a match. The next call, in sub_state 1, requests the play
 * state.
 */
using UnityEngine;

[System.Serializable]
public class Game1Code : MonoBehaviour {
	static public MainProcessCode mainProcessCode;
	static public GameObject objectGame1Base = null;
	/// <summary>
	/// Each array is indexed by a `parts` value from 0 to 4, so each needs at least five entries.
	/// </summary>
	public Sprite[] spriteFace = new Sprite[5];
	public Sprite[] spriteEye = new Sprite[5];
	public Sprite[] spriteNose = new Sprite[5];
	public Sprite[] spriteMouse = new Sprite[5];
	public Sprite[] spriteHair = new Sprite[5];
	
	/// <summary>
	/// Index order is face, eye, nose, mouse, hair, matching the renderers in `updateScreen`.
	/// </summary>
	static public int[] parts = new int[5];
	
	public void Start () {
		mainProcessCode = (MainProcessCode)GameObject.Find ("System/MainProcessCode").GetComponent (typeof(MainProcessCode));
	}


	public void init () {
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = MainProcessCode.STATE_GAME1;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;
		
		objectGame1Base = Instantiate(Resources.Load("Prefabs/prefabGame1Base", typeof(GameObject))) as GameObject;
		
		// The integer overload of `Random.Range` excludes its upper bound, so each part gets 0–4.
		parts[0] = Random.Range(0, 5);
		parts[1] = Random.Range(0, 5);
		parts[2] = Random.Range(0, 5);
		parts[3] = Random.Range(0, 5);
		parts[4] = Random.Range(0, 5);
		
		updateScreen();
		MainProcessCode.wait_timer = 1.0f;
		MainProcessCode.sub_state = 0;
	}
	
	
	public void destroy(){
		Destroy(objectGame1Base);
		objectGame1Base = null;
		Resources.UnloadAsset(objectGame1Base);
	}
	
	
	public void process () {
		int num = 0;
		
		if(MainProcessCode.sub_state == 0){
			int sel_cell_index = mainProcessCode.checkCellInput();
			if(sel_cell_index != -1){	
				
				SoundCode.playSE(17, true);
				
				// Cells come in pairs per part: an even index steps the part down and an odd index
				// steps it up, wrapping between 0 and 4. For example, index 5 selects part 2 and
				// moves 4 to 0.
				num = sel_cell_index / 2;
				if(sel_cell_index % 2 == 0){
					parts[num] = parts[num] - 1;
					if(parts[num] < 0)
						parts[num] = 4;
				}
				if(sel_cell_index % 2 == 1){
					parts[num] = parts[num] + 1;
					if(parts[num] > 4)
						parts[num] = 0;
				}
				updateScreen();
				
			}
			
			if(mainProcessCode.checkInput(10000140)){
				// Only this exact combination counts as solved; any other state plays the fail
				// result.
				if(parts[0] == 3 && parts[1] == 2 && parts[2] == 3 && parts[3] == 4 && parts[4] == 1){
					SoundCode.playSE(13, true);
					MainProcessCode.sub_state = 1;
					MainProcessCode.wait_timer = 1.5f;
					
					MainProcessCode.game_event_clear = true;
			
					mainProcessCode.setAnimation((Animation)objectGame1Base.transform.FindChild("anim/base/maru").GetComponent(typeof(Animation)), "game1_maru");
					
				}else{
					SoundCode.playSE(14, true);
					MainProcessCode.sub_state = 1;
					MainProcessCode.wait_timer = 1.5f;
					
					mainProcessCode.setAnimation((Animation)objectGame1Base.transform.FindChild("anim/base/batu").GetComponent(typeof(Animation)), "game1_batu");
				}
			}
		}else{
			// Sub_state 1 is reached on the call after a confirm, whether it matched or not.
			if(MainProcessCode.sub_state == 1){
				mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
			}
		}

		
	}

	public void updateScreen(){
		int num = 0;
		
		for(num = 0; num < 5; num++){
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/face").GetComponent(typeof(SpriteRenderer))).sprite = null;
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/eye").GetComponent(typeof(SpriteRenderer))).sprite = null;
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/nose").GetComponent(typeof(SpriteRenderer))).sprite = null;
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/mouse").GetComponent(typeof(SpriteRenderer))).sprite = null;
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/hair").GetComponent(typeof(SpriteRenderer))).sprite = null;
			
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/face").GetComponent(typeof(SpriteRenderer))).sprite = spriteFace[parts[0]];
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/eye").GetComponent(typeof(SpriteRenderer))).sprite = spriteEye[parts[1]];
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/nose").GetComponent(typeof(SpriteRenderer))).sprite = spriteNose[parts[2]];
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/mouse").GetComponent(typeof(SpriteRenderer))).sprite = spriteMouse[parts[3]];
			((SpriteRenderer)objectGame1Base.transform.FindChild("anim/base/hair").GetComponent(typeof(SpriteRenderer))).sprite = spriteHair[parts[4]];
		}
		
	}
	
	
	public void Main(){
	}
	

}
