/*
 * Runs an acid-spitting enemy. Copies tagged "enemy" play "appear" after 5 seconds. Each attackEX
 * spawns a clone of the scene object "acidori" aimed at "Player". On death the sprite fades out
 * after a one-second delay.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

	public class Chomper : EnemyBase {
		GameObject acid;

		public Chomper():base(){}

		protected override void initOther(DefineMonster _info){
			base.initOther (_info);
			detectDis = 10;
			
			if("enemy" == tag){
				StartCoroutine("wait5");
			}
			acid = GameObject.Find("acidori");
		}

		public override void dieAnimEX ()
		{
			StartCoroutine("deadex");
			
		}

		IEnumerator deadex(){
			yield return new WaitForSeconds(1f);
			GetComponent<SpriteRenderer>().DOFade (0, 1);
		}
		public void attackEX(){
			if (isDead) {
				return;
			}
			GameObject acidShot = Instantiate(acid,transform.position,Quaternion.identity);
			// The shot carries "Player" and this enemy's damage into stone_W.
			acidShot.GetComponent<stone_W>().init("Player",damage);
			// The shot always flies to the fixed world x of -9 in one second, wherever the target
			// stands.
			acidShot.transform.DOMoveX(-9f, 1.0f, false);
		}

		IEnumerator wait5(){
			
			yield return new WaitForSeconds (5f);
			anim.SetTrigger ("appear");
		}
		
	}
