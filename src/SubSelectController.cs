using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Levels of the chosen book: one LevelCell per level of GameManager.levelModel. An unlocked level
/// opens the game, through the tutorial while it is still needed; a locked one opens nothing.
/// </summary>
public class SubSelectController : MonoBehaviour {
    public GameObject cellPrefab;
    public GameObject cellArea;

    void Start() {
        for (int i = 0; i < GameManager.Instance.levelModel.Count; i++) {
            LevelModel model = GameManager.Instance.levelModel[i];
            LevelCell cell = Instantiate(cellPrefab).GetComponent<LevelCell>();
            cell.gameObject.name = "Level" + (i + 1);
            cell.transform.SetParent(cellArea.transform);
            cell.row = i;
            cell.Title.text = model.Title;
            LevelCellColor color = LevelCell.colors[i % LevelCell.colors.Length];
            cell.MidBg.color = color.MidColor;
            cell.LightBg.color = color.LightColor;
            // The icon marks a learned level; the fore image lights an unlocked one.
            cell.Icon.enabled = model.IsLearned;
            cell.EnableForeImg.enabled = !model.IsLocked;
            int index = i;
            cell.GetComponent<Button>().onClick.AddListener(() => SelectLevel(index));
        }
    }

    public void SelectLevel(int index) {
        if (GameManager.Instance.levelModel[index].IsLocked)
            return;
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        GameManager.Instance.SelectIndex = index;
        if (GameManager.Instance.IsNeedHelp != 0) {
            GameManager.Instance.SceneAfterHelp = "Game";
            Application.LoadLevelAsync("Help");
        }
        else {
            Application.LoadLevelAsync("Game");
        }
    }
}
