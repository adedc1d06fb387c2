/*
 * Lets the player drag sliding pieces along fixed rows and columns, stops them against other
 * pieces, and reports when three of them reach their target spots. Update routes mouse press, hold
 * and release to LeftClick, LeftDrag and LeftUp. These share the held piece in dragObj and the
 * screen point the current gesture is measured from in firstTapPoint. LeftDrag picks an axis from
 * that point, then offers the move to each track through moveDragObject until one accepts it. On
 * release, LeftUp may play a sound and then runs checkClear, and both need the GoatGet progress
 * flag.
 */
using UnityEngine;

public class P01_05 : MonoBehaviour {

	/// <summary>
	/// Screen-pixel point the drag axis is measured from; it is reset to the origin on release and
	/// to the pointer whenever no track accepts a move.
	/// </summary>
	private Vector3 firstTapPoint;

	public Camera camera;
	/// <summary>
	/// Pieces that can be picked up; entries 0 to 2 also have target boxes in LeftUp and
	/// checkClear, so the array must hold at least three.
	/// </summary>
	public GameObject[] sliderObj;
	/// <summary>
	/// Piece picked by the last press, or null when nothing is held; LeftDrag does nothing while it
	/// is null.
	/// </summary>
	private GameObject dragObj;

	/// <summary>
	/// Half-width, in local units, of the band around a track line within which the piece and the
	/// pointer still count as being on that track.
	/// </summary>
	private const float Fluctuations = 0.3f;
	private const float FluctuationsMove = 0.4f;
	/// <summary>
	/// Spacing kept between piece centres: a blocked piece is placed exactly this far from the
	/// piece it runs into.
	/// </summary>
	private const float ObjectDiameter = 0.5f;

	private void Start () {

	}

	// Update is called once per frame
	private void Update () {
		// A press, hold or release is ignored while either touch switch is off, for example while
		// Stage01.ChangeScene has cleared TouchEnable.
		if (!DataManager.AllTouchEnable) {
			return;
		}
		if (!ItemBehaviour.TouchEnable) {
			return;
		}
		if(Input.GetMouseButtonDown(0)){
			LeftClick();
		}
		// GetMouseButton is also true on the press frame, so LeftClick must run first to set
		// dragObj before this drag step in the same frame.
		if(Input.GetMouseButton(0)){
			LeftDrag();
		}
		if(Input.GetMouseButtonUp(0)){
			LeftUp();
		}
	}

	#region タップ操作

	private void LeftClick() {
		Vector3 mousePosition = Input.mousePosition;
		// The pointer is projected 10 units in front of the camera to get a world point for the 2D
		// overlap test.
		Vector3 center = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10f));

		// 初期位置更新
		firstTapPoint = mousePosition;

		// 当たり判定チェック
		Collider2D[] collider = Physics2D.OverlapPointAll(center);
		foreach (Collider2D obj in collider) {
			foreach (GameObject sliderItem in sliderObj) {
				// If several listed pieces overlap the point, the last match becomes dragObj; with
				// no match dragObj keeps its value, which LeftUp leaves null.
				if (obj.gameObject == sliderItem) {
					dragObj = obj.gameObject;
				}
			}
		}
	}

	private void LeftDrag () {
		Vector3 mousePosition = Input.mousePosition;
		Vector3 center = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10f));
		if (dragObj != null)
		{
			// The position before the move is kept so it can be restored if no track accepts the
			// move.
			Vector3 basePos = dragObj.transform.localPosition;

			// Placing the piece on the pointer and reading localPosition back turns the pointer
			// into local coordinates for the track checks.
			dragObj.transform.position = center;
			Vector3 localPos = dragObj.transform.localPosition;
			// A mostly sideways gesture is offered to the rows, otherwise to the columns, and
			// equal offsets choose the columns; tracks are tried in order and the first that
			// returns true ends this step.
			if (Mathf.Abs(mousePosition.x - firstTapPoint.x) > Mathf.Abs(mousePosition.y - firstTapPoint.y)) {

				// 横に移動
				if (moveDragObject(true, basePos, localPos, -1.65f, -1.15f, 0.25f, 0f)) {
					return;
				} else if (moveDragObject(true, basePos, localPos, -1.15f, 0.25f, -0.45f, 0f)) {
					return;
				} else if (moveDragObject(true, basePos, localPos, -0.45f, 0.25f, -1f, 0f)) {
					return;
				} else if (moveDragObject(true, basePos, localPos, 0.25f, 1.15f, 0.25f, 0f)) {
					return;
				} else if (moveDragObject(true, basePos, localPos, 1.15f, 1.65f,-0.45f, 0f)) {
					return;
				}
					
			} else {

				// 縦に移動
				if (moveDragObject(false, basePos, localPos, -1.15f, 0f, -1f, 1.1f)) {
					return;
				} else if (moveDragObject(false, basePos, localPos, -0.45f, 0f, -0.45f, 1.1f)) {
					return;
				} else if (moveDragObject(false, basePos, localPos, 0.25f, 0f,  -1f, 1.1f)) {
					return;
				} else if (moveDragObject(false, basePos, localPos, 1.15f, 0f,  -1f, 1.1f)) {
					return;
				}	
			}

			// 移動できない時は戻す
			dragObj.transform.localPosition = basePos;
			// Restarting the measurement here lets the next frame judge the axis afresh from where
			// the move was refused.
			firstTapPoint = mousePosition;
		}
	}

	/// <summary>
	/// ドラッグ中のオブジェクトを行または列に沿って移動させる.
	/// </summary>
	private bool moveDragObject (bool horizon, Vector3 localPos, Vector3 newLocalPos, float sx, float ex, float sy, float ey) {
		// 縦横で行が違うだけなので判定
		if (horizon) {
			// ある行から出ていないか
			if (sy - Fluctuations < newLocalPos.y && newLocalPos.y < sy + Fluctuations
				&& sy - Fluctuations < localPos.y && localPos.y < sy + Fluctuations
				&& sx - Fluctuations < localPos.x && localPos.x < ex + Fluctuations) {
				// 他のオブジェクトにぶつかっていないか
				// Every piece is checked, so the move stops at the nearest one in the way.
				for (int j = 0; j < sliderObj.Length; j++) {
					// To reach this loop, the old position and the pointer both lie within
					// Fluctuations of row height sy, and the old x lies within sx to ex widened by
					// Fluctuations; ey plays no part for rows.
					if (sliderObj[j] == dragObj) {
						continue;
					}
					Vector3 collisionPos = sliderObj[j].transform.localPosition;

					// 縦方向にブッ付けたい
					if ( localPos.y - ObjectDiameter < collisionPos.y && collisionPos.y < localPos.y + ObjectDiameter) {
						// 左に行きたい
						if ( localPos.x > newLocalPos.x && localPos.x + ObjectDiameter > collisionPos.x && collisionPos.x > newLocalPos.x - ObjectDiameter) {
							// Moving left into a piece in the same row pulls the target back to
							// just right of it; if that lands outside sx to ex, this row refuses
							// so LeftDrag can try the next track.
							newLocalPos.x = collisionPos.x + ObjectDiameter;
							if (sx > newLocalPos.x || newLocalPos.x > ex) {
								return false;
							}
							if (newLocalPos.x - ObjectDiameter < collisionPos.x + ObjectDiameter && collisionPos.x - ObjectDiameter < newLocalPos.x + ObjectDiameter
								&& sy - ObjectDiameter > collisionPos.y + ObjectDiameter && collisionPos.y - ObjectDiameter > sy + ObjectDiameter) {
								return false;
							}
							// This write is provisional; the clamped write after the loop sets the
							// final place.
							dragObj.transform.localPosition = new Vector3(newLocalPos.x, sy, 0);
							continue;
						} else if ( localPos.x < newLocalPos.x && localPos.x - ObjectDiameter < collisionPos.x && collisionPos.x < newLocalPos.x + ObjectDiameter) {
							newLocalPos.x = collisionPos.x - ObjectDiameter;
							if (sx > newLocalPos.x || newLocalPos.x > ex) {
								return false;
							}
							if (newLocalPos.x - ObjectDiameter < collisionPos.x + ObjectDiameter && collisionPos.x - ObjectDiameter < newLocalPos.x + ObjectDiameter
								&& sy - ObjectDiameter > collisionPos.y + ObjectDiameter && collisionPos.y - ObjectDiameter > sy + ObjectDiameter) {
								return false;
							}
							dragObj.transform.localPosition = new Vector3(newLocalPos.x, sy, 0);
							continue;
						}
					}
				}

				// 横に移動させる
				if (sx > newLocalPos.x) {
					newLocalPos.x = sx;
				} else if (newLocalPos.x > ex) {
					newLocalPos.x = ex;
				}
				dragObj.transform.localPosition = new Vector3(newLocalPos.x, sy, 0);
				// Returning true stops LeftDrag from trying further tracks.
				return true;
			}
		} else {
			// ある列から出ていないか
			if (sx - Fluctuations < newLocalPos.x && newLocalPos.x < sx + Fluctuations
				&& sx - Fluctuations < localPos.x && localPos.x < sx + Fluctuations
				&& sy - Fluctuations < localPos.y && localPos.y < ey + Fluctuations) {
				// 他のオブジェクトにぶつかっていないか
				// Every piece is checked, so the move stops at the nearest one in the way.
				for (int j = 0; j < sliderObj.Length; j++) {
					// For columns the roles swap: sx is the column's x, sy to ey its span, and ex
					// plays no part.
					if (sliderObj[j] == dragObj) {
						continue;
					}
					Vector3 collisionPos = sliderObj[j].transform.localPosition;

					// 横方向にブッ付けたい
					if ( localPos.x - ObjectDiameter < collisionPos.x && collisionPos.x < localPos.x + ObjectDiameter) {
						// 下に行きたい
						if ( localPos.y > newLocalPos.y && localPos.y + ObjectDiameter > collisionPos.y && collisionPos.y > newLocalPos.y - ObjectDiameter) {
							// Moving down into a piece in the same column puts the target just
							// above it; the upward case below mirrors this.
							newLocalPos.y = collisionPos.y + ObjectDiameter;
							if (sy > newLocalPos.y || newLocalPos.y > ey) {
								return false;
							}
							if (sx - ObjectDiameter < collisionPos.x + ObjectDiameter && collisionPos.x - ObjectDiameter < sx + ObjectDiameter
								&& newLocalPos.y - ObjectDiameter > collisionPos.y + ObjectDiameter && collisionPos.y - ObjectDiameter > newLocalPos.y + ObjectDiameter) {
								return false;
							}
							dragObj.transform.localPosition = new Vector3(sx, newLocalPos.y, 0);
							continue;
						} else if ( localPos.y < newLocalPos.y && localPos.y - ObjectDiameter < collisionPos.y && collisionPos.y < newLocalPos.y + ObjectDiameter) {
							newLocalPos.y = collisionPos.y - ObjectDiameter;
							if (sy > newLocalPos.y || newLocalPos.y > ey) {
								return false;
							}
							if (sx - ObjectDiameter < collisionPos.x + ObjectDiameter && collisionPos.x - ObjectDiameter < sx + ObjectDiameter
								&& newLocalPos.y - ObjectDiameter > collisionPos.y + ObjectDiameter && collisionPos.y - ObjectDiameter > newLocalPos.y + ObjectDiameter) {
								return false;
							}
							dragObj.transform.localPosition = new Vector3(sx, newLocalPos.y, 0);
							continue;
						}
					}
				}

				// 縦に移動させる
				if (sy > newLocalPos.y) {
					// Example for the column at x 0.25 spanning -1 to 1.1: a pointer at y 1.4 is
					// clamped to 1.1.
					newLocalPos.y = sy;
				} else if (newLocalPos.y > ey) {
					newLocalPos.y = ey;
				}
				dragObj.transform.localPosition = new Vector3(sx, newLocalPos.y, 0);
				return true;
			}
		}
		// Reached when the old position or the pointer is off this track's band, or when a
		// blocking piece pushed the target out of its span.
		return false;
	}

	private void LeftUp () {		
		Vector3 mousePosition = Input.mousePosition;
		Vector3 center = camera.ScreenToWorldPoint(mousePosition);

		// The lever sound plays only once GoatGet is set, and only for the piece just
		// released that sits on its target. The target windows match those in checkClear.
		if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GoatGet]) {
			// For piece 0 the box is x 1.05 to 1.25 and y 1 to 1.2, so a piece resting at (1.15,
			// 1.1) qualifies.
			if (sliderObj[0] == dragObj
				&& 1.05f < sliderObj[0].transform.localPosition.x && sliderObj[0].transform.localPosition.x < 1.25f
				&& 1f < sliderObj[0].transform.localPosition.y && sliderObj[0].transform.localPosition.y < 1.2f) {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Lever);
			} else if (sliderObj[1] == dragObj
				&& 1.55f < sliderObj[1].transform.localPosition.x && sliderObj[1].transform.localPosition.x < 1.75f
				&& -0.95f < sliderObj[1].transform.localPosition.y && sliderObj[1].transform.localPosition.y < 0.05f) {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Lever);
			} else if (sliderObj[2] == dragObj
				&& -0.95f < sliderObj[2].transform.localPosition.x && sliderObj[2].transform.localPosition.x < 0.05f
				&& -1.1f < sliderObj[2].transform.localPosition.y && sliderObj[2].transform.localPosition.y < -0.9f) {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Lever);
			}
		}

		firstTapPoint = new Vector3();
		// dragObj is cleared only after the sound check, because that check compares against it.
		dragObj = null;
		// Runs on every release, so displayClear(0) is called again on each release while all
		// three pieces stay in their boxes.
		checkClear();
	}

	/// <summary>
	/// Solved means GoatGet is set and sliderObj[0..2] are each inside their target box.
	/// The array must hold at least three pieces.
	/// </summary>
	private void checkClear () {
		if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GoatGet]) {
			return;
		}

		// Every box is checked, and any miss sets clear to false.
		bool clear = true;
		if (1.05f < sliderObj[0].transform.localPosition.x && sliderObj[0].transform.localPosition.x < 1.25f
		&& 1f < sliderObj[0].transform.localPosition.y && sliderObj[0].transform.localPosition.y < 1.2f) {
		} else {
			clear = false;
		}
		// Piece 1's box is tall (y -0.95 to 0.05) and piece 2's is wide (x -0.95 to 0.05), unlike
		// the small square box of piece 0.
		if (1.55f < sliderObj[1].transform.localPosition.x && sliderObj[1].transform.localPosition.x < 1.75f
			&& -0.95f < sliderObj[1].transform.localPosition.y && sliderObj[1].transform.localPosition.y < 0.05f) {
		} else {
			clear = false;
		}
		if (-0.95f < sliderObj[2].transform.localPosition.x && sliderObj[2].transform.localPosition.x < 0.05f
			&& -1.1f < sliderObj[2].transform.localPosition.y && sliderObj[2].transform.localPosition.y < -0.9f) {
		} else {
			clear = false;
		}

		if (clear) {
			ItemBehaviour.displayClear(0);
		}
	}

	#endregion

}
