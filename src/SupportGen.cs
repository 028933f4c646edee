/*
 * Once a second compares life to maxLife. When the ratio falls under a threshold that keeps
 * shrinking, it asks the level generator for a zombie, then waits out a 45 s cooldown.
 */
using UnityEngine;
using System.Collections;

public class SupportGen : MonoBehaviour {

	private int nSupport;

	private LevelGenerator gen;
	private float minHp;
	private bool iscooling;

	// Use this for initialization
	void Start () {

		StartCoroutine("check");
		// The integer Random.Range excludes its upper bound, so this is cLevel minus 0 or 1.
		nSupport = GameData.getInstance ().cLevel + Random.Range (-1,1);
		gen = GameObject.Find ("generator").GetComponent<LevelGenerator>();

		minHp= 0.7f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator check(){
		while(true){
			yield return new WaitForSeconds(1f);
			float tHpRatio = GameData.getInstance ().life/GameData.getInstance().maxLife;
			if(iscooling ==false && tHpRatio <minHp){
				// The threshold drops with each trigger: 0.7, then 0.56, then 0.448.
				minHp *= 0.8f;
				iscooling = true;
				StartCoroutine("recool");
				gen.createZombie (100);
				nSupport--;
				if (nSupport <= 0) {
					StopCoroutine ("check");
				}
			} 
		} 
	}

	IEnumerator recool(){
		yield return new WaitForSeconds(45);
		iscooling = false;
	}
}
