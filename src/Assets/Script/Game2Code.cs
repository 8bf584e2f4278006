/*
 * Runs a duel minigame of guards and counterattacks, one step per frame through process(), with
 * all its state in static fields shared with MainProcessCode's global state machine. init builds
 * the prefab, calls resetGame, and turns on bonus mode when MainProcessCode.game_event_index is
 * -1. process first checks the two popup flags, then branches on MainProcessCode.sub_state: 0
 * waits for the start input, 1 runs the fight and 2 shows the result. In the fight the enemy
 * attacks on a random timer scaled by game_level_base; the matching guard at impact queues a
 * counterattack, and any other state costs the player a life point. updateScreen copies sub_state,
 * result and both lives onto the prefab's children, so it is called after any of them changes.
 */
using UnityEngine;

[System.Serializable]
public class Game2Code : MonoBehaviour{
    [System.NonSerialized]
    public static MainProcessCode mainProcessCode;
    [System.NonSerialized]
    public static GameObject objectGame2Base;
    [System.NonSerialized]
    public static int player_action;
    [System.NonSerialized]
    public static float player_timer;
    [System.NonSerialized]
    public static bool player_attack;
    [System.NonSerialized]
    public static int player_attack_action;
    [System.NonSerialized]
    public static float player_attack_wait;
    [System.NonSerialized]
    public static int vibration_type;
    [System.NonSerialized]
    public static float vibration_timer;
    [System.NonSerialized]
    public static int enemy_action;
    [System.NonSerialized]
    public static float enemy_timer;
    [System.NonSerialized]
    public static bool enemy_attack;
    [System.NonSerialized]
    public static float enemy_attack_timer;
    [System.NonSerialized]
    public static bool result;
    [System.NonSerialized]
    public static int level;
    [System.NonSerialized]
    public static bool bonus_mode;
    [System.NonSerialized]
    public static bool popupLevel;
    [System.NonSerialized]
    public static bool popupResult;
    [System.NonSerialized]
    public static int player_life = 10;
    [System.NonSerialized]
    public static int enemy_life = 10;
    [System.NonSerialized]
    public static float game_level_base = 1.0f;

    public void Start() {
        mainProcessCode = (MainProcessCode) GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
    }

    public void init() {
        // Earlier screens are cleared before the state switch and before this prefab is
        // instantiated.
        mainProcessCode.destroyAll();
        MainProcessCode.main_state = MainProcessCode.STATE_GAME2;
        MainProcessCode.sub_state = 0;
        MainProcessCode.wait_timer = 0;
        objectGame2Base = Instantiate(Resources.Load("Prefabs/prefabGame2Base", typeof(GameObject))) as GameObject;
        // The popup roots stay active, but their base content is switched off, so neither popup is
        // visible at start.
        objectGame2Base.transform.FindChild("popupLevel").gameObject.SetActive(true);
        objectGame2Base.transform.FindChild("popupResult").gameObject.SetActive(true);

        objectGame2Base.transform.FindChild("popupLevel/anim/base").gameObject.SetActive(false);
        objectGame2Base.transform.FindChild("popupResult/anim/base").gameObject.SetActive(false);

        // Needs objectGame2Base to be assigned already, because resetGame and updateScreen look up
        // its children.
        resetGame();

        // An event index of -1 selects bonus mode; only the normal mode sets a one-second
        // wait_timer.
        if (MainProcessCode.game_event_index == -1) {
            bonus_mode = true;
        } else {
            bonus_mode = false;
            MainProcessCode.wait_timer = 1.0f;
        }

        popupLevel = false;
        popupResult = false;
    }

    public void destroy() {
        Destroy(objectGame2Base);
        objectGame2Base = null;
        Resources.UnloadAsset(objectGame2Base);
    }

    /// <summary>
    /// Sets both lives back to 10, clears every action and timer, draws a new enemy_attack_timer
    /// and returns sub_state to 0 so the start banner shows. It also resets game_level_base to 1.0
    /// and level to 0, so a caller that wants other values must set them afterwards, as the level
    /// popup does.
    /// </summary>
    public void resetGame() {
        player_action = 0;
        player_timer = 0;
        player_attack = false;
        player_attack_action = 0;
        player_attack_wait = 0;
        vibration_type = 0;
        vibration_timer = 0;
        enemy_action = 0;
        enemy_timer = 0;
        enemy_attack = false;
        enemy_attack_timer = UnityEngine.Random.Range(2.0f, 5.0f);
        player_life = 10;
        enemy_life = 10;
        game_level_base = 1.0f;
        result = false;
        level = 0;
        // sub_state must be 0 before updateScreen so that only the start banner is enabled.
        MainProcessCode.sub_state = 0;

        updateScreen();

        mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_wait");
        mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/enemys/anim").GetComponent(typeof(Animation)) as Animation, "enemy_wait");
    }

    public void setStatusPopupLevel() {
    }

    /// <summary>
    /// Builds the result text from level (0–4 give a rank label, any other value leaves it empty)
    /// and from the win flag, and writes it into popupResult/anim/base/text.
    /// </summary>
    public void setStatusPopupResult(bool flag) {
        string string_level = "";
        if (level == 0) {
            string_level = "初段";
        }
        if (level == 1) {
            string_level = "二段";
        }
        if (level == 2) {
            string_level = "三段";
        }
        if (level == 3) {
            string_level = "四段";
        }
        if (level == 4) {
            string_level = "名人";
        }
        if (flag == true) {
            ((TextMesh)objectGame2Base.transform.FindChild("popupResult/anim/base/text").GetComponent(typeof(TextMesh))).text = string_level + "戦の結果：勝利\n\nパイセンすげぇッス！\nマジかっけーッス！！！";
        } else {
            ((TextMesh)objectGame2Base.transform.FindChild("popupResult/anim/base/text").GetComponent(typeof(TextMesh))).text = string_level + "戦の結果：負け\n\nお主もまだまだよのう！\nカッカッカッ！！！";
        }
    }

    /// <summary>
    /// Called once per frame. popupLevel is checked before popupResult, and both before sub_state,
    /// so the fight logic is frozen while a popup is open.
    /// </summary>
    public void process() {
        int sel_cell_index = 0;

        if (popupLevel == true) {
            // Level選択ポップアップ中
            if (mainProcessCode.checkInput(10000060) == true) {
                SoundCode.playSE(0, true);
                mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO, 0);
                mainProcessCode.hideTrap();
            }

            // checkCellInput returns -1 when no cell was picked this frame.
            sel_cell_index = mainProcessCode.checkCellInput();
            if (sel_cell_index != - 1) {
                // Reset first, because resetGame overwrites game_level_base and level; values
                // assigned after it survive. For example, cell 3 gives 1.9.
                resetGame();
                if (sel_cell_index == 0) {
                    game_level_base = 1.0f;
                }
                if (sel_cell_index == 1) {
                    game_level_base = 1.3f;
                }
                if (sel_cell_index == 2) {
                    game_level_base = 1.6f;
                }
                if (sel_cell_index == 3) {
                    game_level_base = 1.9f;
                }
                if (sel_cell_index == 4) {
                    game_level_base = 2.2f;
                }

                // Outside bonus mode the speed from the picked cell is replaced by one based on
                // data_loop_now (0 → 1.0, 1 → 1.3, 2 → 1.5, anything else → 1.0), while level
                // still keeps the picked cell for the label.
                if (bonus_mode == true) {
                    // ボーナスでは選んだ段位の速さ
                } else if (MainProcessCode.data_loop_now == 0) {
                    game_level_base = 1.0f;
                } else if (MainProcessCode.data_loop_now == 1) {
                    game_level_base = 1.3f;
                } else if (MainProcessCode.data_loop_now == 2) {
                    game_level_base = 1.5f;
                } else {
                    game_level_base = 1.0f;
                }

                level = sel_cell_index;

                SoundCode.playSE(17, true);
                popupLevel = false;
                mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("popupLevel/anim").GetComponent(typeof(Animation)) as Animation, "popup_out");
                mainProcessCode.hideTrap();
            }

        } else if (popupResult == true) {
            // Result選択ポップアップ中

            // 選択
            if (mainProcessCode.checkInput(10000080) == true) {
                // Closing the result popup leads straight into the level popup, so in bonus mode
                // the duel can be replayed at another rank.
                SoundCode.playSE(17, true);
                popupResult = false;
                mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("popupResult/anim").GetComponent(typeof(Animation)) as Animation, "popup_out");
                mainProcessCode.hideTrap();

                setStatusPopupLevel();
                popupLevel = true;
                mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("popupLevel/anim").GetComponent(typeof(Animation)) as Animation, "popup_in");
                mainProcessCode.showTrap();
            }

        } else if (MainProcessCode.sub_state == 0) {
            // 開始
            if (mainProcessCode.checkInput(3000) == true) {
                // The start input moves into the fight, and updateScreen hides the start banner.
                MainProcessCode.sub_state = 1;
                updateScreen();
            }
        } else if (MainProcessCode.sub_state == 1) {
            // バイブレーションが有効なら、時間経過を見る
            if (vibration_type == 1 || vibration_type == 2) {
                // The shake lasts 0.5 s. Every life loss also starts a shake, so a life reaching 0
                // is always noticed here, after the final hit's shake has played out. Enemy life
                // is checked first.
                vibration_timer -= Time.deltaTime * 1.0f;
                if (vibration_timer <= 0) {
                    vibration_type = 0;
                    // Both sprites snap back to their origin when any shake ends.
                    objectGame2Base.transform.FindChild("anim/base/players/anim").transform.localPosition = new Vector2(0.0f, 0.0f);
                    objectGame2Base.transform.FindChild("anim/base/enemys/anim").transform.localPosition = new Vector2(0.0f, 0.0f);
                    if (enemy_life == 0) {
                        MainProcessCode.sub_state = 2;
                        result = true;
                        updateScreen();
                        return;
                    }
                    if (player_life == 0) {
                        MainProcessCode.sub_state = 2;
                        result = false;
                        updateScreen();
                        return;
                    }
                } else {
                    if (vibration_type == 1) {
                        // A new random offset of up to ±0.02 horizontally and ±0.05 vertically is
                        // applied each frame.
                        objectGame2Base.transform.FindChild("anim/base/players/anim").transform.localPosition = new Vector2(UnityEngine.Random.Range(-0.02f, 0.02f), UnityEngine.Random.Range(-0.05f, 0.05f));
                    }
                    if (vibration_type == 2) {
                        objectGame2Base.transform.FindChild("anim/base/enemys/anim").transform.localPosition = new Vector2(UnityEngine.Random.Range(-0.02f, 0.02f), UnityEngine.Random.Range(-0.05f, 0.05f));
                    }
                }
            }

            // 次の攻撃のための待ち時間
            if (player_attack == true) {
                // While a counterattack is queued, the else branch below does not run: no action
                // timers, no guard input and no draining of enemy_attack_timer for these 0.5 s.
                player_attack_wait -= Time.deltaTime * 1.0f;
                if (player_attack_wait <= 0) {
                    player_attack = false;
                    // 攻撃を再開
                    if (player_attack_action == 3000) {
                        SoundCode.playSE(16, true);
                        player_action = 3000;
                        player_timer = 0.5f;
                        mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_top_attack");
                        enemy_action = 5000;
                        enemy_timer = 0.5f;
                        mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/enemys/anim").GetComponent(typeof(Animation)) as Animation, "enemy_top_damage");
                        vibration_type = 2;
                        vibration_timer = 0.5f;
                        enemy_life--;
                        updateScreen();
                    }
                    if (player_attack_action == 4000) {
                        SoundCode.playSE(16, true);
                        player_action = 4000;
                        player_timer = 0.5f;
                        mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_down_attack");
                        enemy_action = 6000;
                        enemy_timer = 0.5f;
                        mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/enemys/anim").GetComponent(typeof(Animation)) as Animation, "enemy_down_damage");
                        vibration_type = 2;
                        vibration_timer = 0.5f;
                        enemy_life--;
                        updateScreen();
                    }
                }
            } else {
                // プレイヤーのアクションの時間経過を見る
                if (player_timer != 0) {
                    // While the player is in either guard and the enemy is in either attack,
                    // player_timer is held at 0.01. The guard therefore lasts until the hit
                    // resolves or the enemy action ends, not just 0.5 s.
                    player_timer -= Time.deltaTime * 1.0f;
                    if (player_action == 1000 && enemy_action == 3000 ||
                        player_action == 2000 && enemy_action == 4000 ||
                        player_action == 1000 && enemy_action == 4000 ||
                        player_action == 2000 && enemy_action == 3000) {
                        player_timer = 0.01f;
                    }

                    // Any timed action, including the damage reactions, returns the player to idle
                    // and the wait animation when it runs out.
                    if (player_timer <= 0) {
                        // プレイヤーアクション終了
                        if (player_action == 1000 || player_action == 2000 || player_action == 3000 || player_action == 4000 || player_action == 5000 || player_action == 6000) {
                            player_action = 0;
                            player_timer = 0;
                            mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_wait");
                        }
                    }
                }

                // 敵のアクションの時間経過を見る
                if (enemy_timer != 0) {
                    // enemy_timer starts at 0.5 + 0.74/game_level_base and counts down in real
                    // time, so the hit lands 0.74/game_level_base seconds after the attack starts:
                    // 0.74 s at 1.0, about 0.34 s at 2.2. The enemy then holds its pose for 0.5 s
                    // more.
                    enemy_timer -= Time.deltaTime * 1.0f;
                    // 敵の攻撃ダメージ判定
                    if (enemy_attack == true && enemy_timer <= 0.5f) {
                        enemy_attack = false;
                        if (enemy_action == 3000) {
                            //　敵の攻撃は右肩狙い
                            if (player_action != 1000) {
                                SoundCode.playSE(16, true);
                                player_action = 5000;
                                player_timer = 0.5f;
                                mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_top_damage");
                                vibration_type = 1;
                                vibration_timer = 0.5f;
                                player_life--;
                                updateScreen();
                            } else {
                                // プレイヤーは防御に成功したため、攻撃へ
                                player_attack = true;
                                player_attack_action = 4000;
                                player_attack_wait = 0.5f;
                            }
                        }
                        if (enemy_action == 4000) {
                            //　敵の攻撃は右股狙い
                            if (player_action != 2000) {
                                SoundCode.playSE(16, true);
                                player_action = 6000;
                                player_timer = 0.5f;
                                mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_down_damage");
                                vibration_type = 1;
                                vibration_timer = 0.5f;
                                player_life--;
                                updateScreen();
                            } else {
                                // プレイヤーは防御に成功したため、攻撃へ
                                player_attack = true;
                                player_attack_action = 3000;
                                player_attack_wait = 0.5f;
                            }
                        }
                    }

                    // 敵のアクションは一定時間経過したら、終了
                    if (enemy_timer <= 0) {
                        // 敵アクション終了
                        if (enemy_action == 3000 || enemy_action == 4000 ||
                            enemy_action == 5000 || enemy_action == 6000) {
                            // Also ends the enemy damage reactions 5000 and 6000 that the counters
                            // set.
                            enemy_action = 0;
                            enemy_timer = 0;
                            mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/enemys/anim").GetComponent(typeof(Animation)) as Animation, "enemy_wait");
                        }
                    }
                }

                // プレイヤーのアクションは右肩防御もしくは右股防御
                if (mainProcessCode.checkDownInput(10000250) == true && player_action == 0) {
                    SoundCode.playSE(15, true);
                    player_action = 1000;
                    player_timer = 0.5f;
                    mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_top_guard");
                }
                if (mainProcessCode.checkDownInput(10000260) == true && player_action == 0) {
                    SoundCode.playSE(15, true);
                    player_action = 2000;
                    player_timer = 0.5f;
                    mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("anim/base/players/anim").GetComponent(typeof(Animation)) as Animation, "player_down_guard");
                }

                // 敵のアクションは一定時間すると、攻撃を決めて動かす
                enemy_attack_timer -= Time.deltaTime * game_level_base;
                if (enemy_attack_timer <= 0) {
                    enemy_attack_timer = UnityEngine.Random.Range(2.0f, 5.0f);
                    int enemy_temp_attack = UnityEngine.Random.Range(0, 2);
                    // The enemy reads the player's current guard and aims at the other spot, so a
                    // guard raised before the attack is chosen is always bypassed; only a guard
                    // raised after the wind-up starts can block.
                    if (player_action == 1000) {
                        enemy_temp_attack = 1;
                    }
                    if (player_action == 2000) {
                        enemy_temp_attack = 0;
                    }
                    if (enemy_temp_attack == 0) {
                        enemy_action = 3000;
                        // The attack animation is also played at game_level_base speed, to match
                        // the shorter time before impact.
                        enemy_timer = 0.5f + 0.74f / game_level_base;
                        enemy_attack = true;
                        mainProcessCode.setAnimationWithSpeed(objectGame2Base.transform.FindChild("anim/base/enemys/anim").GetComponent(typeof(Animation)) as Animation, "enemy_top_attack", game_level_base);
                    } else {
                        enemy_action = 4000;
                        enemy_timer = 0.5f + 0.74f / game_level_base;
                        enemy_attack = true;
                        mainProcessCode.setAnimationWithSpeed(objectGame2Base.transform.FindChild("anim/base/enemys/anim").GetComponent(typeof(Animation)) as Animation, "enemy_down_attack", game_level_base);
                    }
                }
            }
        }
        else if (MainProcessCode.sub_state == 2) {
            // 終了メッセージ
            if (bonus_mode == true) {
                // In bonus mode, leaving the result opens the result popup and returns early, so
                // game_event_clear is never set.
                if (mainProcessCode.checkInput(3000) == true) {
                    setStatusPopupResult(result);
                    popupResult = true;
                    mainProcessCode.setAnimation(objectGame2Base.transform.FindChild("popupResult/anim").GetComponent(typeof(Animation)) as Animation, "popup_in");
                    mainProcessCode.showTrap();
                }
                return;
            }
            if (result == true) {
                // 勝利
                if (mainProcessCode.checkInput(3000) == true) {
                    // Only a win outside bonus mode marks the game event as cleared before
                    // returning to STATE_PLAY.
                    MainProcessCode.game_event_clear = true;
                    mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
                }
            } else {
                // 負け
                if (mainProcessCode.checkInput(3000) == true) {
                    mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
                }
            }
        }
    }

    /// <summary>
    /// Hides all three banners, then shows start for sub_state 0 or clear/gameover for sub_state 2.
    /// It also clamps both lives to 0 in the static fields and scales each life bar's x to life/10,
    /// so 7 lives give 0.7.
    /// </summary>
    public void updateScreen() {
        objectGame2Base.transform.FindChild("anim/base/start").gameObject.SetActive(false);
        objectGame2Base.transform.FindChild("anim/base/clear").gameObject.SetActive(false);
        objectGame2Base.transform.FindChild("anim/base/gameover").gameObject.SetActive(false);
        if (MainProcessCode.sub_state == 0) {
            objectGame2Base.transform.FindChild("anim/base/start").gameObject.SetActive(true);
        }
        if (MainProcessCode.sub_state == 2) {
            if (result == true) {
                objectGame2Base.transform.FindChild("anim/base/clear").gameObject.SetActive(true);
            } else {
                objectGame2Base.transform.FindChild("anim/base/gameover").gameObject.SetActive(true);
            }
        }

        // プレイヤーの体力を反映する
        if (player_life < 0) player_life = 0;
        if (enemy_life < 0) enemy_life = 0;

        // プレイヤーライフ
        float player_ratio = player_life / 10.0f;
        Vector3 player_scale = objectGame2Base.transform.FindChild("anim/base/player_life/game2_life").transform.localScale;
        player_scale.x = player_ratio;
        objectGame2Base.transform.FindChild("anim/base/player_life/game2_life").transform.localScale = player_scale;

        // 敵ライフ
        float enemy_ratio = enemy_life / 10.0f;
        Vector3 enemy_scale = objectGame2Base.transform.FindChild("anim/base/enemy_life/game2_life").transform.localScale;
        enemy_scale.x = enemy_ratio;
        objectGame2Base.transform.FindChild("anim/base/enemy_life/game2_life").transform.localScale = enemy_scale;
    }
}
