/*
 * Runs a four-page help screen and its confirm panel. Each ShowHelp method slides the visible page
 * left and moves the next page into the spot the old one held. The old page is hidden once its
 * slide ends. On start the UI root slides in from the left while clicks are blocked. NextScene
 * slides the root back out, then clears the help flag and loads the scene that GameManager names.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HelpController : MonoBehaviour {

	public GameObject helpOne;
	public GameObject helpTwo;
	public GameObject helpThree;
	public GameObject helpFore;
	public GameObject canclePannel;
	public static string nextScene;

	void Start () {
		EnterScene ();
	}

	public void ShowHelpTwo(){
		BackgroundMusic.Instance.PlayEffect (SoundType.Button);
		// The position is read before any tween starts, so the next page lands exactly where this
		// page began.
		Vector3 mov = helpOne.transform.position;
		// The page moves left by a hundredth of its rect width; a width of 800 gives an 8-unit
		// shift.
		helpOne.GetComponent<RectTransform> ().DOMoveX (mov.x-helpOne.GetComponent<RectTransform>().rect.width/100f, 0.68f).OnComplete(()=>{
			helpOne.SetActive(false);
		});
		// The next page is activated before its tween, so its slide is visible.
		helpTwo.SetActive (true);
		helpTwo.GetComponent<RectTransform> ().DOMove (mov, 0.68f);
	}

	public void ShowHelpThree(){
		BackgroundMusic.Instance.PlayEffect (SoundType.Button);
		Vector3 mov = helpTwo.transform.position;
		helpTwo.GetComponent<RectTransform> ().DOMoveX (mov.x-helpTwo.GetComponent<RectTransform>().rect.width/100f, 0.68f).OnComplete(()=>{
			helpTwo.SetActive(false);
		});
		helpThree.SetActive (true);
		helpThree.GetComponent<RectTransform> ().DOMove (mov, 0.68f);
	}

	public void ShowHelpFore(){
		BackgroundMusic.Instance.PlayEffect (SoundType.Button);
		Vector3 mov = helpThree.transform.position;
		helpThree.GetComponent<RectTransform> ().DOMoveX (mov.x-helpThree.GetComponent<RectTransform>().rect.width/100f, 0.68f).OnComplete(()=>{
			helpThree.SetActive(false);
		});
		helpFore.SetActive (true);
		helpFore.GetComponent<RectTransform> ().DOMove (mov, 0.68f);
	}

	public void ShowCancel(){
		BackgroundMusic.Instance.PlayEffect (SoundType.Button);
		canclePannel.SetActive(true);
		Transform trans = canclePannel.transform.FindChild ("Content");
		// The panel's CanvasGroup fades in while its Content child rises to world y 0, both over
		// 0.38 s.
		canclePannel.GetComponent<CanvasGroup> ().DOFade (1f, 0.38f).SetEase (Ease.OutSine);
		trans.GetComponent<RectTransform> ().DOMoveY (0f, 0.38f).SetEase (Ease.OutSine);
	}

	public void HideCancel(){
		BackgroundMusic.Instance.PlayEffect (SoundType.Close);
		Transform trans = canclePannel.transform.FindChild ("Content");
		canclePannel.GetComponent<CanvasGroup> ().DOFade (0f, 0.38f).SetEase (Ease.InSine);
		// The panel is deactivated only after Content has slid down by its height/100, so the
		// fade-out can still be seen.
		trans.GetComponent<RectTransform> ().DOMoveY (-trans.GetComponent<RectTransform>().rect.height/100f, 0.38f).SetEase (Ease.InSine).OnComplete(()=>{
            canclePannel.SetActive(false);
        });
	}

	public void NextScene(){
		BackgroundMusic.Instance.PlayEffect(SoundType.Button);
		// The panel is hidden at once so that it does not ride along with the exit slide.
		canclePannel.SetActive(false);
		ExitScene (() => {
			// The flag is cleared only after the exit slide has finished, right before the load.
			GameManager.Instance.IsNeedHelp = 0;
			Application.LoadLevelAsync(GameManager.Instance.SceneAfterHelp);
		});
	}

	private void EnterScene()
	{
		GameObject canvas = GameObject.Find ("Canvas");
		GameObject uiRoot = GameObject.Find("UIRoot");
		// Raycasts stay off during the slide so that buttons cannot fire mid-animation; the
		// OnComplete below turns them back on.
		if (canvas.GetComponent<GraphicRaycaster> () != null) {
			canvas.GetComponent<GraphicRaycaster>().enabled = false;
		}
		if (uiRoot.GetComponent<RectTransform> () != null) {
			// With From(), the root starts one scaled width to the left and eases back to its
			// current x with an OutBack overshoot.
			uiRoot.GetComponent<RectTransform>().DOMoveX(-uiRoot.GetComponent<RectTransform>().rect.width/100f, Config.SceneAnimateTime).From().SetEase(Ease.OutBack).OnComplete(()=>{
				canvas.GetComponent<GraphicRaycaster>().enabled = true;
			});
		}
	}

	private void ExitScene(Action complete)
	{
		GameObject canvas = GameObject.Find ("Canvas");
		GameObject uiRoot = GameObject.Find("UIRoot");
		if (canvas.GetComponent<GraphicRaycaster> () != null) {
			canvas.GetComponent<GraphicRaycaster>().enabled = false;
		}
		if (uiRoot.GetComponent<RectTransform> () != null) {
			// Raycasts are not turned back on here, so input stays blocked until the new scene
			// loads.
			uiRoot.GetComponent<RectTransform>().DOMoveX(-uiRoot.GetComponent<RectTransform>().rect.width/100f, Config.SceneAnimateTime).SetEase(Ease.InBack).OnComplete(()=>{
				complete();
			});
		}

	}
}
