/*
 * Lets the player swipe a three-page how-to scroll sideways, with a canvas signboard following it.
 * While the button is held, LeftDrag moves the scroll by the pointer's motion each frame. On
 * release, LeftUp clears touch, and Update then glides the scroll 0.5 units per frame in the last
 * swipe direction until it crosses the next page stop at 0, -5.65 or -11.3, where it snaps and
 * sets touch again. A new press also sets touch, so pressing cuts a glide short.
 */
using UnityEngine;

public class HowTo : MonoBehaviour
{
	private Vector3 firstTapPoint;						//フリックのタッチ開始座標。何回でも使いまわす（ベクトルの親）
	public Camera camera;
	private bool moveDirection;
	private Vector3 swipeStartPoint;
	private const float kScrollPerFrame = 0.5f;

	void Start(){
		// Language 0 keeps the Japanese signboard and hides the English one; any other value keeps
		// the English one.
		if (DataManager.Language == 0) {
			GameObject.Find ("Canvas").transform.FindChild ("Signboard/English").gameObject.SetActive (false);
		} else {
			GameObject.Find ("Canvas").transform.FindChild ("Signboard/Japanese").gameObject.SetActive (false);
		}	
	}
	private bool touch = true;

	// Update is called once per frame
	void Update ()
	{
		if (!DataManager.AllTouchEnable) {
			return;
		}
		//アイテムのタッチが可能であり、何もアニメーションしていないとき
		if (!ItemBehaviour.TouchEnable) {
			return;
		}

		if (!touch) {
			GameObject scroll = GameObject.Find ("Scenes/01_01/HowTo/Scroll").gameObject;
			GameObject signBoard = GameObject.Find ("Canvas").transform.FindChild ("Signboard").gameObject;
			float currentScrollX = scroll.transform.localPosition.x;
			float nextScrollX = currentScrollX + kScrollPerFrame * (moveDirection ? 1f : -1f);
			if (moveDirection) {
				//次のScroll位置が0を超えていないか。超えた場合は0にもどし、Flickの終了
 				if (nextScrollX > 0f && currentScrollX <= 0f) {
					nextScrollX = 0f;
					touch = true;
 				}else if (nextScrollX > -5.65f && currentScrollX <= -5.65f) {
					nextScrollX = -5.65f;
					touch = true;
				}
			} else {
				if (nextScrollX < -11.3f && currentScrollX >= -11.3f) {
					nextScrollX = -11.3f;
					touch = true;
 				}else if (nextScrollX < -5.65f && currentScrollX >= -5.65f) {
					nextScrollX = -5.65f;
					touch = true;
				}
			}

			// The signboard moves in canvas units, about 56.6 per scroll unit, so the -5.65 stop
			// puts it at about -320 and the -11.3 stop at about -640.
			signBoard.transform.localPosition = new Vector3(nextScrollX * 56.63717f,
			                                             signBoard.transform.localPosition.y,
			                                             signBoard.transform.localPosition.z);
			
			
			//                アイテムを横にスクロールさせる
			scroll.transform.localPosition = new Vector3(nextScrollX,
			                                             scroll.transform.localPosition.y,
			                                             scroll.transform.localPosition.z);
		}
		if (Input.GetMouseButtonDown (0)) {
			LeftClick ();
		}
		if (Input.GetMouseButton (0)) {
			LeftDrag ();
		}
		if (Input.GetMouseButtonUp (0)) {
			LeftUp ();
		}
	}
	
	private void LeftClick ()
	{
		//タッチした座標をゲット
		Vector3 mPos = Input.mousePosition;
		Vector3 vec = camera.ScreenToWorldPoint (new Vector3 (mPos.x, mPos.y, 10f));
		firstTapPoint = vec;
		swipeStartPoint = vec;
		touch = true;
		Collider2D[] collider = Physics2D.OverlapPointAll (vec);
		
		foreach (Collider2D col in collider) {
			
		}
	}
	
	private void LeftDrag ()
	{
		Vector3 mPos = Input.mousePosition;
		Vector3 vec = camera.ScreenToWorldPoint (new Vector3 (mPos.x, mPos.y, 10f));			
		// Swipes under 0.2 world units from the press keep the previous direction, so small jitter
		// does not reverse the snap.
		if (Mathf.Abs (vec.x - swipeStartPoint.x) > 0.2f) {
			moveDirection = vec.x - swipeStartPoint.x > 0f;
		}
		if (firstTapPoint != default(Vector3)) {
			GameObject scroll = GameObject.Find ("Scenes/01_01/HowTo/Scroll").gameObject;
			GameObject signBoard = GameObject.Find ("Canvas").transform.FindChild ("Signboard").gameObject;
			
			// firstTapPoint is reset to the current point after each move, so the scroll follows
			// the per-frame pointer delta and is clamped to the same 0 to -11.3 range as the
			// glide.
			float nextScrollX = scroll.transform.localPosition.x + (vec.x - firstTapPoint.x);
			if (nextScrollX > 0f) {
				nextScrollX = 0f;
			} else if (nextScrollX < -11.3f) {
				nextScrollX = -11.3f;
			}

				signBoard.transform.localPosition = new Vector3(nextScrollX * 56.63717f,
				                                             signBoard.transform.localPosition.y,
				                                             signBoard.transform.localPosition.z);
				
				
				//                アイテムを横にスクロールさせる
				scroll.transform.localPosition = new Vector3(nextScrollX,
				                                             scroll.transform.localPosition.y,
				                                             scroll.transform.localPosition.z);
				firstTapPoint = vec;	
		}
	}
	
	private void LeftUp ()
	{
		Vector3 mPos = Input.mousePosition;
		Vector3 vec = camera.ScreenToWorldPoint (mPos);

		if (firstTapPoint != default(Vector3)) {
			{	
				//フリック終了処理を行うことを促す
				touch = false;
			}
		}
		firstTapPoint = default(Vector3);
		
	}
}
