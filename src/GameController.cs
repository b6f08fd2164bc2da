/*
 * Runs one puzzle board. EasyTouch gestures build a chain of adjacent question cells, and on
 * release the chain's characters are compared with the map's two answer strings. A match flies the
 * letters into the matching answer row, marks the used cells with '&' and, once both answers are
 * solved, either builds the map's next pair or shows the completion prefab. A miss restores the
 * cells. pressList, pressColor and pressString hold the selection that TouchStart and TouchDown
 * fill and ClearPressList resolves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class GameController : MonoBehaviour {

	public GameObject completePrefab;

	public MestoryMap map;

	public GameObject pressLabel;

	public bool startPressing = false;

	public List<GameObject> pressList = new List<GameObject>();

	public string pressString = string.Empty;

	public List<Color> pressColor = new List<Color> ();

	public GameObject desPannel;

	/// <summary>
	/// TipClickCount grows on each release that matches no answer; AnswerClickCount grows on each
	/// tap on an answer cell.
	/// </summary>
	public int TipClickCount = 0;
	public int AnswerClickCount = 0;
	public DateTime time;
	void Awake()
	{

		// Shows an interstitial through TimeManager as the board loads.
		TimeManager.Instance.ShowGoogleInner ();

	}
	// Use this for initialization
	void Start () {

		pressList.Clear();

		time = System.DateTime.Now;

	}

	public void TouchDown(HedgehogTeam.EasyTouch.Gesture g)
	{
		// Only elements tagged Question count; the cell object is the picked element's
		// grandparent, so the prefab must keep that nesting depth.
		if (g.pickedUIElement.tag == "Question") 
		{

			GameObject obj = g.pickedUIElement.transform.parent.parent.gameObject;
			// A cell already in the chain is ignored, so one drag cannot use a cell twice.
			if (pressList.Contains (obj)) {
				return;
			}

			QuestionCell questionCell = obj.GetComponent<QuestionCell> ();

			bool isComply = true;
			// A later cell must touch the last one, diagonals included, and must not be a used '&'
			// cell. Example: last at (2,3), new at (3,4) gives i=1, j=1 and is accepted, while
			// (4,3) gives i=2 and is rejected.
			if (pressList.Count > 0) 
			{
				isComply = false;
				GameObject lastObj = pressList [pressList.Count - 1];
				QuestionCell lastCell = lastObj.GetComponent<QuestionCell> ();
				if (lastCell != null && questionCell != null) {

					int i = Mathf.Abs (lastCell.pos.x - questionCell.pos.x);
					int j = Mathf.Abs (lastCell.pos.y - questionCell.pos.y);

					if (i <= 1 && j <= 1 && questionCell.QuestionChar != '&') {
						
						isComply = true;

					}
				}
			}

			if (isComply) {
				BackgroundMusic.Instance.PlayEffect(SoundType.Tap);

				pressColor.Add(questionCell.normalColor);
				startPressing = true;

				questionCell.Hide ();

				// The spaces are only for display; ClearPressList rebuilds an unspaced string to
				// match against.
				pressString += questionCell.QuestionChar + " ";

				updatePressLabel ();

				pressList.Add(obj);

			}
		}
	}

	public void TouchUp(HedgehogTeam.EasyTouch.Gesture g)
	{
		ClearPressList ();
	}

	public void TouchCancle(HedgehogTeam.EasyTouch.Gesture g)
	{
		ClearPressList ();
	}

	/// <summary>
	///// 仅问题图块
	///// </summary>
	///// <param name="g"></param>
	public void TouchStart(HedgehogTeam.EasyTouch.Gesture g)
	{
		// A chain left from an earlier press is resolved first, so each press starts from an empty
		// selection.
		if (pressList.Count > 0) {
			ClearPressList ();
		}
			
		if (map.questionCells.Contains (g.pickedUIElement)) 
		{
			QuestionCell questionCell = g.pickedUIElement.GetComponent<QuestionCell> ();
			pressColor.Add(questionCell.normalColor);
			startPressing = true;

			// Assigned rather than appended, so the label restarts with this cell.
			pressString = questionCell.QuestionChar + " " ;
			updatePressLabel ();

			questionCell.Hide ();

			pressList.Add (g.pickedUIElement);
		}
	}



	public void TapAnswer(HedgehogTeam.EasyTouch.Gesture g)
	{
		int mestoryIndex = -1;
		if (map.answer1Cells.Contains (g.pickedUIElement)) 
		{
			mestoryIndex = map.currentIndex;
		} else if (map.answer2Cells.Contains (g.pickedUIElement)) {
			mestoryIndex = map.currentIndex + 1;
		} else {
			return;
		}

		AnswerClickCount++;

		// Answer row 2 maps to currentIndex + 1; an index outside map.data.mestories opens
		// nothing, though the tap was already counted.
		if (mestoryIndex >= 0 && mestoryIndex < map.data.mestories.Length) {


			DesPannel des = desPannel.GetComponent<DesPannel> ();

			MestoryModel model = map.data.mestories [mestoryIndex];
			var titleStr = string.Empty;
			if (model.Title != null) {
				// Stacks the title one character per line and drops the trailing newline, so a
				// four-character title becomes four lines; a null title shows a fixed two-line
				// text.
				foreach (char s in model.Title) {
					titleStr += s.ToString() + "\n";
				}
				if (titleStr.Length > 0) {
					titleStr = titleStr.Remove (titleStr.Length - 1, 1);
				}

			} else {
				titleStr = "未\n知";
			}




			des.TitleLabel.text = titleStr;

			var bodyStr = string.Empty;
			// A value containing the text <null> is treated as missing.
			if (model.Author != null && !model.Author.Contains ("<null>")) {
				bodyStr += "[作者]：" + model.Author + "\n";
			}

			List<GameObject> answerCells = mestoryIndex > map.currentIndex ? map.answer2Cells : map.answer1Cells;
			foreach (GameObject answer in answerCells) 
			{
				AnswerCell cell = answer.GetComponent<AnswerCell>();
				if (cell != null) 
				{
					// Unrevealed letters show as underscores, so two revealed letters out of four
					// give the two letters followed by two blanks.
					if (cell.answerLabel.activeSelf) {
						bodyStr += cell.QuestionChar + " ";
					} else {
						bodyStr += "_ ";
					}

				}
			}

			bodyStr += "\n";


			if (model.Description != null && !model.Description.Contains ("<null>")) {
				bodyStr += "[释义]：" + model.Description + "\n";
			}


			des.DesLabel.text = bodyStr;

			desPannel.SetActive (true);
			

		}
	}

    /// <summary>
    /// 提交选择的图片
    /// </summary>
	private void ClearPressList()
	{
		pressColor.Clear ();
		startPressing = false ;

		string pressStr = string.Empty;
		foreach(GameObject obj in pressList)
		{
			QuestionCell cell = obj.GetComponent<QuestionCell> ();
			if (cell) {
				pressStr += cell.QuestionChar;
			}

		}

		// Answer 1 is tested first, so if both strings are equal the match goes to answer 1.
		if (map.answer1String != null && map.answer1String == pressStr) {
			map.answer1Complete = true;

			CorrectAnima (map.answer1Cells);



			return;
		} 
		else if (map.answer2String != null && map.answer2String == pressStr) {
			map.answer2Complete = true;

			CorrectAnima (map.answer2Cells);

			return;
		}

		BackgroundMusic.Instance.PlayEffect(SoundType.ErrorWord);

		TipClickCount++;

		// Cells hidden during the drag are shown again, and the selection is then emptied.
		foreach(GameObject obj in pressList)
		{
			QuestionCell cell = obj.GetComponent<QuestionCell> ();
			if (cell) {
				cell.Show ();
			}

		}

		pressString = string.Empty;
		updatePressLabel ();

		pressList.Clear ();
	}


	/// <summary>
	/// 正确的答案动画
	/// </summary>
	/// <param name="answerPannel">当前回合的答案面板</param>
	/// 
	private void CorrectAnima(List<GameObject> answerPannel)
	{
		BackgroundMusic.Instance.PlayEffect(SoundType.RightWord);


		foreach(GameObject obj in pressList)
		{
			// Each selected cell spawns a temporary AnswerCell that starts over the cell and moves
			// to the answer slot with the same index, so the answer row needs at least as many
			// slots as the chain has cells.
			GameObject ani = Instantiate(map.answerCellPrefab);
			ani.transform.SetParent (map.mestoryPannel.transform.parent);

			ani.transform.position = obj.transform.position;
			ani.transform.localScale = Vector3.one;

			Color color = obj.GetComponent<QuestionCell>().normalColor;
			char c = obj.GetComponent<QuestionCell> ().QuestionChar;

			ani.GetComponent<AnswerCell> ().SetBackgroundColor (color);
			ani.GetComponent<AnswerCell> ().QuestionChar = c;
			ani.GetComponent<AnswerCell> ().Answered ();

			GameObject aCell = answerPannel[pressList.IndexOf(obj)];
			RectTransform rect = ani.GetComponent<RectTransform> ();
			rect.sizeDelta = aCell.GetComponent<RectTransform> ().sizeDelta;

			// Each letter takes 0.05 s longer than the one before: the first takes 0.2 s and the
			// fourth 0.35 s.
			float t = 0.2f + 0.05f * pressList.IndexOf(obj);
			ani.GetComponent<RectTransform>().DOMove(aCell.GetComponent<RectTransform>().position, t, false);
			ani.GetComponent<RectTransform>().DOScale(Vector3.one, t)
				.OnComplete(() => {
					aCell.GetComponent<AnswerCell>().SetBackgroundColor(color);
					aCell.GetComponent<AnswerCell>().Answered();
					// The target slot is colored and marked answered only when its flying copy
					// arrives.
					DestroyImmediate(ani);

				});

			
		}


		foreach(GameObject obj in pressList)
		{
			//清空问题区
			QuestionCell questionCell = obj.GetComponent<QuestionCell> ();
			if (questionCell) {
				// '&' blanks the cell and makes TouchDown refuse it as a next cell.
				questionCell.QuestionChar = '&';
			}
		}

		int count = pressList.Count;
		pressString = string.Empty;
		updatePressLabel ();
		pressList.Clear ();



		if (map.answer2Complete && map.answer1Complete) 
		{
			
			
			// Waits past the slowest letter: with 4 letters, 0.2 + 0.05*4 + 0.1 = 0.5 s, while the
			// last letter lands at 0.35 s.
			float time = 0.2f + 0.05f * count + 0.1f;

			if (map.AllComplete ()) {
				StartCoroutine (DelayDo(() => 
					{
						Complete ();

					}, time));
			} else {
					
						StartCoroutine (DelayDo(() => 
					{
								
						map.ContinueMapCreate ();

					}, time));
			}


		}
	}

	IEnumerator DelayDo(System.Action action , float delay)
	{
		yield return new WaitForSeconds (delay);
		if (action != null) {
			action ();
		}
	}



	/// <summary>
	/// 更新按压的结果
	/// </summary>
	private void updatePressLabel()
	{
		pressLabel.GetComponent<Text> ().text = pressString ;
	}

	/// <summary>
	/// Reveals the first untipped slot in answer 1, then in answer 2; solved slots count as tipped,
	/// so it returns false only when every slot is revealed or solved.
	/// </summary>
	public bool UseTip()
	{
		foreach(GameObject obj in map.answer1Cells)
		{
			AnswerCell cell = obj.GetComponent<AnswerCell> ();
			if (cell != null && cell.IsTipped == false) {
				cell.IsTipped = true;
				return true;
			}
		}

		foreach (GameObject obj in map.answer2Cells) {
			AnswerCell cell = obj.GetComponent<AnswerCell> ();
			if (cell != null && cell.IsTipped == false) {
				cell.IsTipped = true;
				return true;
			}
		}

		return false;
	}



	public void Complete()
	{
		

		// The celebration object is destroyed after 2 s; UIAction.CompleteAction runs only when
		// completePrefab is set, and UIAction must be on this same object.
		if (completePrefab != null) {
			GameObject obj = Instantiate (completePrefab);

			Destroy (obj, 2.0f);

			this.GetComponent<UIAction>().CompleteAction();
		}
	}
	 
}
