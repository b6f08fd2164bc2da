/*
 * Holds the title, body and home-button references GameController fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesPannel : MonoBehaviour {


	public Text TitleLabel;

	public Text DesLabel;

    public GameObject homeBtn;
}
