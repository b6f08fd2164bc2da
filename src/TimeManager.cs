/*
 * Persistent singleton that throttles interstitials: after 150 real-time seconds, ShowGoogleInner
 * asks CommonHelp to show one and restarts the timer only if it reports success.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
    public static TimeManager Instance;
    float startTime;
    void Awake() {
        if (Instance != null) {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;
        startTime = Time.realtimeSinceStartup;
    }
    public void ShowGoogleInner() {
        if (Time.realtimeSinceStartup - startTime > 150) {
            if (CommonHelp.sharedInstance.ShowInterstitial()) startTime = Time.realtimeSinceStartup;
        }
    }
}
