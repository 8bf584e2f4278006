/*
 * Runs a small shooting minigame. The player moves sideways and fires beams at enemies released by
 * an animated boss, and bombs are short explosion effects. All game state lives in static slot
 * arrays, where a 0/1 flag marks a slot in use and coordinate 1000 parks it off screen. `process`
 * branches on `MainProcessCode.sub_state`: 0 waits for a start input, 1 plays, 2 shows the clear
 * screen and 3 the game-over screen. From 2 or 3 an input returns to the play state, and only 2
 * sets `game_event_clear`. `updateScreen` copies the static positions onto the prefab's child
 * transforms after every call.
 */
using UnityEngine;

[System.Serializable]
public class Game0Code : MonoBehaviour {
	static public MainProcessCode mainProcessCode;

	static public GameObject objectGame0Base = null;
	
	/// <summary>
	/// Slot arrays pair index i's flag with its x/y. Their sizes match the children beam0-2,
	/// enemy0-7 and bomb0-3 that `updateScreen` moves.
	/// </summary>
	static public int[] beam_on = new int[3];
	static public float[] beam_x = new float[3];
	static public float[] beam_y = new float[3];
	static public int[] enemy_on = new int[8];
	static public float[] enemy_x = new float[8];
	static public float[] enemy_y = new float[8];
	static public int[] bomb_on = new int[4];
	static public float[] bomb_x = new float[4];
	static public float[] bomb_y = new float[4];
	static public float[] bomb_timer = new float[4];
	
	static public float  player_x;
	static public float  player_y;
	
	static public float  boss_x;
	static public float  boss_y;
	
	static public float  boss_timer;
	/// <summary>
	/// Starts at 10 and drops once per released enemy; at zero or below, `process` starts lowering
	/// the boss.
	/// </summary>
	static public int boss_enemy_count;
	/// <summary>
	/// Local y of the boss container: 6 at start, lowered toward 3.5, and set to 1000 once the boss
	/// is defeated.
	/// </summary>
	static public float  boss_base_y;
	static public int boss_hp;

	public void Start () {
		mainProcessCode = (MainProcessCode)GameObject.Find ("System/MainProcessCode").GetComponent (typeof(MainProcessCode));
	}


	public void init () {
		int i = 0;
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = MainProcessCode.STATE_GAME0;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;
		objectGame0Base = Instantiate(Resources.Load("Prefabs/prefabGame0Base", typeof(GameObject))) as GameObject;
		
		// The player starts in the centre at height -1.2, which beams and enemy hits use as the
		// player's position.
		player_x = 0;
		player_y = -1.2f;
		
		for(i = 0; i < 3; i++){
			beam_on[i] = 0;
			beam_x[i] = 1000;
			beam_y[i] = 1000;
		}
		
		boss_x = 0;
		boss_y  = 0;
		boss_timer = 0;
		boss_enemy_count = 10;
		boss_base_y  = 6;
		boss_hp  = 10;

		for(i = 0; i < 8; i++){
			enemy_on[i] = 0;
			enemy_x[i] = 1000;
			enemy_y[i] = 1000;
		}
		for(i = 0; i < 4; i++){
			bomb_on[i] = 0;
			bomb_x[i] = 1000;
			bomb_y[i] = 1000;
			bomb_timer[i] = 0;
		}
		
		updateScreen();
		MainProcessCode.wait_timer = 1.0f;
		MainProcessCode.sub_state = 0;
	}
	
	
	public void destroy(){
		Destroy(objectGame0Base);
		objectGame0Base = null;
		Resources.UnloadAsset(objectGame0Base);
	}
	
	
	public void process () {
		int num = 0;
		
		int num2 = 0;
		
		int num3 = 0;
		
		if(MainProcessCode.sub_state == 0){
			objectGame0Base.transform.FindChild("anim/base/start").gameObject.SetActive(true);
			objectGame0Base.transform.FindChild("anim/base/gameover").gameObject.SetActive(false);
			objectGame0Base.transform.FindChild("anim/base/clear").gameObject.SetActive(false);
			
			if(mainProcessCode.checkInput(3000)){
				MainProcessCode.sub_state = 1;
			}
		}else{
			if(MainProcessCode.sub_state == 1){
				objectGame0Base.transform.FindChild("anim/base/start").gameObject.SetActive(false);
				objectGame0Base.transform.FindChild("anim/base/gameover").gameObject.SetActive(false);
				objectGame0Base.transform.FindChild("anim/base/clear").gameObject.SetActive(false);
			
				// Each input moves 0.5 and is clamped to ±2.5. Starting from 0, the player
				// therefore always sits on one of the 11 lane positions listed below.
				if(mainProcessCode.checkInput(10000090)){
					player_x -= 0.5f;
					if(player_x < -2.5f) player_x = -2.5f;
				}
				if(mainProcessCode.checkInput(10000100)){
					player_x += 0.5f;
					if(player_x > 2.5f)player_x = 2.5f;
				}
				// A shot takes the first free of three beam slots; with all three in flight,
				// nothing fires.
				if(mainProcessCode.checkInput(10000140)){
					for(num = 0; num < 3; num++){
						if(beam_on[num] == 0){
							SoundCode.playSE(11, true);
							beam_on[num] = 1;
							beam_x[num] = player_x;
							beam_y[num] = player_y + 0.2f;
							break;
						}
					}
				}
				
				// The boss position is read from the animated child's world transform, so the boss
				// moves by animation rather than by this code.
				boss_x = objectGame0Base.transform.FindChild("anim/base/boss/anim/base/boss").transform.position.x;
				boss_y = objectGame0Base.transform.FindChild("anim/base/boss/anim/base/boss").transform.position.y;
				
				// When the boss lies strictly within 0.1 of a lane, an enemy is released there,
				// 0.2 below the boss, and the 2 s timer blocks further releases. For example,
				// boss_x 1.05 lies between 0.9 and 1.1 and matches lane 1. The inner timer check
				// stops a second release in the same call, and if all 8 slots are busy the timer
				// stays 0 and the next call retries.
				if(boss_timer == 0){
					float[] lane_x = new float[11] { 
						-2.5f,
						-2f,
						-1.5f,
						-1,
						-0.5f,
						0,
						0.5f,
						1,
						1.5f,
						2f,
						2.5f
					};
					for(num = 0; num < 11; num++){
						if(!(boss_x <= lane_x[num] - 0.1f) && !(boss_x >= lane_x[num] + 0.1f))
						{
							if(boss_timer == 0)
							{
								for(num2 = 0; num2 < 8; num2++){
									if(enemy_on[num2] == 0){
										enemy_on[num2] = 1;
										enemy_x[num2] = lane_x[num];
										enemy_y[num2] = boss_y - 0.2f;
										boss_timer = 2.0f;
										boss_enemy_count--;
										break;
									}
								}
							}
						}
					}
				}else{
					// The countdown is clamped to 0 so the exact-zero test above fires again.
					boss_timer -= Time.deltaTime * 1.0f;
					if(boss_timer < 0) boss_timer = 0;
				}
				
				for(num = 0; num < 3; num++){
					if(beam_on[num] == 1){
						// Beams rise 5 units per second. With radii of 0.2 each, a beam hits an
						// enemy when their centres are closer than 0.4.
						beam_y[num] += 5.0f * Time.deltaTime * 1.0f;
						for(num2 = 0; num2 < 8; num2++){
							if(enemy_on[num2] == 1 && hitCheck(beam_x[num], beam_y[num], 0.2f, enemy_x[num2], enemy_y[num2], 0.2f))
							{
								// The explosion takes the first free of four bomb slots; if none
								// is free, the hit still removes the beam and the enemy.
								for(num3 = 0; num3 < 4; num3++){
									if(bomb_on[num3] == 0){
										SoundCode.playSE(12, true);
										bomb_on[num3] = 1;
										bomb_x[num3] = beam_x[num];
										bomb_y[num3] = beam_y[num];
										bomb_timer[num3] = 0.5f;
										mainProcessCode.setAnimation((Animation)objectGame0Base.transform.FindChild("anim/base/bomb" + num3 + "/anim").GetComponent(typeof(Animation)), "game0_bomb");
										break;
									}
								}
								beam_on[num] = 0;
								beam_x[num] = 1000;
								beam_y[num] = 1000;
								enemy_on[num2] = 0;
								enemy_x[num2] = 1000;
								enemy_y[num2] = 1000;
							}
						}
						// The boss uses radius 0.4. Ten hits from `boss_hp` = 10 move to the clear
						// screen (sub_state 2) and park the boss container at 1000.
						if(hitCheck(beam_x[num], beam_y[num], 0.2f, boss_x, boss_y, 0.4f)){
							for(num3 = 0; num3 < 4; num3++){
								if(bomb_on[num3] == 0){
									SoundCode.playSE(12, true);
									bomb_on[num3] = 1;
									bomb_x[num3] = beam_x[num];
									bomb_y[num3] = beam_y[num];
									bomb_timer[num3] = 0.5f;
									mainProcessCode.setAnimation((Animation)objectGame0Base.transform.FindChild("anim/base/bomb" + num3 + "/anim").GetComponent(typeof(Animation)), "game0_bomb");
									break;
								}
							}
							beam_on[num] = 0;
							beam_x[num] = 1000;
							beam_y[num] = 1000;
							boss_hp--;
							if(boss_hp <= 0){
								MainProcessCode.wait_timer = 1.0f;
								MainProcessCode.sub_state = 2;
								boss_base_y = 1000;
							}
						}
						// A beam that reaches y 5 is freed.
						if(!(beam_y[num] < 5f)){
							beam_on[num] = 0;
							beam_x[num] = 1000;
							beam_y[num] = 1000;
						}
					}
				}
			
				for(num = 0; num < 8; num++){
					if(enemy_on[num] == 1){
						// Enemies fall 0.3 units per second. Touching the player sets off an
						// explosion at the player, parks the player at 1000 and ends the game
						// (sub_state 3).
						enemy_y[num] -= 0.3f * Time.deltaTime * 1.0f;
						if(hitCheck(enemy_x[num], enemy_y[num], 0.2f, player_x, player_y, 0.2f)){
							for(num2 = 0; num2 < 4; num2++){
								if(bomb_on[num2] == 0){
									SoundCode.playSE(12, true);
									bomb_on[num2] = 1;
									bomb_x[num2] = player_x;
									bomb_y[num2] = player_y;
									bomb_timer[num2] = 0.5f;
									mainProcessCode.setAnimation((Animation)objectGame0Base.transform.FindChild("anim/base/bomb" + num2 + "/anim").GetComponent(typeof(Animation)), "game0_bomb");
									break;
								}
							}
							MainProcessCode.wait_timer = 1.0f;
							MainProcessCode.sub_state = 3;
							player_x = 1000;
							player_y = 1000;
						}
						// A slot is freed below -3, but an enemy passing -2.3 first already ends
						// the game, even without touching the player.
						if(!(enemy_y[num] > -3f)){
							enemy_on[num] = 0;
							enemy_x[num] = 1000;
							enemy_y[num] = 1000;
						}
						if(!(enemy_y[num] >= -2.3f)){
							MainProcessCode.wait_timer = 1.0f;
							MainProcessCode.sub_state = 3;
						}
					}
				}
				
				// After the last counted enemy is released, the boss lowers at 0.2 units per
				// second and stops at 3.5.
				if(boss_enemy_count <= 0){
					boss_base_y -= 0.2f * Time.deltaTime * 1.0f;
					if(boss_base_y <= 3.5f)boss_base_y = 3.5f;
				}
				
				for(num =0; num < 4; num++){
					if(bomb_on[num] == 1){
						// Each bomb lives 0.5 s and its slot is freed once its timer goes below
						// zero.
						bomb_timer[num] = bomb_timer[num] - Time.deltaTime * 1.0f;
						if(bomb_timer[num] < 0){
							bomb_on[num] = 0;
							bomb_x[num] = 0;
							bomb_y[num] = 0;
						}
					}
				}
				
			}else{
				if(MainProcessCode.sub_state == 2){
					objectGame0Base.transform.FindChild("anim/base/start").gameObject.SetActive(false);
					objectGame0Base.transform.FindChild("anim/base/gameover").gameObject.SetActive(false);
					objectGame0Base.transform.FindChild("anim/base/clear").gameObject.SetActive(true);
					
					if(mainProcessCode.checkInput(3000)){
						MainProcessCode.game_event_clear = true;
						mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
					}
				}else{
					if(MainProcessCode.sub_state == 3){
						objectGame0Base.transform.FindChild("anim/base/start").gameObject.SetActive(false);
						objectGame0Base.transform.FindChild("anim/base/gameover").gameObject.SetActive(true);
						objectGame0Base.transform.FindChild("anim/base/clear").gameObject.SetActive(false);
						
						if(mainProcessCode.checkInput(3000)){
							mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
						}
					}
				}
			}
		}		
		// This runs in every sub_state, so the transforms always follow the static values.
		updateScreen();
	}


	public void updateScreen(){
		int num = 0;	
		Vector3 position;
		
		// x and y are written in two separate read-modify-write steps, which keeps the prefab's z.
		position = objectGame0Base.transform.FindChild("anim/base/player").localPosition;
		position.x = player_x;
		objectGame0Base.transform.FindChild("anim/base/player").localPosition = position;
		position = objectGame0Base.transform.FindChild("anim/base/player").localPosition;
		position.y = player_y;
		objectGame0Base.transform.FindChild("anim/base/player").localPosition = position;
		
		// Only the boss container's y is set; its x is left to the prefab and the animation.
		position = objectGame0Base.transform.FindChild("anim/base/boss").localPosition;
		position.y = boss_base_y;
		objectGame0Base.transform.FindChild("anim/base/boss").localPosition = position;
		
		for(num = 0; num < 3; num++){
			position = objectGame0Base.transform.FindChild("anim/base/beam" + num).localPosition;
			position.x = beam_x[num];
			objectGame0Base.transform.FindChild("anim/base/beam" + num).localPosition = position;
			position = objectGame0Base.transform.FindChild("anim/base/beam" + num).localPosition;
			position.y = beam_y[num];
			objectGame0Base.transform.FindChild("anim/base/beam" + num).localPosition = position;
		}
	
		for(num = 0; num < 8; num++){
			position = objectGame0Base.transform.FindChild("anim/base/enemy" + num).localPosition;
			position.x = enemy_x[num];
			objectGame0Base.transform.FindChild("anim/base/enemy" + num).localPosition = position;
			position = objectGame0Base.transform.FindChild("anim/base/enemy" + num).localPosition;
			position.y = enemy_y[num];
			objectGame0Base.transform.FindChild("anim/base/enemy" + num).localPosition = position;
		}
		
		for(num = 0; num < 4; num++){
			position = objectGame0Base.transform.FindChild("anim/base/bomb" + num).localPosition;
			position.x = bomb_x[num];
			objectGame0Base.transform.FindChild("anim/base/bomb" + num).localPosition = position;
			position = objectGame0Base.transform.FindChild("anim/base/bomb" + num).localPosition;
			position.y = bomb_y[num];
			objectGame0Base.transform.FindChild("anim/base/bomb" + num).localPosition = position;
		}

	}
	
	
	/// <summary>
	/// Circles overlap when the distance between centres is less than ar+br, and exact touching
	/// counts as a miss. For example, (0,0) and (0.3,0.4) with radii 0.2 are 0.5 apart, which is at
	/// least 0.4, so the result is false.
	/// </summary>
	public bool hitCheck(float ax,float ay,float ar,float bx,float by,float br)
	{
		bool ret = false;
		float lx = bx - ax;
		float ly = by - ay;
		float length = Mathf.Sqrt(lx * lx + ly * ly);
		if(!(length >= ar + br)){
			ret = true;
		}else{
			ret = false;
		}
		return ret;
	}

	
	public void Main(){
	}
	

}
