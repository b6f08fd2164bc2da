/*
 * Loops a hint animation: a finger tweens to the first four circles in turn and hides each one's
 * QuestionCell as it arrives, then resets the finger and shows every circle again.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class ThirdHelpAnim : MonoBehaviour
{
    public GameObject finger;
    public GameObject[] circles;

    void Start()
    {
        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        // Captured once, so each cycle restarts from the finger's original spot.
        Vector3 position = finger.transform.localPosition;
        while (true)
        {
            float time = 0.5f;
            // Needs at least four circles, each with a QuestionCell; only indices 0 to 3 are
            // visited.
            finger.transform.DOLocalMove(circles[0].transform.localPosition, time);
            // Hides the cell after 0.3 s of the 0.5 s move, then waits 0.2 s, so each step lasts
            // exactly one tween.
            yield return new WaitForSeconds(time - 0.2f);
            circles[0].GetComponent<QuestionCell>().Hide();
            yield return new WaitForSeconds(0.2f);
            finger.transform.DOLocalMove(circles[1].transform.localPosition, time);
            yield return new WaitForSeconds(time - 0.2f);
            circles[1].GetComponent<QuestionCell>().Hide();
            yield return new WaitForSeconds(0.2f);
            finger.transform.DOLocalMove(circles[2].transform.localPosition, time);
            yield return new WaitForSeconds(time - 0.2f);
            circles[2].GetComponent<QuestionCell>().Hide();
            yield return new WaitForSeconds(0.2f);
            finger.transform.DOLocalMove(circles[3].transform.localPosition, time);
            yield return new WaitForSeconds(time - 0.2f);
            circles[3].GetComponent<QuestionCell>().Hide();
            yield return new WaitForSeconds(0.2f);

            yield return new WaitForSeconds(1f);

            // Snaps back without a tween.
            finger.transform.localPosition = position;
            foreach (var circle in circles)
            {
                circle.GetComponent<QuestionCell>().Show();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
