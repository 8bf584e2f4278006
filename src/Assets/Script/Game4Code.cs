/*
 * Runs a tap-to-shoot minigame as a state machine that process() advances once per frame. All
 * state lives in static fields, so init() must run before process() or setStatus(). init() clears
 * the previous scene through MainProcessCode, spawns the prefab, sets both hit points to 10 and
 * shows the info panel. After a start input, each round puts the enemy at a random spot with one
 * of four looks and gives the player a short window to tap it; if the player does not, the enemy
 * fires. Each hit removes one point, and at zero a win or lose panel appears, after which a
 * further input returns to the play state.
 */
using UnityEngine; 
using System;

[System.Serializable] public class Game4Code : MonoBehaviour
{
	[System.NonSerialized] public static MainProcessCode mainProcessCode;
	[System.NonSerialized] public static GameObject objectGame4Base;
	/// <summary>
	/// Holds four enemy looks as pairs: index move_sprite*2 is the normal sprite and
	/// move_sprite*2+1 the attack sprite, so all 8 slots must be filled.
	/// </summary>
	public Sprite[] spriteEnemy = new Sprite[8];
	
	/// <summary>
	/// Step of process(): 0 waits to start, 1 to 6 run one enemy appearance, 7 and 8 handle a
	/// player hit, 9 and 10 are the win and lose screens.
	/// </summary>
	[System.NonSerialized] public static int state = 0;
	[System.NonSerialized] public static Vector2 move_vec = Vector2.zero; 
	
	[System.NonSerialized] public static int player_hp = 0;
	[System.NonSerialized] public static int enemy_hp = 0;
	
	[System.NonSerialized] public static int move_sprite = 0;
	
	/// <summary>
	/// One countdown in seconds, reused by states 2, 4 and 6 for different delays.
	/// </summary>
	[System.NonSerialized] public static float move_wait = 0;
	
	/// <summary>
	/// Each side's flag is set to 1 when it fires, and state 1 clears both, so at most one shot
	/// lands per appearance.
	/// </summary>
	[System.NonSerialized] public static int player_attack = 0;
	[System.NonSerialized] public static int enemy_attack = 0;
	
	/// <summary>
	/// A nonzero value means the result delay is still counting down; zero means the result screen
	/// is waiting for input.
	/// </summary>
	[System.NonSerialized] public static float result_wait = 0;
	
	[System.NonSerialized] public static float screen_vibration_timer = 0;
	[System.NonSerialized] public static float screen_vibration_size = 0;
	
	/// <summary>
	/// Holds x,y offsets of the tap target for each look, paired the same way as spriteEnemy.
	/// </summary>
	[System.NonSerialized] public static float[] hit_pos = new float[8];
	
	public virtual void Start()
	{
		mainProcessCode = ((MainProcessCode) GameObject.Find("MainProcessCode").GetComponent(typeof(MainProcessCode)) );
	}
	
	public virtual void init()
	{
		mainProcessCode.destroyAll();
		
		MainProcessCode.main_state = MainProcessCode.STATE_GAME4;
		MainProcessCode.sub_state = 0;	
		MainProcessCode.wait_timer = 0;	
		
		// setStatus and process look children up by path under this instance, so the prefab needs
		// the anim/base/... hierarchy.
		objectGame4Base = Instantiate( Resources.Load("Prefabs/prefabGame4Base", typeof(GameObject)) ) as GameObject;
		
		state = 0;
		player_hp = 10;
		enemy_hp = 10;
		move_sprite = 0;
		move_vec = Vector2.zero;
		move_wait = 0;
		player_attack = 0;
		enemy_attack = 0;
		result_wait = 0;
		// Eight values give four looks times an x and a y.
		hit_pos = new float[]{0.047f, 0.457f, -0.015f, 0.337f, -0.127f, 0.328f, -0.194f, 0.105f};
		
		setStatus(0);
	}
	
	public virtual void destroy()
	{
		Destroy(objectGame4Base);
		
		objectGame4Base = null;
		Resources.UnloadAsset(objectGame4Base);		
	}
		
	/// <summary>
	/// Type 0 shows info, 1 hides all panels, 2 shows win, 3 shows lose, and other values leave the
	/// panels unchanged. Every call redraws both life bars.
	/// </summary>
	public virtual void setStatus(int type)
	{
		if(type == 0)
		{
			objectGame4Base.transform.Find("anim/base/info").gameObject.SetActive(true);
			objectGame4Base.transform.Find("anim/base/win").gameObject.SetActive(false);
			objectGame4Base.transform.Find("anim/base/lose").gameObject.SetActive(false);
		}
		
		if(type == 1)
		{
			objectGame4Base.transform.Find("anim/base/info").gameObject.SetActive(false);
			objectGame4Base.transform.Find("anim/base/win").gameObject.SetActive(false);
			objectGame4Base.transform.Find("anim/base/lose").gameObject.SetActive(false);
		}
		
		if(type == 2)
		{
			objectGame4Base.transform.Find("anim/base/info").gameObject.SetActive(false);
			objectGame4Base.transform.Find("anim/base/win").gameObject.SetActive(true);
			objectGame4Base.transform.Find("anim/base/lose").gameObject.SetActive(false);
		}
		
		if(type == 3)
		{
			objectGame4Base.transform.Find("anim/base/info").gameObject.SetActive(false);
			objectGame4Base.transform.Find("anim/base/win").gameObject.SetActive(false);
			objectGame4Base.transform.Find("anim/base/lose").gameObject.SetActive(true);
		}
		
		Vector3 scale = objectGame4Base.transform.FindChild("anim/base/player_life/game4_life").localScale;
		// Bar width is hp/10, so 10 hp gives full width and 3 hp gives 0.3.
		scale.x = player_hp / 10f;
		objectGame4Base.transform.FindChild("anim/base/player_life/game4_life").localScale = scale;
				
		scale = objectGame4Base.transform.FindChild("anim/base/enemy_life/game4_life").localScale;
		scale.x = enemy_hp / 10f;
		objectGame4Base.transform.FindChild("anim/base/enemy_life/game4_life").localScale = scale;
	}
	
	public virtual void process()
	{
		// Shake runs before the switch, so it continues in every state, including the result
		// screens.
		updateScreenVibration();
		
		switch(state)
		{
			case 0:
				if(mainProcessCode.checkInput(3000))
				{
					SoundCode.playSE(17, true);
					state = 1;
					setStatus(1);
				}
				break;
			case 1:
				state = 2;
			
				// The integer Range excludes its upper bound, so move_sprite is 0 to 3, matching
				// the four sprite pairs.
				move_sprite = UnityEngine.Random.Range(0, 4);
				move_vec.x = UnityEngine.Random.Range(-1.75f, 1.75f);
				move_vec.y = UnityEngine.Random.Range(1.8f, -3f);
			
				move_wait = 1f;
			
				player_attack = 0;
				enemy_attack = 0;
				
				// When either side has no hit points left, state 9 or 10 replaces state 2, so no
				// new enemy appears.
				if(enemy_hp <= 0)
				{
					state = 9;
					result_wait = 1f;
					
				}
				
				if(player_hp <= 0)
				{
					state = 10;
					result_wait = 1f;
				}
				
				break;
			case 2:
				// The enemy stays hidden for one second before it is moved and shown.
				move_wait -= Time.deltaTime * 1f;
				
				if(move_wait <= 0)
				{
					((SpriteRenderer) objectGame4Base.transform.Find("anim/base/enemy/normal").GetComponent(typeof(SpriteRenderer)) ).sprite = spriteEnemy[(move_sprite * 2) + 0];
					((SpriteRenderer) objectGame4Base.transform.Find("anim/base/enemy/attack").GetComponent(typeof(SpriteRenderer)) ).sprite = spriteEnemy[(move_sprite * 2) + 1];
						
					Vector3 pos = objectGame4Base.transform.Find("anim/base/enemy").localPosition;
					pos.x = move_vec.x;
					pos.y = move_vec.y;
					objectGame4Base.transform.Find("anim/base/enemy").localPosition = pos;
					
					pos = objectGame4Base.transform.Find("anim/base/enemy/INPUT_BUTTON_ENEMY").localPosition;
					pos.x = hit_pos[(move_sprite * 2) + 0];
					pos.y = hit_pos[(move_sprite * 2) + 1];
					objectGame4Base.transform.Find("anim/base/enemy/INPUT_BUTTON_ENEMY").localPosition = pos;

						
					// While this entry animation plays, the input check at the end of process()
					// blocks the player's shot.
					mainProcessCode.setAnimation(((Animation) objectGame4Base.transform.Find("anim/base/enemy").GetComponent(typeof(Animation))), "game4_enemy_in");
						
					state = 3;
				}
				break;
			case 3:
				state = 4;
				
				// data_loop_now sets the tap window: 0 gives 1.3 s, 1 gives 1.0 s, 2 gives 0.7 s,
				// and any other value gives 1.3 s.
				if(MainProcessCode.data_loop_now == 0)
				{
					move_wait = 1.3f;
				}
				else if(MainProcessCode.data_loop_now == 1)
				{
					move_wait = 1.0f;
				}
				else if(MainProcessCode.data_loop_now == 2)
				{
					move_wait = 0.7f;
				}
				else
				{
					move_wait = 1.3f;
				}
				break;
			case 4:
				// A player hit during the window stops the enemy from firing this round.
				if(player_attack == 1)
				{
					state = 7;
				}
				else
				{
					move_wait -= Time.deltaTime * 1f;
					
					if(move_wait <= 0)
					{
						mainProcessCode.setAnimation(((Animation) objectGame4Base.transform.Find("anim/base/enemy").GetComponent(typeof(Animation))), "game4_enemy_attack");
						
						// setEnemyFire sets enemy_attack, so the player cannot fire in states 5
						// and 6 of this round.
						setEnemyFire(move_sprite, move_vec);
						
						state = 5;
					}
				}
				break;
			case 5:
				state = 6;
			
				// Gives the attack one second on screen before the enemy leaves and state 1 starts
				// a new round.
				move_wait = 1f;
				break;
			case 6:
				move_wait -= Time.deltaTime * 1f;
				
				if(move_wait <= 0)
				{
					mainProcessCode.setAnimation(((Animation) objectGame4Base.transform.Find("anim/base/enemy").GetComponent(typeof(Animation))), "game4_enemy_out");
					
					state = 1;
				}
				break;
			case 7:
				state = 8;
				break;
			case 8:
				// Redraws the life bars so the lowered enemy hp shows.
				setStatus(1);
				
				mainProcessCode.setAnimation(((Animation) objectGame4Base.transform.Find("anim/base/enemy").GetComponent(typeof(Animation))), "game4_enemy_dead");
				SoundCode.playSE(12, true);
				
				state = 1;
				break;
			case 9:
				// result_wait is 1 on entry; it is clamped to exactly 0 so that the input branch
				// takes over on later frames.
				if(result_wait != 0)
				{
					result_wait -= Time.deltaTime * 1f;
					
					if(result_wait <= 0)
					{
						result_wait = 0;
						setStatus(2);
					}
				}
				else
				{
					if(mainProcessCode.checkInput(3000))
					{
						SoundCode.playSE(17, true);
						// Only the win path sets game_event_clear before returning to the play
						// state.
						MainProcessCode.game_event_clear = true;
						mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
					}
				}
				break;
			case 10:
				if(result_wait != 0)
				{
					result_wait -= Time.deltaTime * 1f;
					
					if(result_wait <= 0)
					{
						result_wait = 0;
						setStatus(3);
					}
				}
				else
				{
					if(mainProcessCode.checkInput(3000))
					{
						SoundCode.playSE(17, true);
						mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
					}
				}
				break;
		}
		
		// A shot needs a press in states 3 to 5, no shot yet this round and the entry animation
		// finished. Example: pressing in state 4 calls setPlayerFire, player_attack becomes 1, and
		// the next frame goes 4 to 7 to 8.
		if(mainProcessCode.checkDownInput(10000290))
		{
			if(player_attack == 0 && enemy_attack == 0)
			{
				if(state == 3 || state == 4 || state == 5)
				{
					if(!mainProcessCode.checkIsPlayAnimation(((Animation) objectGame4Base.transform.Find("anim/base/enemy").GetComponent(typeof(Animation))), "game4_enemy_in"))
					{
						setPlayerFire(move_sprite, move_vec);
					}
				}
			}
		}
	}
	
		
	/// <summary>
	/// type and vec are not read; the shot is placed from the tap target's world position.
	/// </summary>
	public virtual void setEnemyFire(int type, Vector2 vec)
	{
		enemy_attack = 1;
		player_hp -= 1;
		
		Vector3 pos = objectGame4Base.transform.Find("anim/base/enemy_fire").position;
		pos.x = objectGame4Base.transform.Find("anim/base/enemy/INPUT_BUTTON_ENEMY").position.x;
		pos.y = objectGame4Base.transform.Find("anim/base/enemy/INPUT_BUTTON_ENEMY").position.y - 0.25f;
		objectGame4Base.transform.Find("anim/base/enemy_fire").position = pos;
		mainProcessCode.setAnimation(((Animation) objectGame4Base.transform.Find("anim/base/enemy_fire/anim").GetComponent(typeof(Animation))), "game4_enemy_fire");
		
		// Shake and life bar redraw wait 0.4 s so they follow the fire animation. Invoke finds the
		// method by its name string.
		Invoke("Invoke_PLAYER_DAMAGE_VIB", 0.4f);
		
		SoundCode.playSE(11, true);
	}
	
	public virtual void setPlayerFire(int type, Vector2 vec)
	{
		player_attack = 1;
		enemy_hp -= 1;
		
		Vector3 pos = objectGame4Base.transform.Find("anim/base/player_fire").position;
		pos.x = objectGame4Base.transform.Find("anim/base/enemy/INPUT_BUTTON_ENEMY").position.x;
		pos.y = objectGame4Base.transform.Find("anim/base/enemy/INPUT_BUTTON_ENEMY").position.y;
		objectGame4Base.transform.Find("anim/base/player_fire").position = pos;
		mainProcessCode.setAnimation(((Animation) objectGame4Base.transform.Find("anim/base/player_fire/anim").GetComponent(typeof(Animation))), "game4_player_fire");
		
		SoundCode.playSE(11, true);
	}
		
	/// <summary>
	/// timer is the duration in seconds and size is the largest offset in world units.
	/// </summary>
	public virtual void setScreenVibration(float timer, float size)
	{
		screen_vibration_timer = timer;
		screen_vibration_size = size;
		
		SoundCode.playSE(12, true);
	}
	
	public virtual void updateScreenVibration()
	{
		// No shake is applied before init or after destroy.
		if(objectGame4Base == null){return;}
		
		screen_vibration_timer -= Time.deltaTime * 1f;
		
		// When time runs out, the timer is pinned at 0 and the root is snapped back to x=0, y=0.
		if(screen_vibration_timer < 0)
		{
			screen_vibration_timer = 0;
			Vector3 pos = objectGame4Base.transform.position;
			pos.x = 0;
			pos.y = 0;
			objectGame4Base.transform.position = pos;
		}
		
		if(screen_vibration_timer > 0)
		{
			Vector3 pos = objectGame4Base.transform.position;
			// Each frame draws a fresh offset in [-size, size] on both axes; size 0.075 moves the
			// root up to 0.075 from the origin.
			pos.x = UnityEngine.Random.Range(-screen_vibration_size, screen_vibration_size);
			pos.y = UnityEngine.Random.Range(-screen_vibration_size, screen_vibration_size);
			objectGame4Base.transform.position = pos;
		}
	}
	
	public virtual void Invoke_PLAYER_DAMAGE_VIB()
	{
		setScreenVibration(0.5f, 0.075f);
		setStatus(1);	
	}
	
	public virtual void Main() {}
}
