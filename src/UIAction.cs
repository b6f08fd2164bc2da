/*
 * Runs the game scene's UI: sliding the interface in and out around scene loads, spending tips,
 * playing the level-complete celebration and routing to the next scene. CompleteAction grows
 * coloured circles, spins two cloud layers forever, scores exam mode and animates the level
 * progress bar. It then calls HomeAction after 4 s unless ShowDesPannel has cleared quitImmediate.
 * EnterScene and ExitScene turn off the canvas GraphicRaycaster while UIRoot slides, so taps are
 * ignored mid-transition, and each scene load waits for the exit slide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class UIAction : MonoBehaviour, IAdShowComplete
{
    public GameController gameController;
    public GameObject tipLabel;
    public GameObject tipAlertLabel;
    public AlertController shopAlert;
    public GameObject[] bgCircles;
    public GameObject desBtn;
    public Text scoreLabel;

    public GameObject cloud;
    public GameObject innerCloud;
    public GameObject shareBtn;

    public GameObject progressBar;

    void Awake()
    {
        shareBtn.SetActive(false);
    }

    void Start()
    {
        EnterScene();
        RefreshTipsCount();
    }

    /// <summary>
    /// The tip button and the tip alert both show the tip count stored in DataManager.
    /// </summary>
    private void RefreshTipsCount()
    {
        int tips = DataManager.Instance.Tips;
		tipLabel.GetComponent<Text>().text = "使用提示(" + tips.ToString()+ ")";
		tipAlertLabel.GetComponent<Text>().text = "当前还剩下"+tips+"个提示。";
    }

    public void UserTip()
    {
        int tips = DataManager.Instance.Tips;

        if (tips > 0)
        {
            // A tip is spent only when the GameController accepts it. A refusal plays the plain
            // button sound and leaves the count unchanged, and with no tips left the shop opens
            // instead.
            if (gameController.UseTip() == false)
            {
                BackgroundMusic.Instance.PlayEffect(SoundType.Button);
                return;
            }

            BackgroundMusic.Instance.PlayEffect(SoundType.Tip);

            gameController.TipClickCount++;
            DataManager.Instance.Tips = tips - 1;
            RefreshTipsCount();
        }
        else //没有提示了。弹窗。
        {
            Shop();
        }
    }

    /// <summary>
    /// Cleared only by ShowDesPannel, which cancels the automatic HomeAction that CompleteAction
    /// schedules.
    /// </summary>
    private bool quitImmediate = true;

    public void CompleteAction()
    {
        int cirIndex = 0;

        // A copy of the palette, so each picked colour can be removed and every circle but the
        // last gets a distinct one. This allows at most eleven such circles with an Image.
        System.Collections.Generic.List<Color> bgList = new System.Collections.Generic.List<Color>();

        foreach (Color c in ColorManger.cellBgColors)
        {
            bgList.Add(c);
        }

        float step1Delay = 0.3f;
        float circleDelay = 0.15f;
		BackgroundMusic.Instance.PlayEffect (SoundType.Bomb);
		StartCoroutine(DelayDo(()=>
        {
            BackgroundMusic.Instance.PlayEffect(SoundType.LevelComplete);
        },step1Delay));

        // Circles grow one after another, starting at 0.3 s and 0.15 s apart; four circles start
        // at 0.3, 0.45, 0.6 and 0.75 s. The last settles at scale 1 with a bounce, and the rest go
        // linearly to 1.5.
        foreach (GameObject bgCir in bgCircles)
        {
            Ease ease = (cirIndex == bgCircles.Length - 1) ? Ease.OutBounce : Ease.Linear;
            float scale = (cirIndex == bgCircles.Length - 1) ? 1f : 1.5f;
            bgCir.transform.DOScale(Vector3.one * scale, 0.3f).SetEase(ease).SetDelay(step1Delay + (cirIndex * circleDelay));

            if (cirIndex < bgCircles.Length - 1)
            {
                Image img = bgCir.GetComponent<Image>();
                if (img != null)
                {
                    int index = Random.Range(0, bgList.Count);
                    img.color = bgList[index];
                    bgList.RemoveAt(index);
                }
            }
            cirIndex++;
        }

        float rotateTime = 10f;
        // Each loop is three 120-degree steps because a fast rotation takes the shortest way,
        // which keeps every step turning the same direction. The outer cloud takes 10 s per turn
        // and the inner one 10 / 1.2, about 8.3 s.
        Sequence cloudSeq = DOTween.Sequence();
        cloudSeq.Append(cloud.transform.DORotate(new Vector3(0, 0, 120), rotateTime / 3, RotateMode.Fast).SetEase(Ease.Linear));
        cloudSeq.Append(cloud.transform.DORotate(new Vector3(0, 0, 240), rotateTime / 3, RotateMode.Fast).SetEase(Ease.Linear));
        cloudSeq.Append(cloud.transform.DORotate(new Vector3(0, 0, 0), rotateTime / 3, RotateMode.Fast).SetEase(Ease.Linear));
        cloudSeq.SetLoops(-1);

        Sequence innerCloudSeq = DOTween.Sequence();
        innerCloudSeq.Append(innerCloud.transform.DORotate(new Vector3(0, 0, 120), rotateTime / 1.2f / 3, RotateMode.Fast).SetEase(Ease.Linear));
        innerCloudSeq.Append(innerCloud.transform.DORotate(new Vector3(0, 0, 240), rotateTime / 1.2f / 3, RotateMode.Fast).SetEase(Ease.Linear));
        innerCloudSeq.Append(innerCloud.transform.DORotate(new Vector3(0, 0, 0), rotateTime / 1.2f / 3, RotateMode.Fast).SetEase(Ease.Linear));
        innerCloudSeq.SetLoops(-1);

        float beforeProgress = 0;
		float afterProgress  = 0;
        if(GameManager.Instance.IsExamMode)
        {
            desBtn.SetActive(false);
            scoreLabel.gameObject.SetActive(true);
            int score = 50;
            // Standard time is 18 seconds per riddle of the first level model. Elapsed / standard
            // (integer division) is clamped to 1..2, so timeScore is 50 when the level ends in
            // under twice the standard time and 0 otherwise. With 5 riddles the standard is 90 s:
            // 170 s gives 1, so 50; 180 s gives 2, so 0.
            int standardTime = GameManager.Instance.levelModel [0].Mestories.Length*18;
            int useTime = ((int)(System.DateTime.Now - gameController.time).TotalSeconds);
            int timeRatio = useTime / standardTime;
            timeRatio = timeRatio < 1 ? 1 : timeRatio;
            timeRatio = timeRatio > 2 ? 2 : timeRatio;
            int timeScore = 50 * ((1-timeRatio)+1);
            Debug.Log("标准时间:"+standardTime +"  使用时间:"+useTime  + "  得分："+timeScore);
            // The tip and answer click total is halved with integer division. With timeScore 50, 3
            // tips and 2 answer clicks give 50 + 50 - 2 = 98.
            score += timeScore - (gameController.TipClickCount + gameController.AnswerClickCount) / 2;
            // A higher score is saved as the new high score, and the label gets a new-record line
            // above the HighName text.
            if (score > GameManager.Instance.HighScore)
            {
                scoreLabel.text = "新纪录\n" + GameManager.Instance.HighName(score);
                GameManager.Instance.HighScore = score;
            }
            else
            {
                scoreLabel.text = GameManager.Instance.HighName(score);
            }
            Debug.Log(score);
            
            // Progress is read on both sides of UpdatePlayerLevel so the bar can animate the
            // change; outside exam mode the update gets a score of 0.
            beforeProgress = DataManager.Instance.PlayerLevelProgress;
            GameManager.Instance.UpdatePlayerLevel(score);
			afterProgress = DataManager.Instance.PlayerLevelProgress;
        }
		else
		{
			desBtn.SetActive(true);
			scoreLabel.gameObject.SetActive(false);

			beforeProgress = DataManager.Instance.PlayerLevelProgress;
			GameManager.Instance.UpdatePlayerLevel(0);
			afterProgress = DataManager.Instance.PlayerLevelProgress;
		}
		// The slider takes the bar's colour, and the bar fades in once every circle has started:
		// at 0.3 + (circles + 1) × 0.15 s, which is 1.05 s for four circles.
		progressBar.transform.Find ("slider").GetComponent<Image> ().color = progressBar.GetComponent<Image> ().color;
		progressBar.GetComponent<CanvasGroup>().DOFade(1,0.2f).SetDelay(step1Delay + (bgCircles.Length+1 ) * circleDelay);
		progressBar.transform.Find("slider").GetComponent<Image>().fillAmount = beforeProgress;
		// A drop in progress is shown as a wrap: fill to full, reset to empty, then fill to the
		// new value. When the new value is exactly 0, the fill to full takes 0.68 s and no second
		// fill follows.
		if(beforeProgress > afterProgress)
		{
			float fillDuration = 0.3f;
			if(afterProgress == 0)
			{
				fillDuration = 0.68f;
			}
			progressBar.transform.Find("slider").GetComponent<Image>().DOFillAmount(1f,fillDuration).SetDelay(step1Delay + (bgCircles.Length+1 ) * circleDelay).OnComplete(()=>{
				
				progressBar.transform.Find("slider").GetComponent<Image>().fillAmount = 0;
				if(afterProgress != 0)
				{
					progressBar.transform.Find("slider").GetComponent<Image>().DOFillAmount(afterProgress,0.38f).SetEase(Ease.OutSine);
				}
			});
		}

	else
		{
			// Otherwise the bar grows from the old value to the new one over 0.68 s.
			float fillDuration = 0.68f;
			progressBar.transform.Find("slider").GetComponent<Image>().DOFillAmount(afterProgress, fillDuration).SetEase(Ease.OutSine).SetDelay(step1Delay + (bgCircles.Length + 1) * circleDelay);
		}

        // Leaves for the next scene 4 s after completion unless the description panel was opened
        // in the meantime.
        StartCoroutine(DelayDo(() =>
        {
            if (quitImmediate)
                HomeAction();
        }, 4));
    }


    public void ShowDesPannel()
    {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        quitImmediate = false;
        DesPannel des = gameController.desPannel.GetComponent<DesPannel>();

        LevelModel model = GameManager.Instance.GetCurrentModel();
        
        if(model != null)
        {
            // Title characters are stacked one per line and the trailing newline is removed, so
            // "ABC" shows as A, B and C on three lines. A null title falls back to a fixed
            // two-character placeholder, and a null model leaves the labels as they were.
            string desTitle = string.Empty;
            if(model.desTitle != null)
            {
                foreach(char c in model.desTitle)
                {
                    desTitle += c + "\n" ;
                }

                if (desTitle.Length > 0)
                {
                    desTitle = desTitle.Remove(desTitle.Length - 1, 1);
                }
            }
            else
            {
                desTitle = "未\n知";
            }
           
            des.TitleLabel.text =desTitle;
            des.DesLabel.text = model.desContent;
        }
        
        // The panel starts at zero scale and grows to full size over 0.6 s after a 0.5 s wait.
        gameController.desPannel.transform.localScale = Vector3.zero;
        gameController.desPannel.SetActive(true);
		gameController.desPannel.GetComponent<DesPannel>().homeBtn.SetActive(true);
        gameController.desPannel.transform.DOScale(Vector3.one, 0.6f).SetDelay(0.5f).SetEase(Ease.OutExpo);
    }



    /// <summary>
    /// Runs action after delay seconds; a null action is skipped.
    /// </summary>
    IEnumerator DelayDo(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
            action();
    }

    public void Share()
    {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        CommonHelp.Share();
    }

    public void Shop()
    {
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);
        shopAlert.Show();
    }

    public void ResetGame()
    {
		BackgroundMusic.Instance.PlayEffect (SoundType.Button);
        gameController.map.ReCreateMap();
    }

    public void HomeAction()
    {
        if (GameManager.Instance.IsExamMode)
        {
            
            ExitScene(()=>
            {
                Application.LoadLevelAsync("Start"); 
            });
        }
        else
        {
            // Outside exam mode, the next level in the list is loaded in the Game scene, and after
            // the last level the player returns to SubSelect. With 10 levels, SelectIndex 8 moves
            // to 9 and reloads Game, while 9 goes to SubSelect.
            if (GameManager.Instance.SelectIndex + 1 < GameManager.Instance.levelModel.Count)
            {
                GameManager.Instance.SelectIndex++;
                ExitScene(()=>{
                    Application.LoadLevelAsync("Game");
                });
            }
            else
            {
                ExitScene(()=>{
                    Application.LoadLevelAsync("SubSelect");
                });
            }
        }

    }

    /// <summary>
    /// Backs out without advancing SelectIndex: exam mode goes to Start and any other mode to
    /// SubSelect.
    /// </summary>
    public void PopScene()
    {
        BackgroundMusic.Instance.PlayEffect(SoundType.Close);
        ExitScene(()=>{
            if (GameManager.Instance.IsExamMode)
            {
                Application.LoadLevelAsync("Start");
            }
            else
            {
                Application.LoadLevelAsync("SubSelect");
            }     
        });
       
    }

    void EnterScene()
    {
        GameObject canvas = GameObject.Find("Canvas");
        GameObject uiRoot = GameObject.Find("UIRoot");

        if (canvas.GetComponent<GraphicRaycaster>() != null)
        {
            canvas.GetComponent<GraphicRaycaster>().enabled = false;


        }

        if (uiRoot.GetComponent<RectTransform>() != null)
        {
            // From() makes this an entrance: UIRoot starts offset at x = -width / 100 and eases
            // back to its placed position. Input is restored only when the tween completes.
            uiRoot.GetComponent<RectTransform>().DOMoveX(-uiRoot.GetComponent<RectTransform>().rect.width / 100,Config.SceneAnimateTime).From().SetEase(Ease.OutBack).OnComplete(()=>{
                canvas.GetComponent<GraphicRaycaster>().enabled = true;
            });

        }
    }
    void ExitScene(System.Action complete)
    {
        GameObject canvas = GameObject.Find("Canvas");


        GameObject uiRoot = GameObject.Find("UIRoot");

        if (canvas.GetComponent<GraphicRaycaster>() != null)
        {
            canvas.GetComponent<GraphicRaycaster>().enabled = false;


        }

        if (uiRoot.GetComponent<RectTransform>() != null)
        {
            // Slides UIRoot to the same offset used on entry. complete, a scene load in every
            // caller here, runs only after the slide finishes, and input stays off until then.
            uiRoot.GetComponent<RectTransform>().DOMoveX(-uiRoot.GetComponent<RectTransform>().rect.width / 100, Config.SceneAnimateTime).SetEase(Ease.InBack).OnComplete(
                ()=>{
                complete();
            });
        }
    }

	public void AdCompleteAction()
	{
		RefreshTipsCount ();
	}
}
