/*
 * A confirmation dialog that, for 3000 gold, resets the 4-by-3 upgrade grid in GameData to zero.
 * It saves the new gold and the zeroed grid to PlayerPrefs, recomputes the star total and asks the
 * upgrade panel to redraw. Cancelling only plays a click and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelReset : MonoBehaviour {
	public GameObject notEnoughtCoin;
	public GameObject panelUpgrade;
	public Text confirm;
	public Text cancel;
	public Text askReset;
	public Text resetTip;

	// Use this for initialization
	void Start () {
		confirm.text =Localization.Instance.GetString ("btnConfirm");
		cancel.text = Localization.Instance.GetString ("btnCancel");
		askReset.text = Localization.Instance.GetString ("askReset");
		resetTip.text = Localization.Instance.GetString ("resetTip");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick(GameObject g)
	{
		switch(g.name)
		{
		case "btnConfirm":
			// Nothing changes unless gold is at least 3000; with 2999 only the not-enough-coin
			// panel opens.
			if(GameData.getInstance().gold>=3000) {
				GameData.getInstance().gold -=3000;
				PlayerPrefs.SetInt("gold", GameData.getInstance().gold);
				int star=0;
				// myStar becomes the sum of every per-level star string, e.g. "3","2","0" gives 5;
				// a non-numeric entry makes int.Parse throw.
				for(int i=0; i<GameData.getInstance().levelStars.Length; i++) {
					star += int.Parse(GameData.getInstance().levelStars[i]);
				}
				GameData.getInstance().myStar = star;

				// 去掉Upgrade
				Debug.Log("SaveUpstates = 1_1_1#1_1_1#1_1_1#1_1_1");
				PlayerPrefs.SetString("upstates", "0_0_0#0_0_0#0_0_0#0_0_0");

				// Parsing the same literal that was saved keeps memory and PlayerPrefs in
				// agreement: # separates four rows, _ separates three columns.
				string str = "0_0_0#0_0_0#0_0_0#0_0_0";
				string[] rowSplit = str.Split("#"[0]);
				for(int i=0;i<rowSplit.Length;i++) {
					string[] colSplit = rowSplit[i].Split("_"[0]);
					for(int j=0;j<colSplit.Length;j++) {
						GameData.getInstance().upstates[i,j] = int.Parse(colSplit[j]);
					}
				}
				panelUpgrade.SendMessage("refresh");

				TDGameManager.getInstance().playSfx("usecoin");
			} else {
				notEnoughtCoin.SetActive(true);
			}
			// The dialog hides itself on both success and failure.
			gameObject.SetActive(false);
			break;
		case "btnCancel":
			TDGameManager.getInstance().playSfx("click");
			gameObject.SetActive(false);
			break;
		}
	}
}
