using UnityEngine;

/// <summary>
/// Grid coordinates used by the adjacency check.
/// </summary>
[System.Serializable]
public struct MapPosition{
	public int x ;
	public int y ;

	public MapPosition(int x , int y)
	{
		this.x = x;
		this.y = y;
	}
}

/// <summary>
/// Idioms for the selected level. If the index is out of range, mestories keeps its previous value.
/// </summary>
public class MestoryData : MonoBehaviour {
    public MestoryModel[] mestories;

	void Awake()
	{
		int index = GameManager.Instance.SelectIndex;
		if (index >= 0 && index < GameManager.Instance.levelModel.Count) {
			mestories = GameManager.Instance.levelModel [index].Mestories;
		}
	}


	void SimulateDate()
	{
		MestoryModel model0 = new MestoryModel ();
		model0.Word = "按兵不动";
		model0.Content = "又听得寨前炮响，史文恭～，只要等他入来，塌了陷坑，山后伏兵齐起，接应捉人。（明·施耐庵《水浒全传》第六十八回）";
		model0.Description = "按：止住。使军队暂不行动。现也比喻暂不开展工作。";
		model0.PingYing = "àn bīng bù dòng";
		model0.ComeFrom =  "《荀子·王制》：“偃然按兵不动。”《吕氏春秋·恃君览》：“赵简子按兵而不动。”";
		model0.Author = null;
	}
     
}
