using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Monster that walks left and attacks the nearest "Player"-tagged collider ahead of it (the
/// wall's hit area or a hero); the mirror of SurppoterBase. Subclasses override the stats, attack and
/// death effects.
/// </summary>
public class EnemyBase : MonoBehaviour {

	public	SpriteRenderer		spriteRenderer;
	public	Animator			anim;
	public	Transform			center;

	public	int					nIndex;
	public	DefineMonster		info;

	protected float speed = 0.01f;
	protected float detectDis = 0.2f;
	protected float damage = 20.0f;

	protected float maxHp;
	protected float hp = 80.0f;

	protected float enemyDis;

	protected SpriteRenderer sp;
	protected GameObject shadow;
	protected SpriteRenderer shadowsp;

	// The target found by the last detect pass, or null.
	public	GameObject cEnemy;

	public bool canAttack = true;
	public bool canmove;

	protected int mode1 = 0;
	protected int mode2 = 0;

	protected int myorder = 0;

	protected string attackSFX = "hit1";

	public bool isFrozon;
	public bool isOver;
	protected bool isDead = false;
	protected bool invincible = false;

	protected float fDetectDelay = 0.3f;

	private HpText hpText;
	private GameObject bloodeffect;
	private GameObject esp;
	private GameObject frozong;
	private GameObject firesp;
	private GameObject onfired;
	private bool isOnFire;

	// In Awake, as Start only runs next frame and a monster hit before then already needs these.
	private void Awake() 
	{
		if (spriteRenderer == null) {
			spriteRenderer = GetComponent<SpriteRenderer> ();
		}
		if (anim == null) {
			anim = GetComponentInChildren<Animator> ();
		}
		sp = spriteRenderer;
		Transform tshadow = transform.Find ("shadow");
		if (tshadow != null) {
			shadow = tshadow.gameObject;
			shadowsp = shadow.GetComponent<SpriteRenderer> ();
		}
	}

	private void Start() 
	{
		myorder = 1000-(int)(transform.position.y*100);
		sp.sortingOrder = myorder;

		this.initOther (info);
		this.maxHp = this.hp;
		this.anim.speed *= Random.Range (1.0f, 1.1f);

		this.esp = GameObject.Find ("esp");
		bloodeffect = GameObject.Find ("bloodeffect");

		// After initOther, so HpBar's full length is the table hp.
		this.BroadcastMessage ("setupHp", this.hp, SendMessageOptions.DontRequireReceiver);
	}

	public	void	setInfo( DefineMonster _info )
	{
		info = _info;
	}

	protected	virtual	void	initOther( DefineMonster _info )
	{
		if (_info == null) {
			return;
		}
		info = _info;
		this.damage = info.attack;
		this.hp = info.hp;
		this.speed = info.speed;
	}

	private void FixedUpdate() 
	{
		if (this.sp != null) {
			myorder = 1000-(int)(transform.position.y*100);
			sp.sortingOrder = myorder;
		}
		// speed is units per fixed step, as for SurppoterBase.
		if (this.canmove && !isOver && !isFrozon && !isDead) {
			transform.Translate (new Vector3 (-this.speed, 0.0f, 0.0f));
		}
		this.otherUpdate ();
	}

	protected virtual void otherUpdate()
	{
	}

	/// <summary>
	/// Sent right after spawning, before Start; a spawned monster counts as an enemy from here on.
	/// </summary>
	public	virtual	void	startMove()
	{
		tag = "enemy";
		this.canmove = true;
		StartCoroutine ("detect");
	}

	/// <summary>
	/// Every fDetectDelay seconds until death: the nearest live "Player" collider within a circle of
	/// radius detectDis whose right edge touches the monster becomes cEnemy; with one there the
	/// monster stops and attacks, else it runs on.
	/// </summary>
	private IEnumerator detect()
	{
		while (true) {
			yield return new WaitForSeconds (this.fDetectDelay);

			this.cEnemy = null;
			float nearest = float.MaxValue;
			foreach (Collider2D col in Physics2D.OverlapCircleAll (transform.position - new Vector3 (detectDis, 0, 0), detectDis)) {
				if (col == null || col.tag != "Player") {
					continue;
				}
				SurppoterBase hero = col.GetComponent<SurppoterBase> ();
				if (hero != null && hero.getHp () <= 0) {
					continue;
				}
				float dis = (col.transform.position - transform.position).magnitude;
				if (dis < nearest) {
					nearest = dis;
					enemyDis = dis;
					this.cEnemy = col.gameObject;
				}
			}

			if (this.isOver) {
				continue;
			}
			if (this.cEnemy != null && this.canAttack) {
				// mode1 1 (the exploder) walks on into its target.
				this.canmove = this.mode1 == 1;
				this.anim.SetTrigger ("attack");
			} else {
				this.canmove = true;
				this.anim.SetTrigger ("run");
			}
		}
	}

	/// <summary>
	/// Reached from the attack clip through EnemyAni: damage and hit point go to the target.
	/// </summary>
	public virtual	void	attack() {
		if (this.cEnemy != null && this.damage > 0 && !this.isDead) {
			float[] hurts = { damage, transform.position.x, transform.position.y };
			this.cEnemy.SendMessage ("hurt", hurts, SendMessageOptions.DontRequireReceiver);
			TDGameManager.getInstance ().playSfx (this.attackSFX);
		}
	}

	public float getHp() {
		return hp;
	}

	/// <summary>
	/// Takes the damage off hp and the hp lost off the stage's enemy total; ignored after death or
	/// while invincible.
	/// </summary>
	public void hurt(float damage) {
		if (this.isDead || this.invincible)
			return;

		GameData.getInstance ().enemyHP -= Mathf.Min (damage, hp);
		hp -= damage;

		if (this.hpText == null) {
			this.hpText = GameObject.Find ("HpText").GetComponent<HpText> ();
		}
		GameObject go = this.hpText.spawnText (this.transform.position, (int)damage);
		Destroy (go, 0.2f);

		if (damage > 0) {
			if (this.bloodeffect == null) {
				this.bloodeffect = GameObject.Find ("bloodeffect");
			}
			GameObject xueliang = Instantiate (bloodeffect, this.transform.position + new Vector3 (0, 0.2f, 0), Quaternion.identity);
			Destroy (xueliang, 1f);
			xueliang.transform.parent = this.gameObject.transform;
			xueliang.GetComponent<SpriteRenderer> ().sortingOrder = this.myorder + 1;
		}

		if (hp <= 0) {
			this.die ();
			this.dieAnim ();
			StopCoroutine ("detect");
			// Untagged after dieAnimEX (Bat checks the tag there), so checkwin's count leaves it out.
			tag = "Untagged";
			Destroy (this.gameObject, 2.0f);
		}

		this.transform.BroadcastMessage ("hpChange", -damage, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Rewards from the table row, raised by the gold and exp bonus skills, then the win check.
	/// </summary>
	private void die() {
		GameData gd = GameData.getInstance ();
		if (info != null) {
			Dictionary<int, DefineSkill> skills = Singleton<DBTableManager>.Instance.defineSkills;
			float coin = info.rewardCoin;
			float exp = info.rewardExp;
			if (gd.upstates [2, 2] > 0) {
				coin += coin * skills [gd.upstates [2, 2]].fGoldBonusValue;
			}
			if (gd.upstates [2, 1] > 0) {
				exp += exp * skills [gd.upstates [2, 1]].fExpBonusValue;
			}
			gd.levelGold += (int)coin;
			gd.levelExp += exp;
			gd.unitScore += info.rewardScore;
		}
		gd.enemyKilled++;
		GameObject.Find ("wallhitarea").SendMessage ("checkwin", SendMessageOptions.DontRequireReceiver);
	}

	private void dieAnim() {
		this.isDead = true;
		this.anim.SetTrigger ("die");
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
		transform.DORotate (new Vector3 (0, 0, 0), 0.2f, RotateMode.Fast);
	}

	/// <summary>
	/// Subtracts tdamage from hp, so a negative value heals, up to maxHp.
	/// </summary>
	public void cure(int tdamage) {
		if (this.isDead)
			return;
		float oldHp = hp;
		hp = Mathf.Min (hp - tdamage, maxHp);
		this.transform.BroadcastMessage ("hpChange", hp - oldHp, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Damage by weapon id: 1001 every arrow (attack power skill, raised by the chosen arrow's
	/// bonus skill; the fire arrow also sets the monster on fire), 88 a burn tick (the fire-arrow
	/// part of the arrow damage), 2002/2102 ice, 2003/2103 fire and 2004/2104 lightning spells at
	/// the slot's level.
	/// </summary>
	public void hurtByWeapon(int weaponType) {
		GameData gd = GameData.getInstance ();
		Dictionary<int, DefineSkill> skills = Singleton<DBTableManager>.Instance.defineSkills;
		float fdamage = 0;
		switch (weaponType) {
		case 1001:
			fdamage = skills [Mathf.Max (gd.upstates [0, 1], 1)].nAttackPowerValue;
			float bonus = 0;
			if (gd.cArrowType == 1002 && gd.upstates [1, 0] > 0) {
				bonus = skills [gd.upstates [1, 0]].fIceArrowValue;
			} else if (gd.cArrowType == 1003 && gd.upstates [1, 1] > 0) {
				bonus = skills [gd.upstates [1, 1]].fLightingArrowValue;
			} else if (gd.cArrowType == 1004 && gd.upstates [1, 2] > 0) {
				bonus = skills [gd.upstates [1, 2]].fFireArrowValue;
				this.fired ();
			}
			fdamage += fdamage * bonus;
			break;
		case 88:
			fdamage = skills [Mathf.Max (gd.upstates [0, 1], 1)].nAttackPowerValue * skills [gd.upstates [1, 2]].fFireArrowValue;
			break;
		case 2002:
		case 2102:
			fdamage = skills [Mathf.Max (gd.cMagic1, 1)].nIceMagicDamage;
			break;
		case 2003:
		case 2103:
			fdamage = skills [Mathf.Max (gd.cMagic2, 1)].nFireMagicDamage;
			break;
		case 2004:
		case 2104:
			fdamage = skills [Mathf.Max (gd.cMagic3, 1)].nLightingMagicDamage;
			break;
		default:
			return;
		}
		this.hurt (fdamage);
	}

	/// <summary>
	/// As SurppoterBase.frozon: halts the animation and moving under an ice overlay for 5 s (3 s at
	/// ice spell level 1).
	/// </summary>
	private void frozon() {
		this.anim.speed = 0;

		if (this.isDead || this.isFrozon)
			return;

		if (esp == null) {
			esp = GameObject.Find ("esp");
		}
		frozong = Instantiate (esp, this.transform.position, Quaternion.identity);
		SpriteRenderer esprender = frozong.GetComponent<SpriteRenderer> ();
		esprender.sprite = sp.sprite;
		esprender.sortingOrder = sp.sortingOrder + 1;
		esprender.color = new Color (0, 1, 1, 0.3f);
		frozong.transform.localScale = this.transform.localScale * 1.1f;
		frozong.transform.parent = this.transform;

		this.isFrozon = true;
		StartCoroutine ("unfrozon");
	}

	private IEnumerator unfrozon() {
		int ftime = 5;
		if (GameData.getInstance ().cMagic1 == 1) {
			ftime = 3;
		}
		yield return new WaitForSeconds (ftime);
		this.isFrozon = false;
		if (this.frozong != null) {
			Destroy (this.frozong);
		}
		this.anim.speed = 1;
	}

	/// <summary>
	/// As SurppoterBase.fired: a burning clone of "magic_fire_small" on the monster for 5 s; it hurts
	/// its parent with weapon 88.
	/// </summary>
	private void fired() {
		if (this.isDead || this.isOnFire)
			return;

		if (firesp == null) {
			firesp = GameObject.Find ("magic_fire_small");
		}
		onfired = Instantiate (firesp, this.transform.position + new Vector3 (Random.Range (-0.1f, 0.1f), Random.Range (0.0f, 0.1f), 0f), Quaternion.identity);
		onfired.GetComponent<FireMagicsmall> ().enabled = true;
		SpriteRenderer esprender = onfired.GetComponent<SpriteRenderer> ();
		esprender.sprite = sp.sprite;
		esprender.sortingOrder = sp.sortingOrder + 1;
		onfired.transform.parent = this.transform;
		onfired.GetComponent<FireMagicsmall> ().play ();

		this.isOnFire = true;
		StartCoroutine ("unfired");
	}

	private IEnumerator unfired() {
		yield return new WaitForSeconds (5);
		this.isOnFire = false;
		if (this.onfired != null) {
			Destroy (this.onfired);
		}
	}
}
