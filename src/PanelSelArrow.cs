/*
 * An arrow-type picker that dims four arrow images and tints the chosen one green. The chosen
 * GameObject's name is stored as the numeric arrow type in GameData. Each pick sends "refresh" to
 * the object named "leftsection". Closing also sends "refreshArrow" to "ground", restores
 * Time.timeScale to 1 and calls hideBanner(true).
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSelArrow : MonoBehaviour {
	public Image arrow1, arrow2, arrow3, arrow4;
	public Text arrowTxt0, arrowTxt1, arrowTxt2, arrowTxt3;
	public Text arrowTitle;
	// Use this for initialization
	void Start () {
		arrowTitle.text = Localization.Instance.GetString ("arrowTitle");
		arrowTxt0.text = Localization.Instance.GetString ("arrowTxt0");
		arrowTxt1.text = Localization.Instance.GetString ("arrowTxt1");
		arrowTxt2.text = Localization.Instance.GetString ("arrowTxt2");
		arrowTxt3.text = Localization.Instance.GetString ("arrowTxt3");

		// With all arrows dimmed at start, nothing is highlighted until a click or refresh.
		blackAll();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void clickArrow(GameObject g)
	{
		TDGameManager.getInstance().playSfx("click");
		// Dimming everything first leaves only the new pick tinted.
		blackAll();
		highlightSel(g.name);

		GameObject leftsection = GameObject.Find("leftsection");
		leftsection.SendMessage("refresh");
	}

	void highlightSel(string gname)
	{
		switch(gname)
		{
		case "1001":
			arrow1.color = new Color(0.5f, 1f, 0f, 0.35f);
			break;
		case "1002":
			arrow2.color = new Color(0.5f, 1f, 0f, 0.35f);
			break;
		case "1003":
			arrow3.color = new Color(0.5f, 1f, 0f, 0.35f);
			break;
		case "1004":
			arrow4.color = new Color(0.5f, 1f, 0f, 0.35f);
			break;
		}
		// This runs even when no case matched; e.g. "1003" tints arrow3 and stores 1003, while a
		// non-numeric name makes int.Parse throw.
		GameData.getInstance().cArrowType = int.Parse(gname);
	}
	
	void blackAll()
	{
		arrow1.color = new Color(0f,0f,0f,0.35f);
		arrow2.color = new Color(0f,0f,0f,0.35f);
		arrow3.color = new Color(0f,0f,0f,0.35f);
		arrow4.color = new Color(0f,0f,0f,0.35f);
	}

	void refresh()
	{
		// Reapplies the highlight from the stored type without dimming the other arrows first.
		highlightSel(GameData.getInstance().cArrowType.ToString());
	}

	public void close()
	{
		TDGameManager.getInstance().playSfx("click");
		gameObject.SetActive(false);
		GameObject leftsection = GameObject.Find("leftsection");
		leftsection.SendMessage("refresh");
		GameObject ground = GameObject.Find("ground");
		ground.SendMessage("refreshArrow");
		
		// A time scale of 1 lets game time run normally again.
		Time.timeScale = 1;

		TDGameManager.getInstance().hideBanner(true);
	}

}
