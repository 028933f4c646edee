/*
 * Sets a map button's unlocked or locked look and its star icons from saved progress, choosing
 * rules by the prefix of objButtonOn's name. setLockState applies a given state directly instead.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public enum LevelButtonState {
		UNLOCK = 0,
		LOCK = 1,
		CLEAR = 2
	}

	public	GameObject 	objButtonOn;
	public	GameObject 	objButtonOff;
	public	GameObject[] objButtonStar;
	
	// Use this for initialization
	public	void	Start () 
	{	
		// A name such as roadmark_5 splits into roadmark and 5, and that number is the index into
		// the progress data.
		string[] spObj = objButtonOn.name.Split ("_" [0]);

		if (spObj [0] == "roadmark") {	//levelmap
			int defineIndex = int.Parse (spObj [1]);
			int nStarCount = 0;
			// A null entry means no stars are stored, so the count stays 0.
			if (GameData.getInstance ().levelStars [defineIndex] != null) {
				nStarCount = int.Parse (GameData.getInstance ().levelStars [defineIndex]);
			}

			for (int i = 0; i < objButtonStar.Length; i++) {
				objButtonStar[i].SetActive(false);
			}
			
			for (int i = 0; i < nStarCount; i++) {
				objButtonStar[i].SetActive(true);
			}
			
			// With levelPassed 4, index 4 is open and index 5 is locked. The parent is toggled
			// too, so the whole lit group hides.
			if (GameData.getInstance ().levelPassed < defineIndex) {
				objButtonOn.SetActive(false);	
				objButtonOn.transform.parent.gameObject.SetActive(false);	
				objButtonOff.SetActive(true);
			} else {
				objButtonOn.SetActive(true);
				objButtonOn.transform.parent.gameObject.SetActive(true);	
				objButtonOff.SetActive(false);
			}

		} else if (spObj [0] == "rescue") {		//rescue

			Debug.Log ("objButtonOn.name=" + objButtonOn.name + " type=" + spObj [0] + " stage=" + spObj [1] + " nLevelReached=" + GameData.getInstance ().nLevelReached);

			int defineIndex = int.Parse (spObj [1]);
			

			for (int i = 0; i < objButtonStar.Length; i++) {
				objButtonStar[i].SetActive(false);
			}

			// Only the first star is used here; it lights when the saved key for this index
			// exists, whatever its value.
			if (PlayerPrefs.HasKey(GlobalValue.isRuneGet + defineIndex)) {
				objButtonStar[0].SetActive(true);
			}

			// A stage opens once nLevelReached2 is at least its index.
			if (GameData.getInstance ().nLevelReached2 >= defineIndex) {
				Debug.Log (objButtonOn.name + " is On");
				objButtonOn.SetActive(true);
                objButtonOn.transform.parent.gameObject.SetActive(true);
				objButtonOff.SetActive(false);
			} else {
				Debug.Log (objButtonOn.name + " is Off");
				objButtonOn.SetActive(false);
				objButtonOn.transform.parent.gameObject.SetActive(false);
				objButtonOff.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Unlike Start, this leaves the parent object alone. Stars light only in the CLEAR state, the
	/// first nStarCount of them.
	/// </summary>
	public	void	setLockState(LevelButtonState state, int nStarCount)
	{
		if (state == LevelButtonState.UNLOCK) {
			objButtonOn.SetActive(true);	
			objButtonOff.SetActive(false);
			for (int i = 0; i < objButtonStar.Length; i++) {
				objButtonStar[i].SetActive(false);
			}
			
		} else if (state == LevelButtonState.LOCK) {
			objButtonOn.SetActive(false);	
			objButtonOff.SetActive(true);
			for (int i = 0; i < objButtonStar.Length; i++) {
				objButtonStar[i].SetActive(false);
			}
		} else if (state == LevelButtonState.CLEAR) {
			objButtonOn.SetActive(true);	
			objButtonOff.SetActive(false);
			for (int i = 0; i < objButtonStar.Length; i++) {
				objButtonStar[i].SetActive(false);
			}
			
			for (int i = 0; i < nStarCount; i++) {
				objButtonStar[i].SetActive(true);
			}
		}
	}
}
