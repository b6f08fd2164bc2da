/*
 * One letter slot of an answer row: it shows a character, with '&' drawn as a blank, pops its
 * background in and out with DOTween, and keeps the tipped flag that GameController checks when
 * handing out tips.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnswerCell : MonoBehaviour {

	public GameObject answerLabel;
	public GameObject background;
	private char questionChar;
    public Color normalColor;
    public bool IsTipped
	{
		set{
			isTipped = value;
			// Only assigning true reveals the letter; assigning false clears the flag but leaves
			// the label as it is.
			if (isTipped) {
				ShowTip ();
			}
		}
		get{ 
			return isTipped;
		}
	}
	private bool isTipped = false;

	public char QuestionChar
	{
		set{ 
			if (value == '&') {
				answerLabel.GetComponent<Text> ().text = " ";
			} else {
				answerLabel.GetComponent<Text> ().text = value.ToString ();
			}
			questionChar = value;
		}

		get{ 
			return questionChar;
		}
	}

	void Awake()
	{
		SetBackgroundColor(ColorManger.answerCellNormal);
	}

	void ShowTip()
	{
		SetBackgroundColor(Color.black);

		answerLabel.SetActive (true);
	}

    public void Answered()
    {
        answerLabel.SetActive(true);
        // Writes the backing field, so a solved slot counts as tipped without ShowTip turning it
        // black.
        isTipped = true;
    }



	public void Show()
	{
		background.GetComponent<Transform>().localScale = Vector3.zero;
		background.GetComponent<Transform> ().DOScale (Vector3.one, 0.3f).SetEase(Ease.OutBack);
	}

	public void Hide()
	{
		background.GetComponent<Transform>().DOScale (Vector3.zero, 0.1f).SetEase(Ease.InCirc);
	}

	public void SetBackgroundColor(Color c)
	{
        background.GetComponent<Image>().color = c;
        normalColor = c;
    }


}
