/*
 * A three-arrow dial puzzle: each tap on one of the arrows turns it one more -45 degree step about
 * z, and a tap on the Close collider calls p03.closePazzle. Each release checks the three steps
 * against the answer. OnEnable resets them, and Update ignores input while AllTouchEnable or
 * TouchEnable is false.
 */
using UnityEngine;

public class ArrowKey : MonoBehaviour
{
	// タッチした座標(開始座標)
	private Vector3 firstTapPoint = new Vector3();

	// マウスドラッグで移動するカメラ
	public Camera camera;

	public P03_03 p03;
	public GameObject[] arrows = new GameObject[3];
	
	/// <summary>
	/// Step count per arrow, kept in 0..7; the arrow's z angle is always -45 times this value.
	/// </summary>
	private int[] rotate = new int [3];

	void Awake()
	{
	}

	public void OnEnable()
	{
		// Every arrow goes back to step 0 and angle 0 each time the object is enabled, so the
		// puzzle reopens in the neutral pose.
		for(int i = 0 ; i < 3 ; ++i)
		{
			rotate[i] = 0;
			arrows[i].gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}
	
	void Update()
	{
		if (DataManager.AllTouchEnable == false)
		{
			return;
		}
		if (ItemBehaviour.TouchEnable == false)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0)) LeftClick();
		if (Input.GetMouseButton(0)) LeftDrag();
		if (Input.GetMouseButtonUp(0)) LeftUp();

	}

	// 左クリックした時の処理
	private void LeftClick()
	{
		// マウスのポジションを座標に変換
		Vector3 mousePosition = Input.mousePosition;
		
		// マウス位置座標をスクリーン座標⇒ワールド座標に変換する
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10f));

		// タッチした座標(開始座標)を保存しておく
		firstTapPoint = mousePosition;
		
		// クリックした位置からRayを作成
		Collider2D[] hits = Physics2D.OverlapPointAll(worldPoint);

		foreach (var hit in hits)
		{
			for(int i = 0 ; i < 3 ; ++i)
			{
				if (arrows[i] == hit.gameObject)
				{
					rotate[i]++;
					// Wraps after eight steps: from 7 a tap gives 8, minus 8 is 0, a full turn.
					if (rotate[i] > 7)
					{
						rotate[i] -= 8;
					}
					
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Arrow);
					arrows[i].gameObject.transform.localEulerAngles = new Vector3(0, 0, -45f * rotate[i]);
				}
			}
			
			if (hit.name == "Close")
			{
				p03.closePazzle();
			}
		}
	}

	// 左クリックをドラッグしている時の処理
	private void LeftDrag()
	{
		// マウスのポジションを座標に変換
		Vector3 mousePosition = Input.mousePosition;

		// マウス位置座標をスクリーン座標⇒ワールド座標に変換する
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10f));
    }

	// 左クリックから手を離した時の処理 
	private void LeftUp()
	{
		// マウスのポジションを座標に変換
		Vector3 mousePosition = Input.mousePosition;
		
		// マウス位置座標をスクリーン座標⇒ワールド座標に変換する
		Vector3 worldPoint = camera.ScreenToWorldPoint(mousePosition);
		
		firstTapPoint = new Vector3();
		Debug.Log(" ( " + rotate[0] + ", " + rotate[1] + ", " + rotate[2] + " )");

		// The answer is only checked once BirthChick is set; before that any arrow setting does
		// nothing.
		if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.BirthChick])
		{
			return;
		}

		// 数字解除
		if (rotate[0] == 0 && rotate[1] == 2 && rotate[2] == 1)
		{
			Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenStableLock, true);
			ItemBehaviour.displayClear(0);
		}
	}
}
