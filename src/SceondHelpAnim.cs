/*
 * Loops a finger hint: it moves to the target's local position in 0.68 s, waits 2 s, then returns
 * to its start.
 */
using UnityEngine;
using DG.Tweening;

public class SceondHelpAnim : MonoBehaviour {

	public GameObject finger;
	public GameObject desPos;

	void Start () {
		Sequence mySequence = DOTween.Sequence ();
		Vector3 pos = finger.transform.localPosition;
		mySequence.Append (finger.transform.DOLocalMove (desPos.transform.localPosition, 0.68f));
		mySequence.Append (finger.transform.DOLocalMove (pos, 0.68f).SetDelay (2f));
		mySequence.SetLoops (-1);
	}
}
