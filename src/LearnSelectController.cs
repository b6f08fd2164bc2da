/*
 * For each title in DataManager.bookTitles it clones the book prefab under bookArea, names and
 * labels it, and wires its button to SelectBook, which sets learning mode, the title and that
 * book's levels on GameManager before loading SubSelect.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Book list: one button per book of DataManager.bookTitles; choosing one opens its levels.
/// </summary>
public class LearnSelectController : MonoBehaviour {
    public GameObject bookPrefab;
    public GameObject bookArea;

    void Start() {
        foreach (string title in DataManager.bookTitles) {
            GameObject book = Instantiate(bookPrefab);
            book.name = title;
            book.transform.SetParent(bookArea.transform);
            book.GetComponent<Text>().text = title;
            // A fresh copy each pass keeps every listener on its own title.
            string type = title;
            book.GetComponent<Button>().onClick.AddListener(() => SelectBook(type));
        }
    }

    public void SelectBook(string title) {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        GameManager.Instance.IsExamMode = false;
        GameManager.Instance.SelectType = title;
        GameManager.Instance.levelModel = DataManager.Instance.levelDict[title];
        Application.LoadLevelAsync("SubSelect");
    }
}
