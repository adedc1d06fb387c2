/*
 * Runs a tilt puzzle with three dials whose z angles follow the accelerometer's x, y and z axes.
 * When the y and z dials come within kPlayRotate degrees of the x dial, it sets the Stage03
 * box-lock flag, reports clear ID 1, silences the panel's AudioSource and stops updating. Taps are
 * checked for the Close button. A collider named TEST sets the same cleared state directly.
 */
using UnityEngine;

public class SlantKey : MonoBehaviour
{
    Vector3 firstTapPoint;
    public Camera camera;
    public P03_04 p03;
    public GameObject xObj;
    public GameObject yObj;
    public GameObject zObj;
    const float kBaseRotateX = 60f;
    const float kBaseRotateY = 120f;
    const float kBaseRotateZ = 240f;
    const float kRotateValue = 180f;
    const float kPlayRotate = 10f;

	public bool clear;

        	// Use this for initialization
	void Awake ()
	{

	}

    // Update is called once per frame
    void Update()
    {
        if (!DataManager.AllTouchEnable)
            return;

        if (!ItemBehaviour.TouchEnable)
            return;

		if (clear)
			return;

		// Each dial is its base angle plus 180 degrees per unit of acceleration on its axis, so a
		// reading of 1 on an axis turns that dial half a circle.
		xObj.transform.localEulerAngles = new Vector3(0, 0, kBaseRotateX + ( kRotateValue * Input.acceleration.x));
		yObj.transform.localEulerAngles = new Vector3(0, 0, kBaseRotateY + ( kRotateValue * Input.acceleration.y));
		zObj.transform.localEulerAngles = new Vector3(0, 0, kBaseRotateZ + ( kRotateValue * Input.acceleration.z));


		// The y and z dials must each lie within 10 degrees of x. Example: acceleration (0, -1/3,
		// -1) gives x = 60, y = 120 - 60 = 60 and z = 240 - 180 = 60, which passes. The angles are
		// compared as localEulerAngles reports them, in the 0 to 360 range.
		if (xObj.transform.localEulerAngles.z - kPlayRotate <= yObj.transform.localEulerAngles.z
            && yObj.transform.localEulerAngles.z <= xObj.transform.localEulerAngles.z + kPlayRotate
            && xObj.transform.localEulerAngles.z - kPlayRotate <= zObj.transform.localEulerAngles.z
            && zObj.transform.localEulerAngles.z <= xObj.transform.localEulerAngles.z + kPlayRotate)
        {
			Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenBoxLock, true);
			ItemBehaviour.displayClear(1);
			GameObject.Find ("Scenes/03_04/SlantKeyPanel").GetComponent<AudioSource>().enabled = false;
			clear = true;
        }


        if (Input.GetMouseButtonDown(0))
        {
            LeftClick();
        }

        if (Input.GetMouseButton(0))
        {
            LeftDrag();
        }

        if(Input.GetMouseButtonUp(0))
        {
            LeftUp();
        }
    }
    public void OnEnable()
    {
        xObj.transform.localEulerAngles = new Vector3(0f, 0, kBaseRotateX);
        yObj.transform.localEulerAngles = new Vector3(0f, 0, kBaseRotateY);
        zObj.transform.localEulerAngles = new Vector3(0f, 0, 420f);
    }
    void LeftClick()
    {
        Vector3 tappedPoint = Input.mousePosition;    // タップされた座標
        // The depth passed here is kPlayRotate, which is 10, the same distance MazeKey uses for
        // its tap point.
        Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tappedPoint.x, tappedPoint.y, kPlayRotate));    // タップされた座標に変換

        firstTapPoint = tappedPoint;
        Collider2D[] target = Physics2D.OverlapPointAll(worldPoint);
        foreach (Collider2D collider2d in target)
        {
            if (collider2d.name == "TEST")
            {
                Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenBoxLock, true);
                ItemBehaviour.displayClear(1);
                clear = true;
                GameObject.Find("Scenes/03_04/SlantKeyPanel").GetComponent<AudioSource>().enabled = false;
                // Returning ends the loop, so a Close collider under the same point is not also
                // handled after clearing.
                return;
            }
            if ( collider2d.name == "Close" )
            {
                SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
                p03.closePazzle();
            }
        }

        return;
    }

    void LeftDrag()
    {
        Vector3 tappedPoint = Input.mousePosition;    // タップされた座標
        Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tappedPoint.x, tappedPoint.y, kPlayRotate));    // タップされた座標に変換

        return;
    }
    void LeftUp()
    {
        Vector3 tappedPoint = Input.mousePosition;    // タップされた座標
        Vector3 worldPoint = camera.ScreenToWorldPoint(tappedPoint);    // タップされた座標に変換

        firstTapPoint = new Vector3();

        return;
    }
}
