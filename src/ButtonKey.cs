/*
 * Runs a twelve-button pattern puzzle. Pressing a push_ collider lights the matching button
 * sprite, and every release checks whether exactly the required set is lit. Within this class only
 * OnEnable turns buttons off again, so a wrong press is undone only when the puzzle is re-enabled.
 */
using UnityEngine;

public class ButtonKey : MonoBehaviour
{	
	private Vector3 firstTapPoint;
	public Camera camera;
	public P02_01 p02;
	/// <summary>
	/// Index i holds the sprite for the collider named push_(i+1).
	/// </summary>
	public GameObject[] button=new GameObject[12];

	//------

	void Awake()
	{
    }
	

	void Update()
	{
        // Input is ignored unless both global touch switches are on.
        if (!ItemBehaviour.TouchEnable)
        {
            return;
        }
        if (!DataManager.AllTouchEnable)
		{
			return;
		}

		if (Input.GetMouseButtonDown (0)) {
			LeftClick();
		}
		if (Input.GetMouseButton (0)) {
			LeftDrag();
		}
		if (Input.GetMouseButtonUp (0)) {
			LeftUp();
		}
	}


	public void OnEnable(){
		// ボタンはすべてオフ
		for (int i=0; i<12; i++) {
			button[i].GetComponent<SpriteRenderer>().enabled=false;
		}
	}

	void LeftClick(){
		/*** クリックした時(下方向) ***/
		// ついでにその時のマウスのXY軸を記録
		Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));
		firstTapPoint = pos;
		Collider2D[] cols = Physics2D.OverlapPointAll (target);
		foreach(Collider2D collider2d in cols)
		{
			if (collider2d.gameObject.name.Contains ("push_")) {
				// Reads the number after the five-character push_ prefix; e.g. push_7 gives 7,
				// which lights button[6].
				int num = int.Parse(collider2d.gameObject.name.Substring(5));
				if(!button[num-1].GetComponent<SpriteRenderer>().enabled){
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Stamp);
					button[num-1].GetComponent<SpriteRenderer>().enabled=true; 
                    // Returning after lighting one button means a single press lights at most one.
                    return;
				}
			//もどるボタン
			}else if(collider2d.name == "Close"){
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
				p02.closePazzle(2);
            }
        }
    }

	void LeftDrag(){
		/*** クリックしたまま移動した時（横方向） ***/
		Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));
	}

	void LeftUp() {
		/*** マウスを離した時(下方向) ***/
		Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (pos);
		firstTapPoint=new Vector3(0,0,0);
		// The check runs on every release, whether or not a button was pressed.
		checkClear();
	}

	void checkClear(){
		// Solved only when buttons 1, 3, 5, 7, 11 and 12 are lit and the other six are dark.
		if (button [0].GetComponent<SpriteRenderer> ().enabled == true
		    && button [1].GetComponent<SpriteRenderer> ().enabled == false
		    && button [2].GetComponent<SpriteRenderer> ().enabled == true
		    && button [3].GetComponent<SpriteRenderer> ().enabled == false
		    && button [4].GetComponent<SpriteRenderer> ().enabled == true
		    && button [5].GetComponent<SpriteRenderer> ().enabled == false
		    && button [6].GetComponent<SpriteRenderer> ().enabled == true
		    && button [7].GetComponent<SpriteRenderer> ().enabled == false
		    && button [8].GetComponent<SpriteRenderer> ().enabled == false
		    && button [9].GetComponent<SpriteRenderer> ().enabled == false
		    && button [10].GetComponent<SpriteRenderer> ().enabled == true
		    && button [11].GetComponent<SpriteRenderer> ().enabled == true) {
            Stage02.changeProgressFlag (DataManager.ProgressFlag.OpenSafeLock, true);
            ItemBehaviour.displayClear (2);
        }
	}
}
