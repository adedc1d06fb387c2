/*
 * Runs a scene with a locked stable and a horse. Tapping the stable opens a puzzle, then opens the
 * door, then moves to Stage04. Tapping the horse equips gear, plays dialogue, or starts the riding
 * animation that ends in Ending1. LeftClick starts each sequence by setting a counter or flag, and
 * Update advances at most one per frame, passing input to LeftClick, LeftDrag and LeftUp only when
 * none is active. Puzzle mode is entered in LeftClick and left only through the public
 * closePazzle, which this class never calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class P03_03 : MonoBehaviour {
	/// <summary>
	/// Press start in screen pixels. The zero vector means no swipe is being tracked.
	/// </summary>
	Vector3 firstTapPoint;
	
	public Camera camera;

	string[,] HorseTalk=new string[2,7]{
		{"あぁ、しんどいなぁ...","ん？！[脱出:だっしゅつ]すんのか？\nまあ、がんばれよ","おいはもう[老馬:ろうば]だし、\n[力:ちから]になれねよ。\nなによりめんどくさい","こう[見:み]えても\n[昔:むかし]はダービー[制覇:せいは]\nしたんだけどなぁ...","こう[見:み]えても\n[昔:むかし]はダービー[制覇:せいは]\nしたんだけどなぁ...","[懐:なつ]かしいな。\n[昔:むかし]の[勝負着:しょうぶぎ]だ","うおっ！\nニンジン[食:た]べたい！"},
		{"I'm tired.","Do you escape? Good luck!","I'm old horse..., I can't help you. It's troublesome above all.","Even if it's seen so, I win the victory in the Derby before.","Even if it's seen so, I win the victory in the Derby before.","I'm homesick. That's a costume for my old games.","Wow! I'd like to eat carrot!"}
	};

	/// <summary>
	/// Counts frames of the door opening; 0 means idle.
	/// </summary>
	int doorOpenFrame;

	/// <summary>
	/// True while the arrow-key puzzle is open. It blocks all other Update work until closePazzle
	/// clears it.
	/// </summary>
	bool dispPazzle;

	/// <summary>
	/// horseTalk is a dialogue cursor. Starting at 10 runs the long greeting through 14, while
	/// starting at 0 shows a single line that closes on the next counted release.
	/// </summary>
	int horseTalkFrame;
	int horseTalk;
	int horseTalkAnim;

	/// <summary>
	/// pigJumpAnim is the ride animation's stage, 0 to 7. pigJumpFrame counts frames but is only
	/// compared in stage 7.
	/// </summary>
	int pigJumpFrame;
	int pigJumpAnim;

	void Start () {
		
	}
	
	void Update () {
		if(!DataManager.AllTouchEnable)return;
		if(!ItemBehaviour.TouchEnable)return;
		
		if(ItemBehaviour.DelayTap){
			if(Input.GetMouseButtonUp(0)){
				ItemBehaviour.DelayTap=false;
			}
			return;
		}

		// With the puzzle open, nothing below runs, including taps and swipes on the scene.
		if(dispPazzle){

		}else
		if(doorOpenFrame>0){
			GameObject stable=GameObject.Find("Scenes/03_03/Stable");
			
			doorOpenFrame++;
			// A door tap sets shutter_1 at frame 1, shutter_2 appears at frame 20, and OpenStable
			// is set at frame 40, so the next stable tap leaves the scene.
			if(doorOpenFrame==20){
				GameObject.Find("Scenes/03_03/Shutter").transform.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/03/Shutter","shutter_2");
			}else if(doorOpenFrame>=40){
				doorOpenFrame=0;
				Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenStable,true);
			}
		}else
		if(pigJumpFrame>0){
			pigJumpFrame++;
			// Stage 0 slides RideAnim left 0.1 per frame and clamps it at x 1.59. Stages 1 and 2
			// squash the pig to 0.8 height and stretch it back to 1.0 at 0.04 per frame.
			if(pigJumpAnim==0){
				GameObject anim=GameObject.Find("Scenes/03_03/RideAnim");
				anim.transform.localPosition=new Vector3(anim.transform.localPosition.x-0.1f,anim.transform.localPosition.y,anim.transform.localPosition.z);
				if(anim.transform.localPosition.x<1.590f){
					anim.transform.localPosition=new Vector3(1.590f,anim.transform.localPosition.y,anim.transform.localPosition.z);
					pigJumpAnim=1;
				}
			}else if(pigJumpAnim==1){
				GameObject piggy=GameObject.Find("Scenes/03_03/RideAnim/RidingPig");
				piggy.transform.localScale=new Vector3(piggy.transform.localScale.x,piggy.transform.localScale.y-0.04f,piggy.transform.localScale.z);
				if(piggy.transform.localScale.y<0.8f){
					piggy.transform.localScale=new Vector3(piggy.transform.localScale.x,0.8f,piggy.transform.localScale.z);
					pigJumpAnim=2;
				}
			}else if(pigJumpAnim==2){
				GameObject piggy=GameObject.Find("Scenes/03_03/RideAnim/RidingPig");
				piggy.transform.localScale=new Vector3(piggy.transform.localScale.x,piggy.transform.localScale.y+0.04f,piggy.transform.localScale.z);
				if(piggy.transform.localScale.y>1.0f){
					piggy.transform.localScale=new Vector3(piggy.transform.localScale.x,1.0f,piggy.transform.localScale.z);
					pigJumpAnim=3;
				}
			}else if(pigJumpAnim==3){
				// Stages 3 and 4 raise the pig 0.15 per frame. Crossing y 0 hides its shadow, and
				// at y 1.86 sorting orders 12 and 13 make the pig and helmet draw over
				// lower-ordered sprites.
				GameObject piggy=GameObject.Find("Scenes/03_03/RideAnim/RidingPig");
				piggy.transform.localPosition=new Vector3(piggy.transform.localPosition.x,piggy.transform.localPosition.y+0.15f,piggy.transform.localPosition.z);
				if(piggy.transform.localPosition.y>0.0f){
					GameObject.Find("Scenes/03_03/RideAnim/PigShadow").gameObject.SetActive(false);
					pigJumpAnim=4;
				}
			}else if(pigJumpAnim==4){
				GameObject piggy=GameObject.Find("Scenes/03_03/RideAnim/RidingPig");
				piggy.transform.localPosition=new Vector3(piggy.transform.localPosition.x,piggy.transform.localPosition.y+0.15f,piggy.transform.localPosition.z);
				if(piggy.transform.localPosition.y>1.860f){
					piggy.transform.localPosition=new Vector3(piggy.transform.localPosition.x,1.860f,piggy.transform.localPosition.z);
					piggy.GetComponent<SpriteRenderer>().sortingOrder=12;
					piggy.transform.FindChild("RidingHelmet").GetComponent<SpriteRenderer>().sortingOrder=13;
					pigJumpAnim=5;
				}
			}else if(pigJumpAnim==5){
				// The pig drops 0.1 per frame to 1.15 while its child helmet moves up 0.05
				// locally, so the helmet's net world motion is down only 0.05, half the pig's.
				// Stage 6 then settles the helmet back to 2.07.
				GameObject piggy=GameObject.Find("Scenes/03_03/RideAnim/RidingPig");
				GameObject helmet=GameObject.Find("Scenes/03_03/RideAnim/RidingPig/RidingHelmet");
				piggy.transform.localPosition=new Vector3(piggy.transform.localPosition.x,piggy.transform.localPosition.y-0.1f,piggy.transform.localPosition.z);
				helmet.transform.localPosition=new Vector3(helmet.transform.localPosition.x,helmet.transform.localPosition.y+0.05f,helmet.transform.localPosition.z);

				if(piggy.transform.localPosition.y<1.15f){
					piggy.transform.localPosition=new Vector3(piggy.transform.localPosition.x,1.15f,piggy.transform.localPosition.z);
					pigJumpAnim=6;
				}
			}else if(pigJumpAnim==6){
				GameObject helmet=GameObject.Find("Scenes/03_03/RideAnim/RidingPig/RidingHelmet");
				helmet.transform.localPosition=new Vector3(helmet.transform.localPosition.x,helmet.transform.localPosition.y-0.05f,helmet.transform.localPosition.z);
				if(helmet.transform.localPosition.y<2.070f){
					helmet.transform.localPosition=new Vector3(helmet.transform.localPosition.x,2.070f,helmet.transform.localPosition.z);
					pigJumpAnim=7;
					// pigJumpFrame is reset here, so stage 7 waits about 100 frames from this
					// point before loading Ending1.
					pigJumpFrame=1;
					ItemBehaviour.itemUI.useItem(DataManager.Item.Whip4);
					GameObject.Find("Scenes/03_03/Horse").transform.FindChild("Rod").gameObject.SetActive(true);
					ItemBehaviour.dispPigComment(PigComment.CommentID.GoAhead);
				}
			}else if(pigJumpAnim==7){
				if(pigJumpFrame>100){
					// Touch is turned off before the fade so no tap can act while the level loads.
					ItemBehaviour.TouchEnable=false;
					pigJumpFrame=0;
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Ending1",1);
				}
			}

		}else
		if(horseTalkFrame>0){
			horseTalkFrame++;
			if(horseTalkFrame%4==0){
				horseTalkAnim++;
				// Cycles horse_0 to horse_8, one sprite per 4 frames.
				if(horseTalkAnim>8)horseTalkAnim=0;
				GameObject.Find("Scenes").transform.FindChild("03_03/Horse/Talk").gameObject.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/03/HorseAnim","horse_"+horseTalkAnim);
			}
			
			if(horseTalkFrame>15&&Input.GetMouseButtonUp(0)){
				horseTalkFrame=1;
				horseTalk++;
				if(horseTalk==1){
					horseTalkFrame=0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/03_03/Horse/Balloon").gameObject.SetActive(false);
				}else if(horseTalk==11){
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(HorseTalk[DataManager.Language,1]);
				}else if(horseTalk==12){
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(HorseTalk[DataManager.Language,2]);
				}else if(horseTalk==13){
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(HorseTalk[DataManager.Language,3]);
				}else if(horseTalk==14){
					horseTalkFrame=0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/03_03/Horse/Balloon").gameObject.SetActive(false);
					Stage03.changeProgressFlag(DataManager.ProgressFlag.HorseTalk,true);
				}
				// Whenever the dialogue closes, the horse sprite returns to horse_0.
				if(horseTalkFrame==0){
					horseTalkAnim=0;
					GameObject.Find("Scenes").transform.FindChild("03_03/Horse/Talk").gameObject.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/03/HorseAnim","horse_0");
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
		Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,10.0f));

		firstTapPoint = mousePos;
		
		//コライダーが有るかどうか調査する
		Collider2D[] _coll  = Physics2D.OverlapPointAll (tapPoint);
		
		//なんかのコライダーがあったら
		foreach(Collider2D col in _coll){
			if(col.name=="TouchStable"){
				// Tapping the stable steps through its states. It shows the puzzle until
				// OpenStableLock is set, then opens the door until OpenStable is set, then leaves
				// for Stage04.
				if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenStableLock]){
					// Setting dispPazzle halts Update until closePazzle runs, and the sub-window
					// is shown together with the panel.
					dispPazzle=true;
					GameObject.Find("Scenes/03_03").transform.FindChild("ArrowKeyPanel").gameObject.SetActive(true);
					ItemBehaviour.displaySubWindow(true);
				}else if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenStable]){
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.OpenDoor);
					doorOpenFrame=1;
					GameObject.Find("Scenes/03_03/Shutter").transform.GetComponent<SpriteRenderer>().sprite=ItemBehaviour.GetSprite("03/03/Shutter","shutter_1");
				}else{
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Move);
					SingletonMonoBehaviour<DataManager>.Instance.movePlace=1;
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Stage04",1);
					// Touch is disabled so no further tap acts during the fade to Stage04.
					ItemBehaviour.TouchEnable=false;
				}
			}else if(col.name=="Stable"){
				ItemBehaviour.dispPigComment(PigComment.CommentID.Stable);
			}else if(col.name=="Horse"){
				// Moves the shared talk text next to the horse for any reply this tap produces.
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition=new Vector3(-57.2f,139.2f,0);
				bool equipped=false;
				if(ItemBehaviour.itemUI.selectItem==DataManager.Item.Hood){
					Stage03.changeProgressFlag(DataManager.ProgressFlag.EquipHood,true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Hood);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.HoseEquip);
					equipped=true;
				}else if(ItemBehaviour.itemUI.selectItem==DataManager.Item.Reins){
					Stage03.changeProgressFlag(DataManager.ProgressFlag.EquipReins,true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Reins);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.HoseEquip);
					equipped=true;
				}else if(ItemBehaviour.itemUI.selectItem==DataManager.Item.Saddle){
					Stage03.changeProgressFlag(DataManager.ProgressFlag.EquipSaddle,true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Saddle);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.HoseEquip);
					equipped=true;
				}else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipHood]
				         &&SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipReins]
				         &&SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipSaddle]
				         &&SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipGoggles]
				         &&SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipHelmet]
				         &&ItemBehaviour.itemUI.selectItem==DataManager.Item.Whip4){

					DataManager.saveData(3,3);
					pigJumpFrame=1;
					GameObject.Find("Scenes/03_03").transform.FindChild("RideAnim").gameObject.SetActive(true);
				}else if(ItemBehaviour.itemUI.selectItem==DataManager.Item.Carrot
				         ||ItemBehaviour.itemUI.selectItem==DataManager.Item.Whip4){
					horseTalkFrame=1;
					horseTalk=0;
					GameObject.Find("Scenes/03_03/Horse").transform.FindChild("Balloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Horse);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(HorseTalk[DataManager.Language,6]);
				}else{
					// Before HorseTalk the long greeting runs, starting at index 10. After it, a
					// single line is shown.
					if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.HorseTalk]){
						horseTalkFrame=1;
						horseTalk=10;
						GameObject.Find("Scenes/03_03/Horse").transform.FindChild("Balloon").gameObject.SetActive(true);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Horse);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(HorseTalk[DataManager.Language,0]);
					}else{
						horseTalkFrame=1;
						horseTalk=0;
						GameObject.Find("Scenes/03_03/Horse").transform.FindChild("Balloon").gameObject.SetActive(true);
						
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Horse);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(HorseTalk[DataManager.Language,4]);
					}
				}
				if(equipped){
					if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipHood]
					   &&SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipReins]
					   &&SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipSaddle]){
						horseTalkFrame=1;
						horseTalk=0;
						GameObject.Find("Scenes/03_03/Horse").transform.FindChild("Balloon").gameObject.SetActive(true);
						
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Horse);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(HorseTalk[DataManager.Language,5]);
					}
				}
			}
		}
	}
	
	void LeftDrag(){
		Vector3 mousePos = Input.mousePosition;
		Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,10.0f));
		
		//移動の方向閾値超えたら発動
		if(firstTapPoint==new Vector3())return;
		// Swiping more than 50 pixels left goes to scene 4 and right to scene 2. Clearing
		// firstTapPoint stops repeat triggers during the same drag.
		if(firstTapPoint.x-mousePos.x>50){
			Stage03.ChangeScene(4,(int)ItemBehaviour.direction.left);
			firstTapPoint=new Vector3();
		}else if(firstTapPoint.x-mousePos.x<-50){
			Stage03.ChangeScene(2,(int)ItemBehaviour.direction.right);
			firstTapPoint=new Vector3();
		}
	}
	void LeftUp(){
		Vector3 mousePos = Input.mousePosition;
		Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,10.0f));
		
		//変数のリセット
		firstTapPoint=new Vector3();
	}

	/// <summary>
	/// Leaves puzzle mode by hiding the panel and sub-window. It sets DelayTap so Update ignores
	/// input until the current press is released, which keeps the closing tap from reaching the
	/// stable.
	/// </summary>
	public void closePazzle(){
		dispPazzle=false;
		GameObject.Find("Scenes/03_03").transform.FindChild("ArrowKeyPanel").gameObject.SetActive(false);
		ItemBehaviour.DelayTap=true;
		ItemBehaviour.displaySubWindow(false);
	}
}
