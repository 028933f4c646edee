/*
 * Drives a small eye enemy that lunges left to strike the wall object "wallhitarea", then drifts
 * back. attackEX runs the lunge, and sendDamage fires when the lunge arrives. An eye named
 * "cureEye" sends "cure" with -2 to "boss_eye" on every update while alive, and sends "cureDie" to
 * it when it dies. Death cancels any running lunge, drops and flips the sprite, squashes it, then
 * fades it out.
 */
using UnityEngine;
using System;
using DG.Tweening;

	public class Boss_EyeSmall : EnemyBase {
		GameObject boss_eye = null;
		GameObject wall;
		DG.Tweening.Sequence seqattack;
		/// <summary>
		/// Vector3.zero marks "not yet recorded". The first attack stores the position, so later
		/// lunges always start from and return to that spot, even if one begins mid-return.
		/// </summary>
		Vector3 startPos1 = Vector3.zero;
		
		public Boss_EyeSmall():base(){}
		
		protected override void initOther(DefineMonster _info){
			base.initOther (_info);
			// Float Random.Range includes both ends, so the detection distance falls between 0.3
			// and 0.8.
			detectDis = UnityEngine.Random.Range (0.3f, 0.8f);
			attackSFX = string.Empty;
			
			wall = GameObject.Find ("wallhitarea");
		}
		
			protected override void otherUpdate()
		{
			base.otherUpdate ();
			if (("cureEye" == name)&&(!isDead)) {
				// The boss_eye lookup is cached after the first successful Find.
				if (boss_eye == null) {
					boss_eye = GameObject.Find ("boss_eye");
				}
				if (boss_eye != null) {
					boss_eye.SendMessage("cure",-2,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
			
		
		public void attackEX(){
			seqattack = DG.Tweening.DOTween.Sequence ();
			if (startPos1 == Vector3.zero) {
				startPos1 = transform.position;
			}
			float fToX = 1.5f;
			// With startPos1.x = 4, the eye reaches x = 2.5 in 0.5s and deals damage there, then
			// takes 2s to glide back to 4.
			seqattack.Append (transform.DOMoveX (startPos1.x-fToX, 0.5f, false).OnComplete(sendDamage));
			seqattack.Append (transform.DOMoveX (startPos1.x, 2f, false));
			seqattack.Play ();
			
		}

		public override void dieAnimEX ()
		{
			// Stops a pending lunge so it cannot move the eye or deal damage during the death
			// animation.
			seqattack.Kill ();
			canAttack = false;
			DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence ();
			transform.DOMoveY (transform.position.y - 1, 0.5f);
			// dead starts the 1s fade only after the 0.2s flip completes.
			transform.DORotate (new Vector3 (0, 0, 180), 0.2f, true).OnComplete (dead);
			seq.Append (transform.DOScaleY (transform.localScale.y * 1.3f, 0.2f));
			// localScale.y is read when the sequence is built, so this returns the sprite to its
			// pre-stretch height.
			seq.Append (transform.DOScaleY (transform.localScale.y * 1, 0.2f));
			seq.Play();
			if (("cureEye" == name)) {
				if (boss_eye == null) {
					boss_eye = GameObject.Find ("boss_eye");
				}
				if (boss_eye != null) {
					boss_eye.SendMessage("cureDie");
				}
			}
		}

		void dead() {
			GetComponent<SpriteRenderer>().DOFade (0, 1);
		}

		void sendDamage(){
			TDGameManager.getInstance().playSfx("hit1");
			// The wall receives damage and the hit position packed into one float array.
			float[] param ={damage,transform.position.x,transform.position.y};
			wall.SendMessage ("hurt", param,SendMessageOptions.DontRequireReceiver);
			TDGameManager.getInstance().playSfx(attackSFX);
		}
	}
