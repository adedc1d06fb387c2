/*
 * Runs a three-lane slot puzzle: each lane holds a value from 0 to 2 and shows five stacked
 * panels. A mouse press on a collider named lane selects that lane, and a vertical drag of more
 * than 50 pixels scrolls it once. Scrolling changes the value, plays a sound and starts a 20-frame
 * slide. When the slide ends, the panels are re-skinned and the lane snaps back. The combination
 * (1, 0, 2) sets the OpenRouletteLock flag and shows the clear display.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteKey : MonoBehaviour
{
	Vector3 firstTapPoint;
	/// <summary>
	/// Selected lane, or -1 for none; it is cleared after one scroll and on release, so a single
	/// drag scrolls at most once.
	/// </summary>
	int touchObjIdx = -1;

	public Camera camera;
	public P04_01 p04;

	public Sprite[] sprites;
	public GameObject panelPrefab;

	private bool rollAnimation;
	private int rollAnimationFrame;
	private const int kRollAnimationFrames = 20;
	private const float kRollAnimationMovePerFrame = 8.5f;
	private int rollDirection;
	private int rollLane;
	/// <summary>
	/// One value per lane, kept in the range 0 to 2 by scrollPanel.
	/// </summary>
	private int[] rouletteValue = new int[3];

	private GameObject[] roulette = new GameObject[3];
	private GameObject[,] panel = new GameObject[3, 5];

	// Use this for initialization
	void Start()
	{
		for (int i = 0; i < 3; i++)
		{
			rouletteValue[i] = 1;
			roulette[i] = GameObject.Find("Canvas/RoulettePanel/Roulette" + (i + 1) + "/Contents").gameObject;
			for (int j = 0; j < 5; j++)
			{
				panel[i, j] = Instantiate(panelPrefab);
				panel[i, j].transform.parent = roulette[i].transform;
				panel[i, j].transform.localScale = new Vector3(3.3f, 1.0f, 1.0f);
				// Stacks the five panels 170 apart, from y = -340 up to +340, so j = 2 sits at the
				// centre.
				panel[i, j].transform.localPosition = new Vector3(0, (-340 + 170 * j), 0);
				panel[i, j].GetComponent<Image>().sprite = sprites[j % 3];
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Both guards return before the animation step, so a slide in progress pauses while touch
		// is disabled.
		if (!DataManager.AllTouchEnable)
		{
			return;
		}

		if (!ItemBehaviour.TouchEnable) return;

		if (rollAnimation)
		{
			rollAnimationFrame++;
			// Twenty frames of 8.5 move the lane 170 units, exactly one panel spacing, in the
			// scroll direction.
			if (kRollAnimationFrames >= rollAnimationFrame)
			{
				roulette[rollLane].transform.localPosition = new Vector3(roulette[rollLane].transform.localPosition.x,
					roulette[rollLane].transform.localPosition.y + kRollAnimationMovePerFrame * (rollDirection == 1 ? 1 : -1), 0);
			}
			else
			{
				roulette[rollLane].transform.localPosition = new Vector3(roulette[rollLane].transform.localPosition.x, 0, 0);
				for (int j = 0; j < 5; j++)
				{
					// Re-skins the panels after snapping back, so the move looks continuous; for
					// value 1, the centre panel j = 2 gets sprites[(1+2+2)%3] = sprites[2].
					panel[rollLane, j].GetComponent<Image>().sprite = sprites[(rouletteValue[rollLane] + j + 2) % 3];
				}

				rollAnimation = false;

				Debug.Log("(" + rouletteValue[0] + ", " + rouletteValue[1] + ", " + rouletteValue[2] + ")");
				// Checked only when a slide finishes, so the solution is tested once per scroll.
				if (rouletteValue[0] == 1 && rouletteValue[1] == 0 && rouletteValue[2] == 2)
				{
					Stage04.changeProgressFlag(DataManager.ProgressFlag.OpenRouletteLock, true);
					ItemBehaviour.displayClear(1);
				}
			}
		}
		else
		{
			// mouse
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

	void LeftClick()
	{
		Vector3 mp = Input.mousePosition;
		Vector3 tp = camera.ScreenToWorldPoint(new Vector3(mp.x, mp.y, 10.0f));
		firstTapPoint = mp;

		Collider2D[] cols = Physics2D.OverlapPointAll(tp);

		foreach (Collider2D c in cols)
		{
			if (c.gameObject.name.Contains("lane"))
			{
				// Reads the characters after the fourth as the lane index, so a collider named
				// lane2 gives 2; it indexes the three-lane arrays.
				touchObjIdx = int.Parse(c.gameObject.name.Substring(4));
				Debug.Log("touchObjIdx : " + touchObjIdx);
			}
			else if (c.name == "Close")
			{
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
				p04.closePazzle(1);
			}
		}
		return;
	}

	void LeftDrag()
	{
		Vector3 mp = Input.mousePosition;
		Vector3 tp = camera.ScreenToWorldPoint(new Vector3(mp.x, mp.y, 10.0f));

		if (touchObjIdx >= 0)
		{
			// Screen y grows upward, so a drag up of over 50 pixels gives direction 1 and a drag
			// down gives direction 2.
			if (firstTapPoint.y - mp.y < -50)
			{
				scrollPanel(touchObjIdx, 1);

				touchObjIdx = -1;
			}
			else if (firstTapPoint.y - mp.y > 50)
			{
				scrollPanel(touchObjIdx, 2);

				touchObjIdx = -1;
			}

			return;
		}

		return;
	}

	void LeftUp()
	{
		Vector3 mp = Input.mousePosition;
		Vector3 tp = camera.ScreenToWorldPoint(mp);

		firstTapPoint = new Vector3();
		touchObjIdx = -1;
	}

	void scrollPanel(int laneIdx, int direction)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Roulette);

		// Direction 1 lowers the value and direction 2 raises it; wrapping keeps it in 0..2, e.g.
		// 2 + 1 becomes 0 and 0 - 1 becomes 2.
		if (direction == 1)
		{
			rouletteValue[laneIdx]--;
		}
		else if (direction == 2)
		{
			rouletteValue[laneIdx]++;
		}

		if (rouletteValue[laneIdx] > 2)
		{
			rouletteValue[laneIdx] = 0;
		}
		else if (rouletteValue[laneIdx] < 0)
		{
			rouletteValue[laneIdx] = 2;
		}

		// While this is set, Update runs the slide and ignores mouse input.
		rollAnimation = true;
		rollAnimationFrame = 0;
		rollDirection = direction;
		rollLane = laneIdx;
	}
}
