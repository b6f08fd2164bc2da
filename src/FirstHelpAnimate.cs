/*
 * Loops each image through a fade-in, a hold and a fade-out; the index-based delays stagger the
 * starts by 0.1 s but keep every cycle at 6 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FirstHelpAnimate : MonoBehaviour {

	public Image[] fadeObjs;

	void Start () {
		for (int i = 0; i < fadeObjs.Length; i++) {
			Sequence mySequence = DOTween.Sequence ();
			mySequence.Append(fadeObjs[i].DOFade(0f, 1.5f).From().SetDelay(i*0.1f));
			mySequence.Append(fadeObjs[i].DOFade(0f, 1.5f).SetDelay(3f - i*0.1f));
			mySequence.SetLoops(-1);
			mySequence.Play();
		}
	}

}
