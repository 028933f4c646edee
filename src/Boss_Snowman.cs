/*
 * Runs a snowman boss whose actions are picked one at a time through bossState. A value of 0 means
 * free, 1 is throwing, 2 is rushing, and 3 or 4 is resting. Once attackEX sees a target,
 * ready2attack stays set, and otherUpdate calls playSepcial every frame, but a new action is only
 * chosen when bossState is 0. Each action's coroutine or tween callback sets bossState back to 0,
 * and clean aborts throws and rushes at once. On death it sends "hurt" 9999 to every
 * "enemy"-tagged object, tells the wall "gameWin", and fades out.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

	public class Boss_Snowman : EnemyBase {
		GameObject stoneSnow = null;
		private GameObject particleHeal;
		private SpriteRenderer myballsp;
		bool ready2attack = false;
		int nSapwn = 0;
		int spawnStunHp = 100;
		int nThrowGuy = 2;
		public Boss_Snowman():base(){}
		float chp;
		int bossState = 0;
		DG.Tweening.Tweener moving;
		DG.Tweening.Sequence rushseq;
		DG.Tweening.Tweener fader1;
		DG.Tweening.Tweener fader2;
		
		protected override void initOther(DefineMonster _info){
			base.initOther (_info);
			detectDis = 7f;
			attackSFX = string.Empty;
			tag = "enemy";
			startMove ();
			nSapwn = 0;
			maxHp = hp;
			mode1 = 22;
			stoneSnow = GameObject.Find ("snowballsmall");
			// The "myball" child sprite is the rolling-ball form. It is faded in against sp during
			// a rush and out again afterwards.
			myballsp = transform.Find("myball").GetComponent<SpriteRenderer>();
		}
		
		public void attackEX(){
			if (cEnemy != null) {
				ready2attack = true;
			}
		}

		public override void dieAnimEX ()
		{
			base.dieAnimEX ();
			dead ();
		}

		void dead(){
			clean ();
			GameObject[] enemys = GameObject.FindGameObjectsWithTag("enemy");
			foreach(GameObject enemy in enemys){
				enemy.SendMessage("hurt",9999);
			}
			MonoBehaviour.print("win");
			GameObject.Find("wallhitarea").SendMessage("gameWin");
			GetComponent<SpriteRenderer>().DOFade (0, 1);
			StopAllCoroutines ();
		}

		void playSepcial(){
			if (isDead) {
				return;
			}
			if (0 == bossState) {
				// Integer Range excludes the maximum, so it yields 1 to 4. A 1 throws, a 2 rushes,
				// and 3 or 4 both rest, giving rest half the odds.
				int state = UnityEngine.Random.Range (1, 5);
				switch (state) {
				case 1:
					nThrowGuy = 2;
					StartCoroutine ("throwSnowBall");
					anim.SetTrigger ("throw");
					bossState = state;
					break;
				case 2:
					// While the rush is cooling down nothing is started and bossState stays 0, so
					// the next frame rolls again.
					if (!rushCooling) {
						coolRush();
					anim.SetTrigger ("revwalk");
					// Walks 3 units right over 3s at constant speed before calling rollRush.
					moving = (transform.DOMoveX (transform.position.x+3, 3f, false)).SetEase (Ease.Linear).OnComplete (rollRush);
					bossState = state;
					}
					break;
				default:
					StartCoroutine("rest");
					bossState = state;
					break;
				}
			}
		}
		bool rushCooling = false;
		void coolRush(){
			rushCooling = true;
			// The rush becomes available again 20 seconds after it starts.
			StartCoroutine ("recoverrush");
		}
		IEnumerator recoverrush(){
			yield return new WaitForSeconds (20);
			rushCooling = false;
		}
		IEnumerator throwSnowBall(){
			// With nThrowGuy = 2, the trigger in playSepcial is followed by two more throws 5s
			// apart, and the state is freed after the last one.
			while (nThrowGuy > 0) {
				yield return new WaitForSeconds (5f);
				anim.SetTrigger ("throw");
				nThrowGuy--;
				if (nThrowGuy == 0) {
					bossState = 0;
				}
			}
		}
		public void throwSnow(){
			GameObject ball = Instantiate (stoneSnow, transform.position, Quaternion.identity);
			ball.SetActive (true);
			ball.GetComponent<stone_snow>().nSnowManIndex = nIndex + 10;
			ball.transform.Translate (0, 1, 0);
			ball.tag = "enemy";
			ball.GetComponent<Rigidbody2D>().isKinematic = false;
			// Integer Range gives -50 to 49, so the force is about -169 to -70 on x and 350 to 449
			// on y, which sends the ball up and to the left.
			ball.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector3(-120 - UnityEngine.Random.Range(-50,50),400+UnityEngine.Random.Range(-50,50),0), Vector3.left/10);
		}
		IEnumerator rest(){
			// An integer range, so the rest lasts 2 or 3 seconds.
			int nRestTime = UnityEngine.Random.Range (2, 4);
			yield return new WaitForSeconds (nRestTime);	
			bossState = 0;
			GameObject tzombie = GameObject.Find ("zombie");
			float toffsetY = UnityEngine.Random.Range(-1f,1f);
			// The spawned zombie lands 5 units right, within 1 unit up or down, and is then nudged
			// another 1 to 2 units right.
			GameObject tnewZombie = Instantiate(tzombie,transform.position + new Vector3(5,toffsetY,0),Quaternion.identity);
			tnewZombie.SendMessage ("startMove");
			tnewZombie.transform.Translate(UnityEngine.Random.Range(1f,2f),0,0);
		}
		
		protected override void otherUpdate ()
		{
			base.otherUpdate ();
			if (ready2attack) {
				playSepcial();
			}
			if (1 == bossState) {
				
			} else if (2 == bossState) {
				// Freezing during a rush cancels it and returns the boss to idle.
				if (isFrozon) {
					clean();
					anim.SetTrigger("idle");
				}
			}
		}

		void replaySepcial(){
			bossState = 0;
			canAttack = true;
		}

		void clean(){
			invincible =false;
			// Used on death and when frozen mid-rush. It also restores the normal sprite and
			// clears invincibility.
			rushseq.Kill ();
			moving.Kill ();
			StopCoroutine ("throwSnowBall");
			bossState = 0;
			fader1.Kill ();
			fader2.Kill ();
			sp.DOFade (1, 0.3f);
			myballsp.DOFade(0,0.3f);
		}
		/// <summary>
		/// Ends the back-off walk: as an invincible rolling ball the boss rushes at its target
		/// (rushHurt hits it), walks back to here, then rushOver.
		/// </summary>
		void rollRush () {
			invincible = true;
			fader1 = sp.DOFade (0, 0.3f);
			fader2 = myballsp.DOFade (1, 0.3f);
			// Without a current target, the boss rolls at the wall object instead.
			GameObject target = cEnemy != null ? cEnemy : GameObject.Find ("wallhitarea");
			rushseq = DOTween.Sequence ();
			rushseq.Append (transform.DOMoveX (target.transform.position.x, 1f, false).SetEase (Ease.Linear).OnComplete (rushHurt));
			// transform.position.x is read before the sequence runs, so the return leg ends at the
			// spot where the back-off walk stopped.
			rushseq.Append (transform.DOMoveX (transform.position.x, 3f, false).SetEase (Ease.Linear));
			rushseq.OnComplete (rushOver);
			rushseq.Play ();
		}
		void rushHurt () {
			anim.SetTrigger("revwalk");
			myballsp.DOFade(0,0.3f);
			sp.DOFade (1, 0.3f);
			float[] param ={damage,transform.position.x,transform.position.y};

			TDGameManager.getInstance().playSfx ("hithard");
			cEnemy.SendMessage ("hurt", param, SendMessageOptions.DontRequireReceiver);
			TDGameManager.getInstance().playSfx (attackSFX);
			
			// Invincibility covers only the outbound roll, not the 3s walk back.
			invincible = false;
		}
		void rushOver(){
			
			anim.SetTrigger ("idle"); 
			// Frees the boss to pick its next action.
			bossState = 0;
		}
	}
