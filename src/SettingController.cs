/*
 * Backs a settings panel whose buttons toggle sound and language, open help and request a rating,
 * each playing the button sound first. After every toggle, the labels are re-read from the stored
 * values.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour {
    public Text soundOnoff;
    public StartUIController controller;
    public Text language;
    void Start() {
        soundOnoff.text = BackgroundMusic.Instance.SoundOnOff == 1 ? "关" : "开";
        language.text = GameManager.Instance.Language == 1 ? "繁体" : "简体";
    }

    public void SoundAction() {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        // Flips between 0 and 1; any stored value other than 1 becomes 1.
        if (BackgroundMusic.Instance.SoundOnOff == 1)
            BackgroundMusic.Instance.SoundOnOff = 0;
        else BackgroundMusic.Instance.SoundOnOff = 1;
        soundOnoff.text = BackgroundMusic.Instance.SoundOnOff == 1 ? "关" : "开";
    }

    public void LanguageAction() {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        // Setting Language saves it and raises LanguageChangeEvent for other listeners.
        if (GameManager.Instance.Language == 1)
            GameManager.Instance.Language = 0;
        else GameManager.Instance.Language = 1;
        language.text = GameManager.Instance.Language == 1 ? "繁体" : "简体";
    }

    public void HelpAction() {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        // Help loads only after the exit animation finishes, with Start recorded as the scene to
        // follow it.
        controller.ExitScene(() => {
            GameManager.Instance.SceneAfterHelp = "Start";
            Application.LoadLevelAsync("Help");
        });
    }

    #region 评分
    public void RateAction() {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        CommonHelp.sharedInstance.Rate();
    }

    #endregion
}
