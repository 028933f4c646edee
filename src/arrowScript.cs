/*
 * Flies a fired arrow either by physics or by a straight tween, keeps its sprite pointed along its
 * path, and hurts up to three enemies before it lands. showArrow picks the flight mode. Once the
 * arrow is grounded it stops hitting, and its collider is disabled.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class arrowScript : MonoBehaviour {
	Rigidbody2D rig; 
	GameObject groundhigh; 
	float groundhighy;
	GameObject dust;
	public Vector3 lastPosition=Vector3.zero;
	Vector3 speed;
	int n=0;
	public AudioSource soundOnGround;
	public AudioSource soundHit;
	bool onGround;
	Tweener myMove;
	bool isUsed;
	int nHit=1;

	// 箭射出的类型
	int arrowType = 1001; 

	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
		rig = GetComponent<Rigidbody2D>();
		dust = GameObject.Find("dustori");
        // Each enemy touched uses up one hit, so the arrow can damage three enemies.
        nHit = 3;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		n++;
		// The first frames are skipped and heading is then taken from the per-step movement;
		// 180 flips the sprite to face its travel.
		if(n>3 && !rig.isKinematic && !onGround)
		{
			speed = transform.position - lastPosition;
			lastPosition = transform.position;
			transform.eulerAngles = new Vector3(0, 0, 180+Mathf.Atan2(speed.y, speed.x)*Mathf.Rad2Deg);
		}
		if(onGround)
		{
			GetComponent<BoxCollider2D>().enabled=false;
		}
	}

	public void showArrow(Vector3 desP, float DesAngle){
		rig = GetComponent<Rigidbody2D>();
		StartCoroutine("wait1");
		groundhigh = GameObject.Find("groundhigh");
		groundhighy = groundhigh.transform.position.y;
		Vector3 newdesP = new Vector3(desP.x, desP.y, 0);
		if(desP.y > groundhighy){
			// A target above the ground height is pushed 100 units further along the same line, so
			// the arrow keeps flying past it instead of stopping in midair.
			newdesP = desP+(desP-transform.position).normalized*100;
			newdesP = new Vector3(newdesP.x, newdesP.y, 0);
		}
		// Dividing the distance by 30 gives a constant tween speed of 30 units per second.
		float ti = Vector3.Distance(transform.position, newdesP)/30;
		if(desP.x > transform.position.x-4 && DesAngle< 0){
			rig.isKinematic = false;

			
			// For an angle of -30 degrees, tan is about -0.577, so yf is about 462, inside the
			// ±500 clamp, and the x force is about -866.
			float yf = -800*Mathf.Tan(DesAngle * Mathf.Deg2Rad);
			yf = Mathf.Clamp(yf, -500, 500);
			rig.AddForce(new Vector2(-1000*Mathf.Cos(DesAngle * Mathf.Deg2Rad), yf));
		}else{
			
			myMove = transform.DOMove(newdesP, ti).SetEase(Ease.Linear).OnComplete(shootover);
		}
		transform.eulerAngles = new Vector3(0, 0, DesAngle);
	}

	void shootover(){
		onGround = true;
		GameObject dustEffect = Instantiate(dust, transform.position, Quaternion.identity);
		Destroy(dustEffect , 2f);
		soundOnGround.Play();
	}
	
	IEnumerator wait1(){
		yield return new WaitForSeconds(0.05f);
		GetComponent<SpriteRenderer>().enabled = true;
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(onGround) return;
		if(collider.tag == "enemy" && nHit>0){

            // 穿甲多次击中后会失效
            collider.SendMessage("hurtByWeapon", arrowType, SendMessageOptions.DontRequireReceiver);
			
			isUsed = true;
			nHit--;
			soundHit.Play();
			
		}
	}
}
