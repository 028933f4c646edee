/*
 * Base behaviour for a player-side unit. After startMove, the detect coroutine repeatedly picks
 * the nearest live enemy left of x = 6 and sets target, canmove, canAttack and bIsBackMode;
 * FixedUpdate then moves the unit through moveUpdate. It triggers the attack animation when an
 * enemy lies inside its detect circle, and retreats when the target passes x = 6 or none remains
 * while it is past x = 5. Damage arrives through hurt, which reports hpChange to child components
 * and starts death handling at zero hp.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SurppoterBase : MonoBehaviour {

	public	AudioSource				attackSound;
	public	AudioSource				dieSound;

	/// <summary>
	/// Distance moved per FixedUpdate step; it is re-rolled from orgSpeed at 90 to 110 percent
	/// whenever the unit starts moving again.
	/// </summary>
	protected float speed = 0.01f;
	protected float orgSpeed = 0.01f;
	/// <summary>
	/// Serves both as the forward offset and as the radius of the attack overlap circle, so the
	/// circle's rear edge touches the unit's position.
	/// </summary>
	protected float detectDis = 0.2f;
	protected float damage = 20.0f;
	protected float hitoffsetX = 0.6f;
	protected float hitoffsetY = 0.0f;

	protected float maxHp;
	protected float hp = 80.0f;

	protected float enemyDis;
	/// <summary>
	/// A hit only counts when the enemy is farther than this; at 0, any enemy not at the exact same
	/// point qualifies.
	/// </summary>
	protected float detectDisMin = 0.0f;

	protected SpriteRenderer sp;
	protected GameObject shadow;
	public	GameObject target;

	public	SpriteRenderer		spriteRenderer;
	public	Animator			anim;

	protected GameObject panelTopBar;

	protected SpriteRenderer shadowsp;

	protected GameObject suppoterBase;

	private GameObject bloodeffect;
	private Animator bloodAnim;

	public bool canAttack = true;

	protected int mode1 = 0;
	protected int mode2 = 0;

	/// <summary>
	/// Sorting order from height, 1000 - y*100: y 2.5 gives 750, so units lower on screen draw in
	/// front.
	/// </summary>
	protected int myorder = 0;

	public bool bIsBackMode = false;
	private Color oriColor;
	private GameObject esp;
	private GameObject firesp;
	public bool canmove;

	public bool isFrozon;

	private int n = 0;

	public bool isOver;

	protected string attackSFX = "hit1";

	protected string startSFX = string.Empty;

	protected bool isDetectBack = false;

	protected bool invincible = false;

	/// <summary>
	/// Counts down each FixedUpdate; a flip is allowed only at 0 or less and then resets it to 1 s,
	/// stopping rapid turning.
	/// </summary>
	protected float fTurnDelay = 0.0f;

	protected float fDetectDelay = 0.3f;

	public float fBackTargetPos = 1.0f;

	private HpText hpText;

	protected DefineSurppoter	info;

	protected bool isDead = false;

	private GameObject frozong;

	private bool isOnFire;

	private GameObject onfired;

	private void Start() 
	{
		this.panelTopBar = GameObject.Find ("PanelTopBar");

        sp = spriteRenderer;
		myorder = 1000-(int)(transform.position.y*100);
		sp.sortingOrder = myorder;

		int n = Random.Range (1, 4);
		attackSFX = "hit"+n; 

		// initOther runs before the setupHp broadcast so child health bars receive info.hp;
		// setInfo must come before Start for info to apply.
		this.initOther (info);
		this.anim.speed *= Random.Range (1.0f, 1.1f);
		this.suppoterBase = GameObject.Find ("supporter");
		oriColor = sp.color;

		this.esp=GameObject.Find ("esp");
		this.firesp = GameObject.Find ("magic_fire_small");

		bloodeffect = GameObject.Find("bloodeffect");

		this.BroadcastMessage ("setupHp", this.hp);

		this.orgSpeed = this.speed;
	}

	public	void			setInfo( DefineSurppoter _info )
	{
		info =_info;
	}

	protected	virtual	void	initOther( DefineSurppoter _info  )
	{
		if (_info == null) {
			return;
		}
		info =_info;
		this.damage = info.attack;
		this.hp = info.hp;
		this.speed = info.speed;
	}

	private void FixedUpdate() 
	{
		if (transform.position.x < -8.0f) {
			Destroy(this.gameObject);
		}
		if (this.sp != null) {
			myorder = 1000-(int)(transform.position.y*100);
			sp.sortingOrder = myorder;
		}
		if (this.canmove || bIsBackMode) {

			if (isOver) {
				return;
			}

			if (isFrozon) {
				return;
			}

			this.moveUpdate();
		}

		fTurnDelay -= Time.fixedDeltaTime;
		this.otherUpdate ();
	}	

	public virtual	void	moveUpdate()
	{
		if (bIsBackMode) {
			// The goal keeps the unit's own y and z, so a retreat changes only x.
			Vector3 dis = new Vector3 (this.fBackTargetPos, this.transform.position.y, this.transform.position.z) - this.transform.position;

			float distance = dis.magnitude;
			Vector3 diss= dis.normalized;

			if (distance >= this.speed) {
				transform.Translate (new Vector3 (diss.x * this.speed, diss.y * this.speed, 0.0f));
				PlayRunAniAndSound ();
			} else {
				// Within one step of the goal, the unit stops, faces right and is free to move and
				// attack again.
				PlayIdleAniAndSound ();
				this.spriteRenderer.flipX = false;
				this.bIsBackMode = false;
				this.canAttack = true;
				this.canmove = true;
			}
		} else {
			if (target != null) {
				if (target.transform.position.x <= 6.0f ) {		
					Vector3 dis = target.transform.position - transform.position;

					float distance = dis.magnitude;
					Vector3 diss= dis.normalized;

					// Flips when facing away, the delay is spent and the target is over a step
					// off; steps when already facing it; otherwise idles. E.g. target to the left,
					// facing right, 0.4 s of delay left: it idles.
					if (diss.x < 0 && !this.spriteRenderer.flipX && fTurnDelay <= 0.0f && distance > speed) {
						this.spriteRenderer.flipX = true;
						fTurnDelay = 1.0f;
					} else if (diss.x > 0 && this.spriteRenderer.flipX && fTurnDelay <= 0.0f  && distance > speed) {
						this.spriteRenderer.flipX = false;
						fTurnDelay = 1.0f;
					} 
					else if ((diss.x > 0 && !this.spriteRenderer.flipX ) || (diss.x < 0 && this.spriteRenderer.flipX) ) {
						transform.Translate (new Vector3 (diss.x * this.speed, diss.y * this.speed, 0.0f));
					} else {
						this.PlayIdleAniAndSound();
					}
				} else {
					// A target past x = 6 sends the unit back to a random x between 4 and 4.9,
					// with attacking off.
					this.bIsBackMode = true;
					canAttack = false;
					canmove = true;
					this.fBackTargetPos = Random.Range (4.0f, 4.9f);

					PlayRunAniAndSound ();
				}
			}
		}
	}

	protected virtual void otherUpdate()
	{
	}

	public	virtual	void	startMove()
	{
		tag = "Player";

		myorder = 1000-(int)(transform.position.y*100);
		spriteRenderer.sortingOrder = myorder;

		if (!this.canmove) {
			this.speed = this.orgSpeed * Random.Range (0.9f, 1.1f);
		}

		this.canmove = true;

		StartCoroutine ("detect");
		StartCoroutine ("playStartSFX");
	}

	private IEnumerator playStartSFX()
	{
		yield return new WaitForSeconds (0.1f);
		TDGameManager.getInstance().playSfx (startSFX);
	}

	private IEnumerator detect()
	{
		while (true) {
			// Runs every fDetectDelay seconds until hurt stops it on death; target choice is
			// skipped while retreating.
			yield return new WaitForSeconds (this.fDetectDelay);

			if(!this.bIsBackMode)
			{
				EnemyBase[] enemys = FindObjectsOfType<EnemyBase>();

				// Cleared each pass; the nearest live enemy-tagged unit left of x = 6, measured to
				// EnemyBase.center, replaces it.
				this.target = null;

				foreach(EnemyBase e in enemys) {
					if(e.tag != "enemy")
						continue;
					
					if(e.gameObject.transform.position.x >= 6.0f) {
						continue;
					}

					if(e.getHp() <= 0.0f) {
						continue;
					}

					if(this.target == null) {
						this.target = e.gameObject;
						// The range check below then attacks, or moves on when out of reach.
						this.canAttack = true;
					} else {
						float oldDis = (this.target.GetComponent<EnemyBase>().center.position - this.transform.position).magnitude;
						float newDis = ((e.GetComponent<EnemyBase>().center.position)- this.transform.position).magnitude;

						if(newDis < oldDis) {
							this.target = e.gameObject;

							this.canAttack = true;

							if (!this.canmove) {
								this.speed = this.orgSpeed * Random.Range (0.9f, 1.1f);
							}

							this.canmove = true;
						}
					}
				}

				if(this.target == null) {
					this.canAttack = false;
					// With no target, a unit past x = 5 walks back, while one at or before it
					// idles in place.
					if(this.transform.position.x > 5.0f) {
						this.bIsBackMode = true;
						this.canmove = true;
						this.fBackTargetPos = Random.Range (3.0f, 2.0f);

						PlayRunAniAndSound ();
					} else {
						this.canmove = false;
						PlayIdleAniAndSound ();
					}
				}
			}

			if (canAttack && this.target != null && !this.bIsBackMode) {
				Collider2D[] hitObject = null;
				if(!this.sp.flipX) {
					hitObject = Physics2D.OverlapCircleAll(transform.position + new Vector3(detectDis,0,0),detectDis);
				}
				if(this.sp.flipX) {
					hitObject = Physics2D.OverlapCircleAll(transform.position + new Vector3(-detectDis,0,0),detectDis);
				}

				// Hits are sorted nearest first, so the loop picks the closest live enemy beyond
				// detectDisMin.
				System.Collections.Generic.List<GameObject> enemys=new System.Collections.Generic.List<GameObject>();
				foreach (Collider2D col in hitObject) {
					enemys.Add (col.gameObject);
				}
				//按与base之间的距离升序排序
				enemys.Sort(CompareCondition);

				GameObject goo=null;

				for (int i = 0; i < enemys.Count; i++) {
					GameObject obj = enemys [i].gameObject;
					if (obj != null && obj.tag == "enemy") {
						EnemyBase eb = obj.GetComponent<EnemyBase> ();
						if (eb.getHp () > 0) {
							GameObject go = obj.gameObject;
							enemyDis = ((transform.position) - go.transform.position).magnitude;
							if (Mathf.Abs (enemyDis) > detectDisMin) {		
								goo = go;		
								break;
							}
						}
					}
				} // end for

				if (!this.isOver) {
					// With an enemy in reach, the unit stops and plays the attack animation;
					// damage itself is dealt in attack().
					if (goo != null) {					
						canmove = false;
						PlayAttackAniAndSound ();
					} else {
						if (!this.canmove) {
							this.speed = this.orgSpeed * Random.Range (0.9f, 1.1f);
						}

						this.canmove = true;
						PlayRunAniAndSound ();
					}
				}


			}				
		}
	}

	protected	virtual	void		PlayAttackAniAndSound()
	{
		this.anim.SetTrigger ("attack");
	}
	protected	virtual	void		PlayDieAniAndSound()
	{
		this.anim.SetTrigger ("die");
	}
	protected	virtual	void		PlayRunAniAndSound()
	{
		this.anim.SetTrigger ("run");
	}
	protected	virtual	void		PlayIdleAniAndSound()
	{
		this.anim.SetTrigger ("idle");
	}

	/// <summary>
	/// hurts[0] is the damage, and the local variable hides the field. Steps: lower hp, show a
	/// number for 0.2 s, add blood for positive damage, handle death, then broadcast -damage to
	/// hpChange receivers.
	/// </summary>
	public void hurt(float[] hurts) {
		if (this.isDead)
			return;

		if (invincible)
			return;
		
		float damage = hurts[0];

		hp -= damage;

		if (this.hpText == null) {
			this.hpText = GameObject.Find ("HpText").GetComponent<HpText> ();
		}

		GameObject go = this.hpText.spawnText (this.transform.position, (int)damage);
		Destroy (go, 0.2f);

		if (damage > 0) {
			if(this.bloodeffect == null) {
				this.bloodeffect = GameObject.Find("bloodeffect").gameObject;
			}

			GameObject xueliang = Instantiate(bloodeffect, this.transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
			Destroy(xueliang,1f);
			xueliang.transform.parent = this.gameObject.transform;
			xueliang.GetComponent<SpriteRenderer>().sortingOrder = this.myorder + 1;
		}

		// Death notifies the top bar and sets isDead, so later hits are ignored. It then stops
		// detection and destroys the object after 2 s.
		if (hp <= 0) {
			this.die();

			dieAnim ();

			StopCoroutine("detect");
			Destroy(this.gameObject, 2.0f);
		}

		this.transform.BroadcastMessage("hpChange",-damage,SendMessageOptions.DontRequireReceiver);
	}
		
	/// <summary>
	/// Ignored when dead or while canAttack is off. hp changes by -tdamage, so a negative value
	/// raises it.
	/// </summary>
	public void cure( int tdamage) {
		if (this.isDead)
			return;
		
		if (!this.canAttack)
			return;
		
		float damage = tdamage;

		hp -= damage;

		this.transform.BroadcastMessage("hpChange",-damage,SendMessageOptions.DontRequireReceiver);
	}

	private void	dieAnim()
	{
		this.isDead = true;
		PlayDieAniAndSound ();
		this.canmove = false;
		if (frozong != null) {
			Destroy (this.frozong);
		}
		if (onfired != null) {
			Destroy (this.onfired);
		}
		this.dieAnimEX ();
	}

	public	virtual void	dieAnimEX()
	{
		// Rotates to zero over 0.2 s, then calls dead, which does nothing here.
		transform.DORotate (new Vector3(0, 0, 0), 0.2f, RotateMode.Fast).OnComplete(()=>dead());
	}

	private void dead() {
	}	

	public virtual	void	attack() {
		// Sends hurt with the field damage only when a target exists and damage is positive.
		if (this.target != null && this.damage>0) {			
			this.target.SendMessage ("hurt", this.damage, SendMessageOptions.DontRequireReceiver);
			TDGameManager.getInstance ().playSfx (this.attackSFX);
		}
	}
	
	public virtual	void	die() {
		if (this.panelTopBar != null) {
			this.panelTopBar.SendMessage ("refreshView");
		}
	}

	 /// <summary>
	 /// Nearer first; equal distances compare as 0.
	 /// </summary>
	 protected int CompareCondition(GameObject enemy1, GameObject enemy2)
    {
        float d1 = Vector3.Distance(transform.position, enemy1.transform.position);
        float d2 = Vector3.Distance(transform.position, enemy2.transform.position);
        if (d1 > d2)
        {
            return 1;
        }
        else if (d1 < d2)
        {
            return -1;
        }
        return 0;
    }

	public float getHp() {
		return hp;
	}

	/// <summary>
	/// Pauses animation first. If not dead or already frozen, it adds a cyan, 30 percent alpha copy
	/// of the sprite at 1.1 scale; isFrozon blocks movement meanwhile.
	/// </summary>
	private void frozon() {
		this.anim.speed = 0;

		if (this.isDead || this.isFrozon)
			return;

		frozong = Instantiate(esp, this.transform.position,Quaternion.identity);
		SpriteRenderer esprender = frozong.GetComponent<SpriteRenderer>();
		esprender.sprite = sp.sprite;
		esprender.sortingOrder = sp.sortingOrder + 1;
		esprender.color= new Color(0,1,1,0.3f);

		frozong.transform.localScale = this.transform.localScale*1.1f;

		frozong.transform.parent = this.transform;

		this.isFrozon = true;

		StartCoroutine ("unfrozon");
	}

	private IEnumerator unfrozon() {
		// Lasts 5 s, or 3 s when cMagic1 is 1; then animation speed returns to 1.
		int ftime = 5;
		if(GameData.getInstance().cMagic1 == 1) {
			ftime = 3;
		}

		yield return new WaitForSeconds(ftime);
		this.isFrozon = false;
		if (this.frozong != null) {
			Destroy(this.frozong);
		}

		this.anim.speed = 1;
	}

	/// <summary>
	/// isOnFire blocks a second overlay while one is active; unfired removes it after 5 s.
	/// </summary>
	private void fired() {
		if (this.isOnFire)
			return;

		onfired=Instantiate(firesp, 
									 this.transform.position + new Vector3(Random.Range(-0.1f,0.1f),Random.Range(0.0f,0.1f), 0f),
			Quaternion.identity);
		onfired.GetComponent<FireMagicsmall> ().enabled = true;
		SpriteRenderer esprender = onfired.GetComponent<SpriteRenderer>();
		esprender.sprite = sp.sprite;
		esprender.sortingOrder = sp.sortingOrder + 1;

		onfired.transform.parent = this.transform;

		onfired.GetComponent<FireMagicsmall>().play ();


		StartCoroutine ("unfired");

		this.isOnFire = true;
	}

	private IEnumerator unfired() {

		yield return new WaitForSeconds(5);

		this.isOnFire = false;
		if (this.onfired != null) {
			Destroy(this.onfired);
		}
	}
}
