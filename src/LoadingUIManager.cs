/*
 * Drives a loading screen that opens the scene named in scene. In async mode the logo bounces in
 * and the load starts with activation held back. A coroutine then fills the progress bar toward
 * DataManager's loadProgress. Once the bar is full, the logo shrinks away, and only after that may
 * the scene activate. Otherwise the scene loads synchronously in Start.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 加载界面自动管理
/// </summary>
public class LoadingUIManager : MonoBehaviour {

    public GameObject slider;// process slider
    public GameObject animaObj;//logo
    public bool isAsy;//is or not loading asynchronous
    public string scene = string.Empty;
    public AsyncOperation asyLevelLoad;


    private void Awake() {
        Screen.fullScreen = false;  
    }

    void Start() {
        if (isAsy) {
            if (animaObj != null && animaObj.GetComponent<RectTransform>() != null) {

                RectTransform rectTrans = animaObj.GetComponent<RectTransform>();
                // From() makes the logo grow from zero to its set scale; the load starts only when
                // that tween completes.
                rectTrans.DOScale(Vector3.zero, 0.3f).From().SetEase(Ease.OutBounce).OnComplete(() => {

                   

                    asyLevelLoad = Application.LoadLevelAsync(scene);
                    asyLevelLoad.allowSceneActivation = false;

                    StartCoroutine(Loading());
                });
            }
        }
        else {

            Application.LoadLevel(scene);
        }
    }

    IEnumerator Loading() {

        while (true) {
           

            if (asyLevelLoad != null && slider != null && slider.GetComponent<Image>() != null) {
                Image progress = slider.GetComponent<Image>();

                float currentAmount = progress.fillAmount;
                float targetAmount = DataManager.Instance.loadProgress;
               
                float per = Time.deltaTime * 0.5f;
                // Caps each frame's step at 0.5 of fill per second but never past the target: at a
                // deltaTime of 0.02 the step is 0.01, or 0.004 if only that much remains.
                per = per >targetAmount - currentAmount ? (targetAmount - currentAmount): Time.deltaTime * 0.5f;
                      
                    
                progress.fillAmount =per + currentAmount;
                // The bar counts as full at 0.9999; breaking here starts the exit tween just once.
                if (progress.fillAmount >= 0.9999 && animaObj != null && animaObj.GetComponent<RectTransform>() != null) {

                    RectTransform rectTrans = animaObj.GetComponent<RectTransform>();
                    rectTrans.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() => {
                        asyLevelLoad.allowSceneActivation = true;
                    });

                    break;
                }
            }
            yield return 1;
        }
    }
}
