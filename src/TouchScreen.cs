/*
 * Drives the hero's aiming and automatic shooting. A released or dragged touch that lands on a
 * collider updates the aim angle, the hero's aim animation and the aimer position, unless it is
 * too low on screen. One coroutine fires the current arrow template toward the last aim point, at
 * a rate taken from the attack speed skill table. Another coroutine counts elapsed seconds in
 * GameData. The touch handlers write the aim into shared fields, and the shooting loop reads them.
 */
using UnityEngine;
using System.Collections;

public class TouchScreen : MonoBehaviour {

	private GameObject hero;
	private Vector3 heroPos;
	private Animator heroAnim;
	private GameObject arrowOri1;
	private GameObject arrowOri2;
	private GameObject arrowOri3;
	private GameObject arrowOri4;
	private GameObject arrowOri;
	private GameObject aimer;
    private Vector3 arrowPos;
    private Vector3 arrowPosW;
	private Vector3 rposy;
	private Vector3 rposx;

	public AudioSource shootSound;

    private Vector3 touchPosWorld;
	private bool mouseDown = false;
	private float angle;
	private float angle2;
	private float angle3;
	private Vector3 touchPos;
	private Vector3 touchPos2;
	private Vector3 touchPos3;

	private TouchPhase touchPhase = TouchPhase.Ended;
	void Start () {
		// Scales the orthographic size to the screen: at 750 by 1334 pixels it gives 750/750 × 667
		// × 1.25 / 60 ≈ 13.9.
		Camera.main.orthographicSize = (750f/Screen.width)*(Screen.height/2f)*1.25f/60f;

		hero = GameObject.Find ("hero");
		heroPos = Camera.main.WorldToScreenPoint (hero.transform.position);
		heroAnim = hero.GetComponent<Animator> ();
		arrowOri1 = GameObject.Find ("1001Ori");
		arrowOri2 = GameObject.Find ("1002Ori");
		arrowOri3 = GameObject.Find ("1003Ori");
		arrowOri4 = GameObject.Find ("1004Ori");
		arrowOri = arrowOri1;
        arrowPos = hero.transform.Find("arrowpos").transform.position;
        // Screen position of the arrow spawn point, captured once here and used as the origin for
        // every aim angle.
        arrowPosW = Camera.main.WorldToScreenPoint(arrowPos);
		aimer = GameObject.Find ("aimer");

		StartCoroutine("shoot");
		StartCoroutine("ticker");

		rposx = Camera.main.WorldToScreenPoint(GameObject.Find ("rpos").transform.position);
		// The screen y of slot1, divided by 1.5, is the lowest touch height the aim handlers
		// accept.
		rposy = Camera.main.WorldToScreenPoint(GameObject.Find ("slot1").transform.position);
	}



	void Update () {

        if (InputHelper.GetTouches().Count > 0)
        {
            if (InputHelper.GetTouches()[0].phase == touchPhase)
            {

                touchPosWorld = Camera.main.ScreenToWorldPoint(InputHelper.GetTouches()[0].position);
                Vector2 touchPosWorld2D = new Vector2(touchPosWorld.x, touchPosWorld.y);
                RaycastHit2D hitInformation = Physics2D.Raycast(touchPosWorld2D, Camera.main.transform.forward);
                if (hitInformation.collider != null)
                {
                    On_SimpleTap(new Vector2(InputHelper.GetTouches()[0].position.x, InputHelper.GetTouches()[0].position.y));
                }
            }
        }

        // A dragged touch keeps updating the aim while the finger moves.
        if (InputHelper.GetTouches().Count > 0)
        {
            if (InputHelper.GetTouches()[0].phase == TouchPhase.Moved)
            {

                touchPosWorld = Camera.main.ScreenToWorldPoint(InputHelper.GetTouches()[0].position);
                Vector2 touchPosWorld2D = new Vector2(touchPosWorld.x, touchPosWorld.y);
                RaycastHit2D hitInformation = Physics2D.Raycast(touchPosWorld2D, Camera.main.transform.forward);
                if (hitInformation.collider != null)
                {
                    HandleOn_TouchDown(new Vector2(InputHelper.GetTouches()[0].position.x, InputHelper.GetTouches()[0].position.y));
                }
            }
        }
    }

	void refreshArrow(){
		// Picks the arrow template for the current arrow type; any other value keeps the previous
		// template.
		switch (GameData.getInstance ().cArrowType) {
		case 1001:
			arrowOri = arrowOri1;
			break;
		case 1002:
			arrowOri = arrowOri2;
			break;
		case 1003:
			arrowOri = arrowOri3;
			break;
		case 1004:
			arrowOri = arrowOri4;
			break;
		}
	
	}

	IEnumerator ticker(){
		while (true) {
			yield return new WaitForSeconds (1f);
			GameData.getInstance().timeelaspe+=1;
		}
	}
	IEnumerator shoot(){
		while (true) {
			// Attack speed level 0 uses the level 1 wait plus 0.1 seconds, so it fires slightly
			// slower than level 1.
			int nAttackSpeedLevel = GameData.getInstance().upstates[0,2];
			float twait = 0;
			if (nAttackSpeedLevel > 0)
			{
				twait = Singleton<DBTableManager>.Instance.defineSkills[nAttackSpeedLevel].fAttackSpeedValue;
			}
			else
			{
				twait = Singleton<DBTableManager>.Instance.defineSkills[1].fAttackSpeedValue + 0.1f;
			}
			yield return new WaitForSeconds (twait);
			heroAnim.SetTrigger("shoot");
            // Arrows spawn at the position captured in Start, aim at the last touch point and are
            // destroyed after 3 seconds.
            GameObject tarrow = Instantiate(arrowOri, arrowPos, Quaternion.identity);
            tarrow.GetComponent<arrowScript>().showArrow(touchPos, 360f-angle+180f);
            DestroyObject(tarrow,3f);
			GameData.getInstance().nShoot += 1;
			shootSound.Play ();
		}
	}


	public void On_SimpleTap(Vector2 mousePos){
	
		if (mousePos.y < Mathf.Abs (rposy.y) / 1.5f) {
			return;
		}
		// Angle in degrees from the arrow origin to the touch. With the origin at (100, 200) and a
		// touch at (400, 500) it is atan(300 / -300) = -45, and shoot then passes 360 + 45 + 180 =
		// 585 as the arrow's rotation.
		angle = Mathf.Rad2Deg * Mathf.Atan ((mousePos.y - arrowPosW.y) / (arrowPosW.x-mousePos.x));
		heroAnim.SetFloat("aimAngle", angle);

		touchPos = mousePos;
		touchPos = Camera.main.ScreenToWorldPoint(touchPos);
		aimer.transform.position = new Vector3(touchPos.x, touchPos.y, 0);
		
		// The same angle and world point are worked out for spots 50 pixels above and below the
		// touch.
		angle2 = Mathf.Rad2Deg * Mathf.Atan ((mousePos.y+50-arrowPosW.y) / (arrowPosW.x-mousePos.x));
		
		touchPos2 = mousePos + new Vector2(0, 50);
		touchPos2 = Camera.main.ScreenToWorldPoint(touchPos2);
		
		
		angle3 = Mathf.Rad2Deg * Mathf.Atan ((mousePos.y-50-arrowPosW.y) / (arrowPosW.x-mousePos.x));
		
		touchPos3 = mousePos + new Vector2(0, -50);
		touchPos3 = Camera.main.ScreenToWorldPoint(touchPos3);
	}
	/// <summary>
	/// Runs the same aiming steps as On_SimpleTap, for dragged touches.
	/// </summary>
	public void HandleOn_TouchDown(Vector2 mousePos){

		if (mousePos.y < Mathf.Abs (rposy.y) / 1.5f) {
			return;
		}
		angle = Mathf.Rad2Deg * Mathf.Atan ((mousePos.y - arrowPosW.y) / (arrowPosW.x-mousePos.x));
		heroAnim.SetFloat("aimAngle", angle);

		touchPos = mousePos;
		touchPos = Camera.main.ScreenToWorldPoint(touchPos);
		aimer.transform.position = new Vector3(touchPos.x, touchPos.y, 0);
		
		angle2 = Mathf.Rad2Deg * Mathf.Atan ((mousePos.y+50-arrowPosW.y) / (arrowPosW.x-mousePos.x));
		
		touchPos2 = mousePos + new Vector2(0, 50);
		touchPos2 = Camera.main.ScreenToWorldPoint(touchPos2);
		
		
		angle3 = Mathf.Rad2Deg * Mathf.Atan ((mousePos.y-50-arrowPosW.y) / (arrowPosW.x-mousePos.x));
		
		touchPos3 = mousePos + new Vector2(0, -50);
		touchPos3 = Camera.main.ScreenToWorldPoint(touchPos3);



		
	}

	void over(){
		// Stops only the shooting loop; the ticker coroutine keeps counting.
		StopCoroutine("shoot");
	}
}
