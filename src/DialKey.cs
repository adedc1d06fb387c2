/*
 * Runs an eight-position dial lock. A drag on the dial base starts a ten-frame roll animation in
 * Update, which ignores input while it plays and ends by stepping rotate one position. Pressing
 * the centre button compares rotate with the next entry of succeedNum. Each match lights one of
 * eight indicator sprites, and a mismatch clears them all. Eight matches in a row set the progress
 * flag.
 */
using UnityEngine;

public class DialKey : MonoBehaviour
{	
	private bool touchFlag;
	private Vector3 firstTapPoint;
	public Camera camera;
	public P02_01 p02;
	private bool rotateFlag;
	/// <summary>
	/// Dial position from 0 to 7, 45 degrees per step; it is not reset in OnEnable.
	/// </summary>
	private int rotate;
	/// <summary>
	/// Counts the positions entered correctly so far; it also picks the next succeedNum entry to
	/// match.
	/// </summary>
	private int clearNum;
	public GameObject dialBase;
	private GameObject dial;
	private GameObject dialButton;

	/// <summary>
	/// 0 while idle, otherwise the roll direction: 1 decrements rotate and 2 increments it.
	/// </summary>
	private int rollAnimation;
	private int rollAnimationFrame;
	private const int kRollAnimationFrames=10;
	private const float kRollAnimationPerFrame=4.5f;
	private const float kRotateDecisionValue = 0.5f;

    private GameObject[] dials=new GameObject[8];
    /// <summary>
    /// Required dial positions, in the order they must be entered.
    /// </summary>
    private int[] succeedNum = new int[8] { 0, 6, 3, 1, 2, 4, 7, 5};

    //------

    void Awake()
	{
		dial=dialBase.transform.FindChild("Dial").gameObject;
		dialButton=dialBase.transform.FindChild("Dial/DialPressed").gameObject;
		for (int i=0; i<8; i++) {
			dials[i]=dialBase.transform.FindChild("Dial"+(i+1)).gameObject;
		}
	}

	void Start()
	{
    }
	
	void OnEnable(){
		// 回転停止
		rotateFlag=false;
		dialButton.GetComponent<SpriteRenderer>().enabled = false;
		resetDial ();
	}

	void resetDial(){
		// 初期化
		clearNum=0;
		for (int i=0; i<8; i++) {
			dials[i].GetComponent<SpriteRenderer> ().enabled=false;
		}
	}

	void checkButtonPushed () {
		Debug.Log ("rotate : "+rotate+" / succeedNum [clearNum] :"+succeedNum[clearNum]);
		// For example, the first press must happen at position 0 and the second at position 6.
		if (succeedNum [clearNum] == rotate) {
			dials[clearNum].GetComponent<SpriteRenderer>().enabled = true;
			clearNum++;
			if(clearNum<8){
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Stamp);
            }else{
                Stage02.changeProgressFlag(DataManager.ProgressFlag.OpenWideBoxLock, true);
                ItemBehaviour.displayClear(3);
            }
		}else{
            SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
            resetDial();
		}
	}
	
	void Update()
	{
        if (!DataManager.AllTouchEnable)
        {
            return;
        }

        // While the dial is rolling the mouse handlers are skipped, so a second roll cannot start
        // mid-animation.
        if (rollAnimation > 0){
            if (rollAnimationFrame == 0)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Roulette);
            }
            rollAnimationFrame++;

			// Frames 1 to 9 each turn the dial by 4.5 degrees, 40.5 in all; frame 10 snaps it to
			// the exact multiple of 45.
			if(kRollAnimationFrames>rollAnimationFrame){
				if(rollAnimation==1){
					dial.transform.localEulerAngles=new Vector3(0, 0 , dial.transform.localEulerAngles.z+kRollAnimationPerFrame); 
				}else{
					dial.transform.localEulerAngles=new Vector3(0, 0 , dial.transform.localEulerAngles.z-kRollAnimationPerFrame); 
				}
			}else{
				if(rollAnimation==1){
					rotate--;
				}else{
					rotate++;
				}
				// Wraps the position around; e.g. from 7, rolling with direction 2 gives 8, which
				// becomes 0, at angle 0.
				if(rotate>7){
					rotate=0;
				}else if(rotate<0){
					rotate=7;
				}
				dial.transform.localEulerAngles=new Vector3(0 ,0 ,-45*rotate ); 
				
				rollAnimationFrame=0;
				rollAnimation=0;
				// Clearing rotateFlag means one drag turns the dial only one step; the next step
				// needs a new press.
				rotateFlag=false;
				touchFlag=false;
			}
		}else{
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
	}
	
	void LeftClick(){
		/*** クリックした時(下方向) ***/
		// ついでにその時のマウスのXY軸を記録
		Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));
        firstTapPoint = pos;
        touchFlag = true;
		
        Collider2D[] cols = Physics2D.OverlapPointAll (target);
        
		foreach(Collider2D collider2d in cols)
		{
			// The early return means a press on the button does not also arm rotation, even if the
			// base is hit as well.
			if(dialButton == collider2d.gameObject){
				dialButton.GetComponent<SpriteRenderer>().enabled = true; 
				checkButtonPushed();
                return;
            }else if(dialBase == collider2d.gameObject){
				rotateFlag=true; 
			//もどるボタン
			}else if(collider2d.name == "Close"){
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
				p02.closePazzle(3);
            }
        }

	}


	
	void LeftDrag(){
        /*** クリックしたまま移動した時（横方向） ***/
        Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));
		// 回転アニメーション中、またはダイヤルに触れていなければ、なにもしない
		if (rollAnimation == 0 && rotateFlag) {
			Vector3 before = camera.ScreenToWorldPoint (new Vector3(firstTapPoint.x, firstTapPoint.y, 10));

			// どっち向きに回るかを判定
			if((before.x - target.x) > kRotateDecisionValue){
				if(target.y>2){
					rollAnimation=1; 
				}else{
					rollAnimation=2; 
				}
			}else if((before.x - target.x) < -kRotateDecisionValue){
				if(target.y>2){
					rollAnimation=2; 
				}else{
					rollAnimation=1; 
				}
			}else if((before.y - target.y) > kRotateDecisionValue){
				if(target.x<0){
					rollAnimation=1; 
				}else{
					rollAnimation=2; 
				}
			}else if((before.y - target.y) < -kRotateDecisionValue){
				if(target.x<0){
					rollAnimation=2; 
				}else{
					rollAnimation=1; 
				}
			}
		}
	}
	
	void LeftUp() {
		/*** マウスを離した時(下方向) ***/
		Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (pos);
		firstTapPoint=new Vector3(0,0,0);
		// Shows the button as released again.
		dialButton.GetComponent<SpriteRenderer>().enabled = false; 
		rotateFlag=false;
		touchFlag=false;
	}
}
