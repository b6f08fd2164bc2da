// Stand-in for the scene fader that SceneTransition calls (Transition): it waits the duration,
// drawing no fade, then loads the scene or allows the held load to activate.
using System;
using System.Collections;
using UnityEngine;

public class Transition : MonoBehaviour
{
    public static void LoadLevel(string level, float duration, Color color)
    {
        After(duration, () => Application.LoadLevel(level));
    }

    public static void LoadAsyLevel(AsyncOperation operation, float duration, Color color)
    {
        After(duration, () => operation.allowSceneActivation = true);
    }

    static void After(float duration, Action load)
    {
        GameObject fader = new GameObject("Transition");
        DontDestroyOnLoad(fader);
        Transition transition = fader.AddComponent<Transition>();
        transition.StartCoroutine(transition.Fade(duration, load));
    }

    IEnumerator Fade(float duration, Action load)
    {
        yield return new WaitForSeconds(duration);
        load();
        Destroy(gameObject);
    }
}
