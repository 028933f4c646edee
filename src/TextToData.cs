/*
 * Shows the PlayerPrefs integer stored under strKey in the attached Text, refreshed every 0.2
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextToData : MonoBehaviour {
	public string strKey;
	// Use this for initialization
	void Start () {
		InvokeRepeating("UpdateUI", 0, .2f);
	}
	private void UpdateUI()
	{
		GetComponent<Text>().text = PlayerPrefs.GetInt(strKey).ToString();
	}
}
