/*
 * Drives the free-tip ad offer: Update sets one of two fixed messages each frame by whether a
 * Google rewarded video or a Unity ad is ready, and ShowAD plays the Google video when it can,
 * else the Unity ad. A completed ad adds 2 to DataManager.Instance.Tips, refreshes the tip-count
 * label and notifies the completion handler found on GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdAction : MonoBehaviour {

	public GameObject alertTip;
	public GameObject tipCount;
	public IAdShowComplete script ;
	// Use this for initialization
	void Awake () {


		// The label is looked up on the parent, so this object must sit beside a child named
		// shopAlertLabel, or Find returns null and this line throws.
		tipCount = transform.parent.Find ("shopAlertLabel").gameObject;

		alertTip = transform.FindChild ("Upper/alertTip").gameObject;

		GameObject obj = GameObject.Find ("GameManager");
		if (obj != null) {
			// If no GameManager object exists, script stays null and a reward only updates the
			// label.
			script = obj.GetComponent<UIAction> ();
		}

	}

	public void Update()
	{
        if (CommonHelp.sharedInstance.AdIsPrepared() || CommonHelp.sharedInstance.GoogleRewardedVideoIsReady())
        {
			alertTip.GetComponent<Text> ().text = "观看广告视频，即可免费获得";
		} else {
			alertTip.GetComponent<Text> ().text = "暂无广告视频，请稍后再试";
		}
	}

	public void ShowAD()
	{
        BackgroundMusic.Instance.PlayEffect(SoundType.Button);

        if (CommonHelp.sharedInstance.GoogleRewardedVideoIsReady())
        {
            CommonHelp.sharedInstance.GoogleRewardedPlay((Reward args) => {
                DataManager.Instance.Tips += 2;

                tipCount.GetComponent<Text>().text = "当前还剩下" + DataManager.Instance.Tips.ToString() + "个提示。";


                if (this.script != null)
                {
                    this.script.AdCompleteAction();
                }
            });
        }
        else if (CommonHelp.sharedInstance.AdIsPrepared())
        {
            // Here tips are granted only for ShowResult.Finished, so a skipped or failed Unity ad
            // gives nothing.
            CommonHelp.sharedInstance.PlayAds((ShowResult obj) =>
            {
                if (obj == ShowResult.Finished)
                {
                    DataManager.Instance.Tips += 2;

                    tipCount.GetComponent<Text>().text = "当前还剩下" + DataManager.Instance.Tips.ToString() + "个提示。";


                    if (this.script != null)
                    {
                        this.script.AdCompleteAction();
                    }

                }
            });
        }
	}



}
