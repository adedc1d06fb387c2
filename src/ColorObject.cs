/*
 * Records which numbered Decision trigger a colour piece overlaps, with 0 meaning none, for
 * ColorPazzle to read on release.
 */
using UnityEngine;

public class ColorObject : MonoBehaviour {
	public int collisionNo;

	void Start () {
	
	}
	
	void OnEnable()
	{
		// 判定
		collisionNo=0;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(col.gameObject.name.Contains("Decision")){
			collisionNo=int.Parse(col.gameObject.name.Substring ("Decision".Length));
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		collisionNo=0;
	}
}
