/*
 * Runs a tilt maze. Each frame that touch is allowed, the phone's accelerometer x and y are added
 * to the ball's 2D velocity. When the ball's trigger touches an object named Goal, Ball calls back
 * into MazeKey.gameClear. Clearing sets the Stage04 maze-lock flag, hides the ball and sets clear,
 * which stops all further tilt and tap handling.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	public MazeKey parent;

	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.gameObject.name == "Goal")
		{
			Debug.Log("Goal!!!");
			parent.gameClear();
		}
	}
}

public class MazeKey : MonoBehaviour
{
	Vector3 firstTapPoint;
	public Camera camera;
	public P04_01 p04;
    public GameObject ballObj;
	bool clear;

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( !DataManager.AllTouchEnable ) {
			return;
		}
		
		if ( !ItemBehaviour.TouchEnable ) {
			return;
		}
		
		if (clear)
			return;

        // Acceleration is added to the velocity rather than assigned, so tilt builds speed over
        // frames: from velocity (0,0) with acceleration x = 0.2, the ball moves at 0.2, 0.4, then
        // 0.6 across three frames.
        ballObj.GetComponent<Rigidbody2D>().velocity = new Vector2(ballObj.GetComponent<Rigidbody2D>().velocity.x + Input.acceleration.x, ballObj.GetComponent<Rigidbody2D>().velocity.y + Input.acceleration.y);

        if (Input.GetMouseButtonDown(0))
		{
			LeftClick();
		}
		
		if (Input.GetMouseButton(0))
		{
			LeftDrag();
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			LeftUp();
		}
	}
	
    public void OnEnable() {
        // Each enable puts the ball back at the fixed start. clear is not reset here, so a solved
        // maze stays inactive when shown again.
        ballObj.transform.localPosition = new Vector3(-1.63f, 1.21f, 0);
    }
	void LeftClick() {

        Vector3 tappedPoint = Input.mousePosition;    // タップされた座標
        Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tappedPoint.x, tappedPoint.y, 10));    // タップされた座標に変換

        firstTapPoint = tappedPoint;

        Collider2D[] target = Physics2D.OverlapPointAll(worldPoint);

		foreach (Collider2D collider2d in target)
        {
			if (collider2d.name == "Close") {
                // 「やめる」クリック音
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);

                p04.closePazzle(0);
			}
        }
	}
	
	void LeftDrag() {
        Vector3 tappedPoint = Input.mousePosition;    // タップされた座標
        Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tappedPoint.x, tappedPoint.y, 10f));    // タップされた座標に変換

    }

	void LeftUp() {
        Vector3 tappedPoint = Input.mousePosition;    // タップされた座標
        Vector3 worldPoint = camera.ScreenToWorldPoint(tappedPoint);    // タップされた座標に変換

        firstTapPoint = new Vector3();
	}
    
	public void gameClear(){
        SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Maze);
        Stage04.changeProgressFlag (DataManager.ProgressFlag.OpenMazeLock, true);
		clear = true;
        ballObj.SetActive(false);
		ItemBehaviour.displayClear (0);
	}

}
