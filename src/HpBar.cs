/*
 * Shows health as a sprite whose x scale shrinks in proportion to remaining health. It also keeps
 * itself drawn one sorting step above its parent's sprite.
 */
using UnityEngine;
using System.Collections;

public class HpBar : MonoBehaviour {

	private float hp;
	private float chp;

	private float cScaleX;

	private void Start() {
		// wait1 re-queues itself after every 0.1 s wait, so the sorting order is refreshed for the
		// object's whole life.
		StartCoroutine ("wait1");
		this.cScaleX = this.transform.localScale.x;
	}

	private IEnumerator wait1() {
		yield return new WaitForSeconds(0.1f);
		StartCoroutine ("wait1");
		this.GetComponent<SpriteRenderer> ().sortingOrder = this.transform.parent.GetComponent<SpriteRenderer> ().sortingOrder + 1;
	}

	private void setupHp(float thp) {
		hp = thp;
		chp = this.hp;
	}

	private void Update() {

	}

	private void hpChange(float changevalue) {
		
		chp = chp+changevalue;

		chp = Mathf.Min(chp, hp);
		chp = Mathf.Clamp (0, chp, hp);

		float newX = 0.0f;
		if (hp != 0.0f) {
			// E.g. chp 40 of hp 80 with cScaleX 2 gives x scale 1; with hp 0 the bar collapses to
			// 0.
			newX = chp / hp * cScaleX;
		}
		transform.localScale= new Vector3 (newX, transform.localScale.y, 1.0f);
	}
}
