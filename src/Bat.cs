/*
 * A flying enemy that throws physics-driven acid stones at the player and dies with a bounce, flip
 * and fade. initOther takes the stone template from the scene once, Update narrows detection near
 * the right side, and attack clones that template.
 */
using UnityEngine;
using DG.Tweening;

public class Bat : EnemyBase {
	GameObject stone;
	float farDetectDis;
	protected override void initOther(DefineMonster _info){
		base.initOther(_info);
		farDetectDis = 2f;
		attackSFX = "";
		stone = GameObject.Find("acidori");
	}
	
	void Update () {
		// Past x = 6 the detection range shrinks to 1; elsewhere it is the far range of 2.
		if(this.transform.position.x > 6){
			detectDis = 1;
		}else{
			detectDis = farDetectDis;
		}
		
	}
	
	// 攻击伤害
	public override void attack(){
		GameObject acidStone = Instantiate(stone, this.transform.position, Quaternion.identity);
		acidStone.GetComponent<stone_W>().init("Player", damage);
		acidStone.transform.Translate(0, 0.3f, 0);
		// Physics has to be switched on before the force below, since a kinematic body ignores
		// applied forces.
		acidStone.GetComponent<Rigidbody2D>().isKinematic = false;
		
		acidStone.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector3(-200, 200, 0), Vector3.right/10); //增加一个旋转速度
	}
	
	public override void dieAnimEX(){
		if(gameObject.tag == "enemy"){
			Sequence mySequence = DOTween.Sequence();
			transform.DOMoveY(this.transform.position.y - 1, 0.5f).SetEase(Ease.OutBounce);
			transform.DORotate(new Vector3(0, 0, 180), 0.2f, true).OnComplete(deadex);
			
			mySequence.Append(transform.DOScaleY(transform.localScale.y * 1.3f, 0.2f));
			mySequence.Append(transform.DOScaleY(transform.localScale.y *1f, 0.2f));
			mySequence.Play();
		}
	}
	void deadex(){
		GetComponent<SpriteRenderer>().DOFade(0, 1f);
	}
}
