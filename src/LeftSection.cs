/*
 * Side button that shows the currently chosen arrow type. Once unlocked, a click pauses play and
 * opens the arrow selection panel.
 */
using UnityEngine;

public class LeftSection : MonoBehaviour {

	GameObject arrow1;
	GameObject arrow2;
	GameObject arrow3;
	GameObject arrow4;

	bool	canuse;

	public	GameObject panelSelArrow;
	// Use this for initialization
	void Start () {
		Transform frame = this.transform.Find ("frame1");
		this.arrow1 = frame.Find ("arrowicon1").gameObject;
		this.arrow2 = frame.Find ("arrowicon2").gameObject;
		this.arrow3 = frame.Find ("arrowicon3").gameObject;
		this.arrow4 = frame.Find ("arrowicon4").gameObject;
		this.arrow1.SetActive (true);
		// Unlocks only past level 3, e.g. cLevel 4; otherwise canuse stays false and OnClick
		// returns at once.
		if (GameData.getInstance ().cLevel > 3) {
			frame.Find ("lock").gameObject.SetActive (false);
			canuse = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick() {
		if (!canuse) {
			return;
		}
		TDGameManager.getInstance ().playSfx ("click");
		// With timeScale 0, FixedUpdate stops and scaled WaitForSeconds waits stall until
		// something sets the scale back.
		Time.timeScale = 0;
		this.panelSelArrow.SetActive (true);
		this.panelSelArrow.SendMessage ("refresh");

		TDGameManager.getInstance ().hideBanner (false);
	}


	private void refresh() {
		this.hideAll ();
		// Shows only the icon for cArrowType 1001 to 1004; any other value leaves all four hidden.
		switch (GameData.getInstance ().cArrowType) {
		case 1001:
			this.arrow1.SetActive (true);
			break;
		case 1002:
			this.arrow2.SetActive (true);
			break;
		case 1003:
			this.arrow3.SetActive (true);
			break;
		case 1004:
			this.arrow4.SetActive (true);
			break;
		}
	}

	private void hideAll() {
		this.arrow1.SetActive (false);
		this.arrow2.SetActive (false);
		this.arrow3.SetActive (false);
		this.arrow4.SetActive (false);
	}
}
