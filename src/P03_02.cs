/*
 * Handles one scene's taps, swipes and frame-counted animations: digging a hole with the shovel,
 * hitting the truck, and a rabbit that rises out of the opened hole to speak. LeftClick only
 * starts a sequence by setting one of the frame counters and activating objects. Update then
 * advances whichever counter is nonzero by one step per frame. It hands input to LeftClick,
 * LeftDrag and LeftUp only when no sequence is running. Progress is kept in DataManager flags
 * rather than in this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class P03_02 : MonoBehaviour {
	/// <summary>
	/// Screen position where the current press began. The zero vector means no swipe is being
	/// tracked, so a press at exact screen position (0,0) starts none.
	/// </summary>
	Vector3 firstTapPoint;
	
	public Camera camera;

	string[] RabbitTalkNothing = new string[]{"なんもないで！","There is nothing."};

	/// <summary>
	/// digFrame is nonzero while the dig animation plays and counts its frames. digAnim starts at
	/// 1, so the first dig shows sprites dig2 to dig7.
	/// </summary>
	int digFrame;
	int digAnim=1;

	/// <summary>
	/// hitFrame counts frames of the truck-hit animation, and hitAnim is its step from 1 to 7,
	/// advanced every third frame.
	/// </summary>
	int hitFrame;
	int hitAnim;

	/// <summary>
	/// rabbitFrame is the rabbit's movement phase: 1 sinks, 2 rises, 0 is idle. rabbitTalkFrame
	/// counts frames while its balloon is up.
	/// </summary>
	int rabbitFrame;
	int rabbitTalkFrame;
	int rabbitTalk;
	int rabbitTalkAnim;

	/// <summary>
	/// Counts shovel hits on the truck for this component's lifetime. The fifth hit shows the old
	/// man and, once its animation ends, saves and loads GameOver1.
	/// </summary>
	int tapCount;

	void Start () {
		
	}
	
	void Update () {
		// Both gates return before any animation code, so while either is off the running
		// sequences pause too, not just input.
		if(!DataManager.AllTouchEnable)return;
		if(!ItemBehaviour.TouchEnable)return;


		// DelayTap swallows input until the button is released, so a press already handled
		// elsewhere is not acted on here.
		if(ItemBehaviour.DelayTap){
			if(Input.GetMouseButtonUp(0)){
				ItemBehaviour.DelayTap=false;
			}
			return;
		}

		// The else-if chain sets the priority dig, hit, rabbit talk, rabbit movement, then input.
		// Only one sequence advances per frame, and taps are ignored while any of them runs.
		if(digFrame>0){
			digFrame++;
			// With digFrame starting at 1, digAnim rises at frames 3, 6, 9 and so on. The hole
			// flag is set at frame 12 (digAnim 5), and the sequence ends at frame 21 when digAnim
			// reaches 8.
			if(digFrame%3==0){
				digAnim++;
				if(digAnim<8){
					GameObject.Find("Scenes").transform.FindChild("03_02/Hole/Dig").gameObject.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("Common/DigAnim","dig"+digAnim);
					if(digAnim==5){
						Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenHole03_02,true);
					}
				}else{
					digFrame=0;
					digAnim=0;
					GameObject.Find("Scenes/03_02/Hole").transform.FindChild("Dig").gameObject.SetActive(false);
					// Only when all five OpenHole flags are set is DisposalSchop raised and the
					// shovel used up. Digging the last of those holes consumes the shovel.
					if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_02]&&
						SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_02]&&
						SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_03]&&
					   SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_04]&&
					   SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole01_04]){
						SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DisposalSchop]=true;
						ItemBehaviour.itemUI.useItem(DataManager.Item.Schop);
					}
				}
			}
		}else
		if(hitFrame>0){
			hitFrame++;
			// Step n appears at hitFrame 3n, so the seven steps run from frame 3 to 21 and cleanup
			// happens at frame 24. The rotations +12, +16, +13, then -13, -16, -12 sum to zero, so
			// the truck ends at its starting angle.
			if(hitFrame%3==0){
				hitAnim++;
				GameObject star= GameObject.Find("Scenes/03_02").transform.FindChild("Star").gameObject;
				if(hitAnim<8){
					GameObject truck= GameObject.Find("Scenes").transform.FindChild("03_02/Hit2").gameObject;
					if(hitAnim==1){
						truck.transform.localPosition=new Vector3(1.35f,1.47f,10f);
						truck.transform.Rotate(new Vector3(0,0,12));

					}else if(hitAnim==2){
						truck.transform.localPosition=new Vector3(1.09f,1.41f,10f);
						truck.transform.Rotate(new Vector3(0,0,16));

					}else if(hitAnim==3){
						// The hit sound plays at step 3, the furthest swing, and the star sprites
						// run from step 4 to 7.
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hit);
						truck.transform.localPosition=new Vector3(0.92f,1.25f,10f);
						truck.transform.Rotate(new Vector3(0,0,13));

					}else if(hitAnim==4){
						star.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/02/HitAnim","star_1");
						star.SetActive(true);
						truck.transform.localPosition=new Vector3(1.09f,1.41f,10f);
						truck.transform.Rotate(new Vector3(0,0,-13));

					}else if(hitAnim==5){
						star.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/02/HitAnim","star_2");
						truck.transform.localPosition=new Vector3(1.35f,1.47f,10f);
						truck.transform.Rotate(new Vector3(0,0,-16));

					}else if(hitAnim==6){
						star.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/02/HitAnim","star_3");
						truck.transform.localPosition=new Vector3(1.6f,1.51f,10f);
						truck.transform.Rotate(new Vector3(0,0,-12));

					}else if(hitAnim==7){
						star.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/02/HitAnim","star_4");
						truck.transform.localPosition=new Vector3(1.6f,1.51f,10f);
					}
				}else{
					hitFrame=0;
					hitAnim=0;
					GameObject.Find("Scenes/03_02").transform.FindChild("Hit2").gameObject.SetActive(false);
					star.SetActive(false);
					// tapCount was raised in LeftClick, so only the animation of the fifth hit
					// ends the scene, and the save comes before the fade.
					if(tapCount==5){
						DataManager.saveData(3,2);
						SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("GameOver1",3);
						ItemBehaviour.TouchEnable=false;
					}
				}
			}
		}else
		if(rabbitTalkFrame>0){
			rabbitTalkFrame++;
			// Toggles between rabbitFront_0 and rabbitFront_1 every 4 frames.
			if(rabbitTalkFrame%4==0){
				rabbitTalkAnim++;
				if(rabbitTalkAnim>1)rabbitTalkAnim=0;
				GameObject.Find("Scenes").transform.FindChild("03_02/Rabbit").gameObject.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("Common/RabbitAnim","rabbitFront_"+rabbitTalkAnim);
			}
			
			// A release counts only after 15 frames, so the tap that summoned the rabbit cannot
			// dismiss it at once. The first counted release sets rabbitTalk to 1 and closes the
			// balloon.
			if(rabbitTalkFrame>15&&Input.GetMouseButtonUp(0)){
				rabbitTalkFrame=1;
				rabbitTalk++;
				if(rabbitTalk==1){
					rabbitTalkFrame=0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<Text>().text=string.Empty;
					GameObject.Find("Scenes/03_02/Rabbit/Balloon").gameObject.SetActive(false);
					GameObject.Find("Scenes/03_02/Rabbit").gameObject.SetActive(false);
				}
			}
		}else
		if(rabbitFrame>0){
			GameObject rabbit= GameObject.Find("Scenes/03_02/Rabbit");
			// The rabbit starts at y 1.48 and sinks 0.2 per frame until it is below -2.26, about
			// 19 frames. It then rises 0.1 per frame until it is above 0, where it speaks.
			if(rabbitFrame==1){
				rabbit.transform.localPosition=new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y-0.2f,rabbit.transform.localPosition.z);
				if(rabbit.transform.localPosition.y<-2.26f){
					rabbitFrame=2;
				}
			}else if(rabbitFrame==2){
				rabbit.transform.localPosition=new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y+0.1f,rabbit.transform.localPosition.z);
				if(rabbit.transform.localPosition.y>0){
					rabbitFrame=0;
					rabbitTalkFrame=1;
					rabbitTalk=0;
					// Places the shared talk text beside the rabbit and picks the line with
					// DataManager.Language as the array index.
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition=new Vector3(62.6f,130.3f,0);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<Text>().text=RabbitTalkNothing[DataManager.Language];

					GameObject.Find("Scenes/03_02/Rabbit").transform.FindChild("Balloon").gameObject.SetActive(true);
				}
			}
		}else{
			if(Input.GetMouseButtonDown(0)){
				LeftClick();
			}
			if(Input.GetMouseButton(0)){
				LeftDrag();
			}
			if(Input.GetMouseButtonUp(0)){
				LeftUp();
			}
		}
	}

	void LeftClick(){
		Vector3 mousePos = Input.mousePosition;
		// A z of 10 places the point 10 units in front of the camera for the 2D overlap test.
		Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,10.0f));

		firstTapPoint = mousePos;
		
		//コライダーが有るかどうか調査する
		Collider2D[] _coll  = Physics2D.OverlapPointAll (tapPoint);
		
		//なんかのコライダーがあったら
		foreach(Collider2D col in _coll){
			if(col.name=="HoleTouch"){
				// The shovel on an unopened hole starts digging. Once the hole is open, the rabbit
				// item starts the rabbit sequence. Any other item only gets a pig comment.
				if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_02]){
					if(ItemBehaviour.itemUI.selectItem==DataManager.Item.Schop){
								SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Schop);
							digFrame=1;
							GameObject.Find("Scenes/03_02/Hole").transform.FindChild("Dig").gameObject.SetActive(true);
					}else{
								ItemBehaviour.dispPigComment(PigComment.CommentID.TruckDepression);
					}
				}else{
					if(ItemBehaviour.itemUI.selectItem==DataManager.Item.Rabbit){
						
						GameObject.Find("Scenes/03_02").transform.FindChild("Rabbit").gameObject.SetActive(true);
						GameObject.Find("Scenes/03_02/Rabbit").transform.localPosition=new Vector3(1.97f,1.48f,10);
						rabbitFrame=1;
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hole);
					}else{
						ItemBehaviour.dispPigComment(PigComment.CommentID.TruckHole);
					}
				}
			}else if(col.name=="Truck"){
					if(ItemBehaviour.itemUI.selectItem==DataManager.Item.Schop){

						tapCount++;
					ItemBehaviour.dispPigComment(PigComment.CommentID.Crazy);
						GameObject truck=GameObject.Find("Scenes/03_02").transform.FindChild("Hit2").gameObject;
						truck.SetActive(true);
						hitFrame=1;
						hitAnim=0;
						// The old man appears on the tap of the fifth hit, before its animation
						// plays; the game over follows in Update.
						if(tapCount==5){
						GameObject.Find("Scenes/03_02").transform.FindChild("Oldman").gameObject.SetActive(true);
						}
					}else{
					ItemBehaviour.dispPigComment(PigComment.CommentID.Truck);
					}
			}
		}
	}
	
	void LeftDrag(){
		Vector3 mousePos = Input.mousePosition;
		Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,10.0f));
		
		//移動の方向閾値超えたら発動
		if(firstTapPoint==new Vector3())return;
		// A horizontal move of more than 50 pixels from the press start changes scene: dragging
		// left goes to scene 3, dragging right to scene 1. Clearing firstTapPoint makes one drag
		// fire only once.
		if(firstTapPoint.x-mousePos.x>50){
			Stage03.ChangeScene(3,(int)ItemBehaviour.direction.left);
			firstTapPoint=new Vector3();
		}else if(firstTapPoint.x-mousePos.x<-50){
			Stage03.ChangeScene(1,(int)ItemBehaviour.direction.right);
			firstTapPoint=new Vector3();
		}
	}
	void LeftUp(){
		Vector3 mousePos = Input.mousePosition;
		Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,10.0f));
		
		//変数のリセット
		firstTapPoint=new Vector3();
	}
}
