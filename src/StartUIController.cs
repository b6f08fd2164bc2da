/*
 * Drives the start menu. It animates the menu in while input is blocked, then fills the logo, the
 * name and the quote, and it turns input back on at the end of the tween chain. The learning and
 * exam handlers slide the UI out through ExitScene and load the next scene only in its completion
 * callback. The exam handler first builds a one-level random exam in GameManager.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;


public class StartUIController : MonoBehaviour {

	public Text shopAlertLabel;
	public Text highScore;
	public GameObject explosionPrefab;
	public GameObject btnArea;
	public GameObject logoArea;
	public Text nameLabel;
	public Text mrmyLabel;
	public Text mrmyAuthor;

	private Image innerCircle;
	private Image slideCircle;

	// Use this for initialization
	void Start () {

		EnterScene ();
		highScore.text = "最高纪录：" + GameManager.Instance.HighName (GameManager.Instance.HighScore);
	}

	/// <summary>
	/// Waits delay seconds, then calls action, skipping a null one; since it runs on this
	/// component, it stops if the GameObject is destroyed first.
	/// </summary>
	IEnumerator DelayDo(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (action != null) {
			action();
		}
	}

	public void LearningAction() {
		BackgroundMusic.Instance.PlayEffect(SoundType.Button);
		// The load starts only after the exit slide has finished.
		ExitScene (() => {
			Application.LoadLevelAsync("LearnSelect");});
	}

	/// <summary>
	/// Collects 20 distinct items: 7 from four categories, then up to 14 from two others, then up
	/// to 7 * 3 - 1 = 20 from one, so the last stage adds 6.
	/// </summary>
	public void ExamAction() {
		BackgroundMusic.Instance.PlayEffect(SoundType.Button);
		GameManager.Instance.IsExamMode = true;
		List<LevelModel> levels = new List<LevelModel> ();
		LevelModel examLevel = new LevelModel ();
		examLevel.IsLearned = false;
		examLevel.IsLocked = false;
		List<MestoryModel> examMestories = new List<MestoryModel> ();
		levels.Add (examLevel);
		// Index 0 is the single exam level just added.
		GameManager.Instance.SelectIndex = 0;

		// The list is stored now, and the level's Mestories array is assigned after the draws;
		// GameManager holds the same level object, so it sees that array.
		GameManager.Instance.levelModel = levels;
		int onceCount = 7;
		//第一次出现的
		while(examMestories.Count < onceCount) {
			List<LevelModel> levelArray;
			LevelModel levelModel = null;
			MestoryModel mestoryModel = null;
			// Integer Random.Range excludes the maximum, giving 0 to 3; the default branch takes
			// 3.
			int rand = UnityEngine.Random.Range (0, 4);
			switch (rand) {
			case 0:
				levelArray = DataManager.Instance.levelDict[DataManager.cyTitle];
				levelModel = levelArray [UnityEngine.Random.Range (0, levelArray.Count)];

				mestoryModel = levelModel.Mestories [UnityEngine.Random.Range (0, levelModel.Mestories.Length)];
				if(!examMestories.Contains(mestoryModel)) {
					
					examMestories.Add(mestoryModel);
				}
				break;
			case 1:
				levelArray = DataManager.Instance.levelDict[DataManager.szjTitle];		
				levelModel = levelArray [UnityEngine.Random.Range (0, levelArray.Count)];
				mestoryModel = levelModel.Mestories [UnityEngine.Random.Range (0, levelModel.Mestories.Length)];
				if(!examMestories.Contains(mestoryModel)) {
					
					examMestories.Add(mestoryModel);
				}
				break;
			case 2:
				levelArray = DataManager.Instance.levelDict[DataManager.jcscTitle];		
				levelModel = levelArray [UnityEngine.Random.Range (0, levelArray.Count)];
				mestoryModel = levelModel.Mestories [UnityEngine.Random.Range (0, levelModel.Mestories.Length)];
				if(!examMestories.Contains(mestoryModel)) {
					
					examMestories.Add(mestoryModel);
				}
				break;
			default:
				levelArray = DataManager.Instance.levelDict[DataManager.dzgTitle];		
				levelModel = levelArray [UnityEngine.Random.Range (0, levelArray.Count)];
				mestoryModel = levelModel.Mestories [UnityEngine.Random.Range (0, levelModel.Mestories.Length)];
				if(!examMestories.Contains(mestoryModel)) {
					
					examMestories.Add(mestoryModel);
				}
				break;
			}
			
		}
		//第二次出现
		while(examMestories.Count < onceCount * 2) {
			List<LevelModel> levelArray;
			LevelModel levelModel = null;
			MestoryModel mestoryModel = null;
			// Only 0 or 1 can result, so the default branch is never taken.
			int rand = UnityEngine.Random.Range (0, 2);
			switch (rand) {
			case 0:
				levelArray = DataManager.Instance.levelDict[DataManager.czbshjTitle];		

				levelModel = levelArray [UnityEngine.Random.Range (0, levelArray.Count)];
				mestoryModel = levelModel.Mestories [UnityEngine.Random.Range (0, levelModel.Mestories.Length)];
				if(!examMestories.Contains(mestoryModel)) {
					
					examMestories.Add(mestoryModel);
				}
				break;
			case 1:
				levelArray = DataManager.Instance.levelDict[DataManager.gzbshjTitle];

				levelModel = levelArray [UnityEngine.Random.Range (0, levelArray.Count)];
				mestoryModel = levelModel.Mestories [UnityEngine.Random.Range (0, levelModel.Mestories.Length)];
				if(!examMestories.Contains(mestoryModel)) {
					
					examMestories.Add(mestoryModel);
				}
				break;
			default:
				break;
			}
		}
		//第三次
		while(examMestories.Count < onceCount * 3 - 1) {
			List<LevelModel> levelArray;
			LevelModel levelModel = null;
			MestoryModel mestoryModel = null;
			levelArray = DataManager.Instance.levelDict[DataManager.gstsscTitle];		
			levelModel = levelArray [UnityEngine.Random.Range (0, levelArray.Count)];
			mestoryModel = levelModel.Mestories [UnityEngine.Random.Range (0, levelModel.Mestories.Length)];
			if(!examMestories.Contains(mestoryModel)) {
				
				examMestories.Add(mestoryModel);
			}

		}
		examLevel.Mestories = examMestories.ToArray ();
        // A nonzero flag routes through the Help scene first, with SceneAfterHelp naming Game as
        // the scene to go to after it.
        if (GameManager.Instance.IsNeedHelp != 0)
        {
            GameManager.Instance.SceneAfterHelp = "Game";
            ExitScene(() =>
            {
                Application.LoadLevelAsync("Help");
            });
        }
        else
        {
            ExitScene (() => {
				Application.LoadLevelAsync ("Game");
			});
        }
	}
	public void Shop() {
		BackgroundMusic.Instance.PlayEffect (SoundType.Button);
		shopAlertLabel.text = "当前还剩下" + DataManager.Instance.Tips.ToString () + "个提示。";
	}

	public void Setting() {
		BackgroundMusic.Instance.PlayEffect (SoundType.Button);
	}


	private void EnterScene() {
		// Input stays off for the whole intro and returns only in the final tween callback.
		GameObject canvas = GameObject.Find ("Canvas");
		if (canvas.GetComponent<GraphicRaycaster> () != null) {

			canvas.GetComponent<GraphicRaycaster> ().enabled = false;
		}
		// Both circles share one random color, and the slider uses it at alpha 87/255.
		Color color = ColorManger.cellBgColors[UnityEngine.Random.Range(0, ColorManger.cellBgColors.Length)];
		innerCircle = logoArea.transform.Find ("InnerCircle").GetComponent<Image>();
		innerCircle.color = color;
		slideCircle = logoArea.transform.Find ("Slider").GetComponent<Image>();
		slideCircle.color = new Color (color.r, color.g, color.b, 87f / 255f);
		// From() starts the buttons Screen.width / 100 units to the left, for example 10.8 on a
		// 1080-pixel screen, and slides them back; the rest of the intro runs when that slide
		// finishes.
		btnArea.transform.DOMove (btnArea.transform.position - new Vector3 (Screen.width / 100f, 0, 0), Config.SceneAnimateTime).From ().SetEase (Ease.OutBack).OnComplete (() => {
			BackgroundMusic.Instance.PlayEffect(SoundType.MainStart);

			// This instance is destroyed one second later through DelayDo.
			GameObject explosion = UnityEngine.Object.Instantiate(explosionPrefab);
			StartCoroutine(DelayDo(() => {
				UnityEngine.Object.Destroy(explosion);
			}, 1));
			logoArea.transform.DOScale (Vector3.one, 0.68f).SetEase (Ease.OutBounce).OnComplete (() => {
				float slideAmount = DataManager.Instance.PlayerLevelProgress;
				string playerName = DataManager.Instance.PlayerNames;
			
			
				// The slider fill, the typed name and the name's fade-in from transparent all run
				// in parallel over 0.68 seconds.
				slideCircle.DOFillAmount(slideAmount, 0.68f).SetEase(Ease.OutSine);
				nameLabel.DOText(playerName, 0.68f);
				nameLabel.DOFade(0.0f, 0.68f).From();
				MRMYModel mrmy = DataManager.Instance.RandomMRMY(58);
				string content = mrmy.Content;
				string author = "——" + mrmy.Author;
				mrmyLabel.DOText(content, 0.68f);
				// The 0.68-second delay makes the author line type after the quote, and its
				// completion turns input back on.
				mrmyAuthor.DOText(author, 0.2f).SetDelay(0.68f).OnComplete(() => {
					if (canvas.GetComponent<GraphicRaycaster> () != null) {
						canvas.GetComponent<GraphicRaycaster> ().enabled = true;
					}});
			});;
		});
	}

	/// <summary>
	/// Disables input and slides UIRoot left to x = -width / 100 with an InBack ease, then runs
	/// complete; without a RectTransform there is no slide, and complete is never called.
	/// </summary>
	public void ExitScene(Action complete) {
		GameObject canvas = GameObject.Find ("Canvas");
		GameObject uiRoot = GameObject.Find ("UIRoot");
		if (canvas.GetComponent<GraphicRaycaster> () != null) {

			canvas.GetComponent<GraphicRaycaster> ().enabled = false;
		}
		if (uiRoot.GetComponent<RectTransform> () != null) {
			uiRoot.GetComponent<RectTransform> ().DOMoveX (-uiRoot.GetComponent<RectTransform> ().rect.width / 100f, Config.SceneAnimateTime).SetEase (Ease.InBack).OnComplete (() => {
				complete();
			});

		}
	}

  }
