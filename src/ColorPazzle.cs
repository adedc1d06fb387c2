/*
 * Runs a drag-and-drop puzzle that places five colour pieces into three slots. A press picks up a
 * piece and holding moves it with the pointer. On release the piece is seated in the slot whose
 * Decision trigger it overlaps, as ColorObject reports, or else sent back to its start.
 * plugInColor persists between releases and maps each slot to a piece index; the puzzle is solved
 * when the slots hold pieces 2, 4 and 1.
 */
using UnityEngine;

public class ColorPazzle : MonoBehaviour
{	
	private Vector3 firstTapPoint;
	public Camera camera;
	private GameObject dragObj;
	public P02_01 p02;
	public GameObject[] colors= new GameObject[5];

    private Vector3[] colorObjFirstPosition= new Vector3[5]{
        new Vector3(-3.18f, 5.61f, 0),
        new Vector3(-1.61f, 5.57f, 0),
        new Vector3(0.06f, 5.57f, 0),
        new Vector3(1.88f, 5.56f, 0),
        new Vector3(3.63f, 5.5f, 0)
    };

	private Vector3[] colorObjSetPosition= new Vector3[3]{
		new Vector3 (-1.67f, 1.6f, 0),
		new Vector3 (-0.11f, 1.6f, 0),
        new Vector3 (1.59f, 1.6f, 0)
    };
	/// <summary>
	/// Holds each slot's contents as an index into colors, with -1 for empty; OnEnable resets it
	/// along with the piece positions.
	/// </summary>
	private int[] plugInColor = new int[3];

	//------

	void Awake()
	{
    }

	void OnEnable(){
        for (int i = 0; i < 5; i++)
        {
            colors[i].transform.localPosition = colorObjFirstPosition[i];
        }
        for (int i = 0; i < 3; i++)
        {
            plugInColor[i] = -1;
        }
    }

	void Update()
	{
        if (!DataManager.AllTouchEnable)
        {
            return;
        }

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
		foreach (Collider2D collider2d in cols)
		{
            if (collider2d.name.Contains("color")) {
                dragObj = collider2d.gameObject;
                // The raised sorting order draws the held piece above the others; LeftUp lowers it
                // back to 105.
                dragObj.GetComponent<SpriteRenderer>().sortingOrder = 106;
                // The first colour piece hit wins, and returning here skips the Close check for
                // that press.
                return;
            }
			//もどるボタン
            if (collider2d.name == "Close"){
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
				p02.closePazzle(0);
            }
        }
	}

	void LeftDrag(){
        /*** クリックしたまま移動した時（横方向） ***/
        Vector3 pos = Input.mousePosition;
		Vector3 before = camera.ScreenToWorldPoint (new Vector3(firstTapPoint.x, firstTapPoint.y, 10));
		Vector3 after = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));

		if (dragObj) {
            // Moves the piece by the pointer's world movement since the last frame, times 1.5, so
            // it travels faster than the pointer. firstTapPoint is then advanced so the next frame
            // adds only the new movement.
            dragObj.transform.localPosition = new Vector3 (dragObj.transform.localPosition.x + (after.x - before.x)*1.5f, dragObj.transform.localPosition.y + (after.y - before.y)*1.5f, 0);
			firstTapPoint = pos;
		}
	}

	void LeftUp() {
		/*** マウスを離した時(下方向) ***/
		Vector3 pos = Input.mousePosition;
		Vector3 target = camera.ScreenToWorldPoint (new Vector3(pos.x, pos.y, 10));
		if (dragObj) {
			int no=0;
			for(int i=0;i<5;i++){
				if(dragObj == colors[i]){
					// Stays 0 if the dragged object is not found in colors.
					no=i;
				}
			}
			dragObj.GetComponent<SpriteRenderer> ().sortingOrder = 105;
			// Clears the dragged piece from any slot it held before, so one colour never fills
			// two slots and a piece dropped off the slots leaves its slot empty.
			for(int i=0;i<3; i++){
				if(plugInColor[i]==no){
					plugInColor[i]=-1; 
				}
			}
			if(dragObj.GetComponent<ColorObject>().collisionNo>0){
				// Trigger numbers start at 1; e.g. collisionNo 3 means slot index 2.
				int decisionNo=dragObj.GetComponent<ColorObject>().collisionNo-1;
                // A piece already sitting in that slot is sent back to its start, so each slot
                // holds one piece.
                if (plugInColor[decisionNo] > -1)
                {
					colors[plugInColor[decisionNo]].transform.localPosition = colorObjFirstPosition[plugInColor[decisionNo]];
				}
                
				dragObj.transform.localPosition = colorObjSetPosition[decisionNo];
				plugInColor[decisionNo]=no;
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Arrow);
            }else{
				dragObj.transform.localPosition = colorObjFirstPosition[no];
			}
		}
		dragObj = null;
		firstTapPoint = new Vector3 ();
        // Tested on every release, including releases that moved nothing.
        if (plugInColor[0] == 2 && plugInColor[1] == 4 && plugInColor[2] == 1)
        {
            Stage02.changeProgressFlag(DataManager.ProgressFlag.OpenColorLock, true);
            ItemBehaviour.displayClear(0);
        }
    }
}
