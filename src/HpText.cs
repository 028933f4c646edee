/*
 * Clones its own GameObject as a floating number 0.2 units above a world position, with the same
 * parent and scale. The clone then pops to double size and back over 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HpText : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public	GameObject		spawnText(Vector3 pos, int num){
		GameObject obj = Instantiate(gameObject, new Vector3(pos.x ,pos.y + 0.2f,0),Quaternion.identity);
		obj.GetComponent<Text>().text = num.ToString();

		obj.transform.parent = this.transform.parent;

		obj.transform.localScale = this.transform.localScale;
		RectTransform rect = obj.GetComponent<RectTransform>();
		Vector3 posTemp = rect.localPosition;
		rect.localPosition = new Vector3(posTemp.x, posTemp.y, 0f);

        Sequence seq = DOTween.Sequence();
        // SetEase is chained on the Sequence returned by Append, so it eases the whole sequence.
        seq.Append(rect.DOScale(new Vector3(2f, 2f, 1f), 0.1f)).SetEase(Ease.OutQuart);
        seq.Append(rect.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
        seq.Play();

		return obj;
	}
}
