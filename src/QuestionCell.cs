/*
 * A single board tile. It shows one letter on a randomly coloured background, or hides the
 * background for '&' filler, and pops in on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class QuestionCell:MonoBehaviour
{

    public GameObject questionLabel;
    public GameObject background;
    public MapPosition pos;

    private char questionChar;

	public Color normalColor;

    public char QuestionChar
    {
        get
        {
            return questionChar;
        }
        set
        {
            // '&' marks filler: only the background is hidden and the label text is left as it
            // was.
            if (value == '&')
            {
                background.SetActive(false);

            }
            else
            {
                background.SetActive(true);
                questionLabel.GetComponent<Text>().text = value.ToString();
            }

            questionChar = value;
        }
    }

	/// <summary>
	/// Picks a random palette colour once per cell and keeps it in normalColor.
	/// </summary>
	void Awake ()
	{
		SetBackgroundColor(ColorManger.cellBgColors[Random.Range(0,ColorManger.cellBgColors.Length)]);
	}

    public void Start()
    {
        Show();
    }

    public void Show()
    {
        // Starts from zero so the 0.3 s OutBack tween overshoots slightly before settling at full
        // size.
        background.GetComponent<Transform>().localScale = Vector3.zero;
        background.GetComponent<Transform>().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }
    public void Hide()
    {
        background.GetComponent<Transform>().DOScale(Vector3.zero, 0.1f).SetEase(Ease.InCirc);
    }

    private void SetBackgroundColor(Color c)
    {
        background.GetComponent<Image>().color = c;
		normalColor = c;
    }
}
