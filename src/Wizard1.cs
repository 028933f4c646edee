using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Wizard1 : SurppoterBase {

	GameObject wbullet;
	protected override void initOther(DefineSurppoter _info )
	{
		base.initOther (_info);
		// Long detection radius makes this a ranged unit that attacks from about 5 units away.
		this.detectDis = Random.Range (5.0f, 5.5f);

		this.wbullet = GameObject.Find ("witherbullet");
	}

	public override void dieAnimEX()
	{
		StartCoroutine ("dead");
	}

	private IEnumerator dead() {
		yield return new WaitForSeconds(1.0f);
		this.GetComponent<SpriteRenderer> ().DOFade (0.0f, 1.0f);
	}

	/// <summary>
	/// Damage is dealt through this method, not on the attack trigger itself.
	/// </summary>
	public void attackEX() {
		this.attack ();
	}

	public override void moveUpdate() {
		if(this.target !=null)	 {
			float dirX = this.target.transform.position.x - this.transform.position.x;
			// A target straight above or below gives no horizontal step rather than 0 / 0.
			float signX = dirX == 0 ? 0 : dirX / Mathf.Abs (dirX);
			float dirY = this.target.transform.position.y - this.transform.position.y;
			float signY = dirY / Mathf.Abs (dirY);

			if (dirX < 0) {
				this.spriteRenderer.flipX = true;
			} else {
				this.spriteRenderer.flipX = false;
			}

			// Moves horizontally once the target is less than one step above or below; otherwise
			// closes the vertical gap first.
			if (Mathf.Abs (dirY) < this.speed) {
				transform.Translate (new Vector3 (signX * this.speed, 0.0f, 0.0f));
			} else {
				transform.Translate (new Vector3 (0.0f, signY * this.speed, 0.0f));
			}
		}
	}
}
