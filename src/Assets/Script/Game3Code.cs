/*
 * Runs an eight-slot code-entry minigame. Each cell picked through checkCellInput is stored in
 * parts at position counter, and slot 3 is filled automatically with the separator value 10. Once
 * all eight slots are filled, the entry is compared against one fixed sequence: a match sets
 * MainProcessCode.game_event_clear and plays the success animation, anything else plays the miss
 * animation. Either way sub_state becomes 1, whose branch calls setChangeState(STATE_PLAY).
 * updateScreen draws each slot by enabling one of its eleven digit sprites, or none when the slot
 * is empty (-1).
 */
using UnityEngine;

[System.Serializable]
public class Game3Code : MonoBehaviour{
    [System.NonSerialized]
    public static MainProcessCode mainProcessCode;
    [System.NonSerialized]
    public static GameObject objectGame3Base;
    [System.NonSerialized]
    public static int counter;
    [System.NonSerialized]
    public static int[] parts = new int[8];

	public void Start() {
        mainProcessCode = (MainProcessCode) GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
    }

    public void init() {
        int i = 0;
        mainProcessCode.destroyAll();
        MainProcessCode.main_state = MainProcessCode.STATE_GAME3;
        MainProcessCode.sub_state = 0;
        MainProcessCode.wait_timer = 0;
        objectGame3Base = Instantiate(Resources.Load("Prefabs/prefabGame3Base", typeof(GameObject))) as GameObject;

        counter = 0;
        // Every slot starts empty, so updateScreen shows no digits.
        for (i = 0; i < 8; i++) {
            parts[i] = -1;
        }
        updateScreen();

        MainProcessCode.wait_timer = 1.0f;
        MainProcessCode.sub_state = 0;
    }

    public void destroy() {
        Destroy(objectGame3Base);
        objectGame3Base = null;
        Resources.UnloadAsset(objectGame3Base);
    }

    public void process() {
        int i = 0;
        int sel_cell_index = 0;
        bool success_flag = false;

        if (MainProcessCode.sub_state == 0) {
            sel_cell_index = mainProcessCode.checkCellInput();
            if (sel_cell_index != -1) {
                SoundCode.playSE(17, true);
                // counter stays within 0–7 here, because reaching 8 moves to sub_state 1. After
                // the third pick, counter 3 gets the separator and counter jumps to 4, so the
                // fourth pick lands in slot 4.
                parts[counter] = sel_cell_index;
                counter++;
                if (counter == 3) {
                    parts[counter] = 10;
                    counter++;
                }

                // Judged once, when the eighth slot is filled; only the exact fixed sequence,
                // separator included, counts as success.
                if (counter >= 8) {
                    // 判定
                    if (parts[0] == 2 &&
                        parts[1] == 7 && 
                        parts[2] == 3 && 
                        parts[3] == 10 && 
                        parts[4] == 3 && 
                        parts[5] == 1 && 
                        parts[6] == 3 && 
                        parts[7] == 0
                    ) {
                        success_flag = true;
                    }

                    if (success_flag == true) {
                        SoundCode.playSE(13, true);
                        MainProcessCode.sub_state = 1;
                        MainProcessCode.wait_timer = 1.5f;
                        MainProcessCode.game_event_clear = true;
                        mainProcessCode.setAnimation(objectGame3Base.transform.FindChild("anim/base/success").GetComponent(typeof(Animation)) as Animation, "game3_success");
                    } else {
                        SoundCode.playSE(14, true);
                        MainProcessCode.sub_state = 1;
                        MainProcessCode.wait_timer = 1.5f;
                        mainProcessCode.setAnimation(objectGame3Base.transform.FindChild("anim/base/miss").GetComponent(typeof(Animation)) as Animation, "game3_miss");
                    }
                }

                updateScreen();
            }

            // The reset input empties every slot and counter; it is checked after cell input in
            // the same frame, so it wins over a simultaneous pick.
            if (mainProcessCode.checkInput(10000150) == true) {
                // リセット
                SoundCode.playSE(17, true);
                counter = 0;
                for (i = 0; i < 8; i++) {
                    parts[i] = -1;
                }
                updateScreen();
            }
        } else if (MainProcessCode.sub_state == 1) {
            mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
        }
    }

    /// <summary>
    /// Disables all eleven sprites of each of the eight digits, then enables the one named after
    /// the slot's value; -1 leaves the digit blank, and 10 shows the separator sprite game3_num10.
    /// </summary>
    public void updateScreen() {
        int i = 0;
        int j = 0;
        for (i = 0; i < 8; i++) {
            for (j = 0; j < 11; j++) {
                ((SpriteRenderer)objectGame3Base.transform.FindChild("anim/base/digit" + i + "/game3_num" + j).GetComponent(typeof(SpriteRenderer))).enabled = false;
            }
            if (parts[i] != -1) {
                if (parts[i] == 10) {
                    ((SpriteRenderer)objectGame3Base.transform.FindChild("anim/base/digit" + i + "/game3_num10").GetComponent(typeof(SpriteRenderer))).enabled = true;
                } else {
                    ((SpriteRenderer)objectGame3Base.transform.FindChild("anim/base/digit" + i + "/game3_num" + parts[i]).GetComponent(typeof(SpriteRenderer))).enabled = true;
                }
           }
        }
    }
}
