/*
 * Forwards animation calls from a child object to its parent enemy.
 */
using UnityEngine;
	
	public class EnemyAni : MonoBehaviour {
		
		public void attack(){
			transform.parent.GetComponent<EnemyBase>().attack();
		}
		
		public void attackEx(){
			transform.parent.SendMessage("attackEX");
		}
	}
