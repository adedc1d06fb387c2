/*
 * Lets the player wipe a cover texture away by dragging an eraser object over the blackboard
 * collider. A press on the board arms erasing. Each held frame moves the eraser to the pointer and
 * clears a square of pixels around it. Release puts the eraser back, stops the sound and tests
 * completion. The matrix that eraseTexture and checkClear share records which pixels have been
 * wiped, and a press on the Close collider leaves the puzzle.
 */
using UnityEngine;

public class BlackBoard : MonoBehaviour
{	
	private Vector3 firstTapPoint;
	public Camera camera;
	public P02_01 p02;
	public GameObject eraserObj;
	private Texture2D coverTexture;
	/// <summary>
	/// Indexed [x, y] by texture pixel, so its 450 by 334 size must match the cover texture's width
	/// and height; 1 marks a wiped pixel.
	/// </summary>
	private int[,] matrix;	// ピクセルごとの状態を格納する二次元配列
	/// <summary>
	/// Set only by a press on the Blackboard collider, so a drag that starts anywhere else erases
	/// nothing.
	/// </summary>
	private bool touch;
	private AudioSource audio;
	private Vector3 basePoint = new Vector3 (1.4f+0.17f, -1.16f, 0f);

	private int delta = 40;	// ふき取りの半径

	//-----

	//初期化
	void Start()
	{
		coverTexture = GameObject.Find("Scenes/02_01").transform.FindChild("BlackBoardPanel/Base/Blackboard/Moji").GetComponent<SpriteRenderer>().sprite.texture;

		matrix = new int[450, 334];
		// すべてのピクセルの状態を初期化する
		for(int b=0; b<334; b++){
			for(int a=0; a<450;a++){
				matrix[a, b] = 0;
			}
		}
	}

	void Awake()
	{
		audio = GameObject.Find("Scenes/02_01/BlackBoardPanel").GetComponent<AudioSource>();
	}

	
	void Update()
	{
        if (!DataManager.AllTouchEnable)
        {
            return;
        }
        // GetMouseButton is also true on the press frame, so LeftClick and then LeftDrag both run
        // on that frame.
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

	void LeftClick(){
		/*** クリックした時(下方向) ***/
		// ついでにその時のマウスのXY軸を記録
		Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));

		firstTapPoint = pos;
		Collider2D[] cols = Physics2D.OverlapPointAll (target);
		foreach(Collider2D collider2d in cols)
		{
			if (collider2d.name == "Blackboard") {
				touch=true;
			}
			//もどるボタン
			if(collider2d.name == "Close"){
				touch=false;
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
				p02.closePazzle(1);
            }
		}
	}

	void LeftDrag(){
        /*** クリックしたまま移動した時（横方向） ***/
        Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));
		if (!touch) {
			return;		
		}

		// Manhattan distance from the eraser's previous spot to the pointer. The wiping sound
		// starts only when this exceeds 0.1 world units, so holding still stays quiet.
		float DeltaPos = Mathf.Abs(eraserObj.transform.position.x - target.x)+Mathf.Abs(eraserObj.transform.position.y - target.y);

		eraserObj.transform.position = target;
		Collider2D[] cols = Physics2D.OverlapPointAll (target);
		foreach(Collider2D collider2d in cols)
		{
			if (collider2d.name == "Blackboard") {
                if (!audio.isPlaying && DeltaPos > 0.1f) {
                    audio.Play();
				}

				Vector3 lp = eraserObj.transform.localPosition;
				// Shifts local coordinates on a 4.5 by 3.3 board centred on zero into the ranges 0
				// to 4.5 and 0 to 3.3; e.g. local x 0 gives 2.25 / 4.5 = 0.5, which is pixel 225
				// on a 450-wide texture.
				float ls = lp.x+2.25f;    // マウス位置のローカル座標を計算
				float le = lp.y+1.65f;


                eraseTexture((int)(coverTexture.width * (ls / 4.5f)), (int)(coverTexture.height * (le / 3.3f)));
			}
		}

	}

	void LeftUp() {
        /*** マウスを離した時(下方向) ***/
        Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));
		firstTapPoint = new Vector3 ();
		eraserObj.transform.localPosition=basePoint;
        audio.Stop();
		checkClear ();
		touch = false;
	}

    private void eraseTexture(int tapX, int tapY) {
		// 描く色
		Color color = new Color (1, 1, 1);
		// Zero alpha makes the wiped pixels transparent, which uncovers whatever lies under the
		// cover sprite.
		color.a = 0f;

        for (int a = 0; a < coverTexture.height; ++a){
            for (int b = 0; b < coverTexture.width; ++b){
                // Rewrites every pixel already marked wiped, plus a 79 by 79 square around the
                // tap, because both bounds are strict and delta is 40.
                if (matrix[b, a] == 1 || (tapX - delta < b && b < tapX + delta && tapY - delta < a && a < tapY + delta))
                {
                    coverTexture.SetPixel(b, a, color);
                    matrix[b, a] = 1;
                }
            }
		}

		// Textureを更新
		coverTexture.Apply();
		
	}

	void checkClear () {
		// 450*334の範囲の中 90% で完成扱いとする
		int maxpx = (450 - 82 - 65) * (334 - 70 * 2);
		int nowpx = 0;
        for (int a = 70; a < (coverTexture.height - 70); ++a)
        {
           for (int b = 82; b < (coverTexture.width - 65); ++b)
            {
                if (matrix[b, a] == 1)
                {
					nowpx += 1;
				}
			}
		}
		if ((float)nowpx / maxpx > 0.90) {
            Stage02.changeProgressFlag (DataManager.ProgressFlag.ClearBlackBoard, true);
            p02.closePazzle(1);
		}
	}
}
