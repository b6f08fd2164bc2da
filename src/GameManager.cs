/*
 * Keeps one persistent game-state object that survives scene loads and stores settings and
 * progress in PlayerPrefs. Screens set SelectType, SelectIndex and levelModel before play.
 * GetCurrentModel and UpdatePlayerLevel then use that selection to mark levels learned, unlock the
 * next one and add to the player level and tips held by DataManager. The Language setter raises
 * LanguageChangeEvent so listeners can refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class GameManager : MonoBehaviour {
    public static GameManager Instance;


    public static event Action LanguageChangeEvent;

    public Font ChineseSimpleFont;
    public Font ChineseTWFont;

    public bool IsExamMode;
    public string SceneAfterHelp;
    public string SelectType;

    public List<LevelModel> levelModel;
    public int SelectIndex;


    /// <summary>
    /// The first instance claims Instance and is kept across scene loads; any later copy destroys
    /// itself at once.
    /// </summary>
    void Awake() {
        if (Instance != null) {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;

    }

    public int HighScore {
        // Returns -1 when no score has been saved, which HighName maps to its fallback title.
        get { return PlayerPrefs.GetInt("hgsdfs,wernsadfs,", -1); }
        set { PlayerPrefs.SetInt("hgsdfs,wernsadfs,", value); }
    }

    /// <summary>
    /// Thresholds are strict and checked from the highest down, so a score of exactly 90 fails &gt;
    /// 90 and gets the &gt; 85 title; negative scores reach the final fallback.
    /// </summary>
    public String HighName(int score) {
        if (score > 95) return "状元";
        else if (score > 90) return "榜眼";
        else if (score > 85) return "探花";
        else if (score > 80) return "进士";
        else if (score >76) return "会员";
        else if (score > 60) return "贡士";
        else if (score > 55) return "解元";
        else if (score > 50) return "亚元";
        else if (score > 40) return "举人";
        else if (score > 20) return "秀才";
        else if (score >= 0) return "童生";

        return "暂无";
  }
    public int Language {
        get {
            // A stored -1 means no choice yet: the first read picks 1 for a Simplified Chinese
            // system and 0 otherwise, and saves it so later reads skip this.
            int result = PlayerPrefs.GetInt("发送到2312说得werewolfyuyan", -1);
            if(result == -1){
                if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
                    PlayerPrefs.SetInt("发送到2312说得werewolfyuyan", 1);
                    return 1;
                }
                else {
                    PlayerPrefs.SetInt("发送到2312说得werewolfyuyan", 0);
                    return 0;
                }
            }
            return result;
        }
        set {
            PlayerPrefs.SetInt("发送到2312说得werewolfyuyan", value);

            if (LanguageChangeEvent != null) {

                LanguageChangeEvent();
            }
        }
    }


    public int IsNeedHelp {
        get { return PlayerPrefs.GetInt("多发发就偶尔就让人34", 1); }
        set { PlayerPrefs.SetInt("多发发就偶尔就让人34", value); }
    }

    public int GetPlayerLevel() {
        return DataManager.Instance.GetPlayerLevel(SelectType);
    }

    public LevelModel GetCurrentModel() {
        if (SelectIndex >= 0 && SelectIndex < levelModel.Count)
            return levelModel[SelectIndex];
        else return null;

    }

    public void UpdatePlayerLevel(int score) {
        if (IsExamMode) {
            // Integer division: a score of 87 adds 8.
            DataManager.Instance.PlayerLevelNum += score / 10;
        }
        else {
            // Runs the per-type update registered in DataManager for this index before the level's
            // own flags change.
            DataManager.Instance.levelUpdateFunc[Instance.SelectType](Instance.SelectIndex);
            LevelModel model = Instance.GetCurrentModel();
            // Rewards come only the first time a level is learned: one point per story, plus a tip
            // on indices 0, 3, 6 and so on.
            if (!model.IsLearned ) {
                DataManager.Instance.PlayerLevelNum += model.Mestories.Length;
                if (Instance.SelectIndex % 3 == 0) {
                    DataManager.Instance.Tips += 1;
                }
            }

            model.IsLocked = false;
            model.IsLearned = true;

            int nextIndex = Instance.SelectIndex + 1;
            if (nextIndex < Instance.levelModel.Count) {
                // Unlocks the next level; a level already learned stays learned.
                Instance.levelModel[nextIndex].IsLocked = false;
            }
        }
    }



}
