/*
 * Plays the opening: eight prologue lines in the language chosen by DataManager.Language are shown
 * one at a time. Each line fades in, stays for kDispFrame frames or until a tap, then fades out
 * with its ruby children removed. After the last line the pig plays a turn-around sprite sequence
 * and the scene fades to Stage01. The night background drifts left every frame. Everything halts
 * while the Interstitial.OnChange event reports a pause; the handler is subscribed in Start and
 * dropped in OnDisable.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using System;

public class Opening : MonoBehaviour
{
	public AdstirPlugin adstir;
	public Text prologueText;
	private int dispFrames;									//Textを画面に表示しておくフレーム数
	private const int kDispFrame = 120;						//Textを画面に表示しておくフレーム数の最大値
	private int textID;										//どの文字を表示しているかを判定するID
	private bool disp;										//文字列の表示と非表示を判定（表示中>true、　非表示中>false
	private float kCrossFadeDuration = 0.5f;				//切り替えにかかる時間（秒）
	private int crossFadeFrames;							//切り替えの経過フレーム数
	private int kCrossFadeFrame;							//切り替えにかかるフレーム数（UpdateのよびだしフレームにたいしkCrossFadeDurationをもとめた）
	private string[,] Prologue = {
		{"ぼくは、[家畜:かちく]として[生:う]まれ\n[家畜:かちく]として[育:そだ]ち\n[毎日:まいにち]のんきに[暮:く]らしていた。"
			,"ところが、ある[日:ひ]"
			,"[青:あお]いトラックに[乗:の]せられた[友達:ともだち]が\n[何処:どこ]かへ[行:い]ったきり\n[帰:かえ]ってこなくなってしまった。"
			,"そして、[仲間:なかま]たちから\n[家畜:かちく]の[運命:うんめい]を[教:おし]えてもらった。"
			,"とうとう[明日:あした]は\nぼくの[番:ばん]だ・・・。"
			,"[怖:こわ]くて[寝:ね]られずにいるうちに\nひとつの[考:かんが]えが[浮:う]かんだ。"
			,"『[牧場主:ぼくじょうぬし]がまだ[寝:ね]ている\n[早朝:そうちょう]に[脱出:だっしゅつ]しよう。』"
			,"ぼくは[家畜:かちく]から[卒業:そつぎょう]することを\n[決心:けっしん]した。"},
		{"I was born as cattle, grew up as cattle and lived easily every day."
			,"But, the day when it's here..."
			,"The friend who took a blue truck went somewhere, since they weren't returning."
			,"After that I had them tell me destiny of cattle from my friends."
			,"Tomorrow will be my turn finally...."
			,"While I was here being afraid, and without sleeping, I thought of one idea!"
			,"I'll escape the early morning when a rancher is sleeping!"
			,"I determined to graduate from cattle."}};
	
	public GameObject night;							//夜が降りていく画像のオブジェクト	
	private int pigTurnFrame;							//豚が振り返ってから画面を遷移するまでのフレーム数
	private bool stop;									//豚が振り返る処理が始まったらオープニングの処理を止める命令	
	private int pigTurnAnim = 1;						//豚が振り返るアニメーション用の静止画判別数値
	// Use this for initialization
	void Awake(){
		Application.targetFrameRate = 30;
	}
	GoogleMobileAds.Api.BannerView bannerView;
	void Start ()
	{
		// Hides the text instantly so the first line fades in from invisible.
		prologueText.CrossFadeAlpha (0f, 0f, true);
		// With the 30 fps target from Awake this is 15 frames, so a fade counts as done on the
		// 16th frame of crossFadeFrames.
		kCrossFadeFrame = (int)(kCrossFadeDuration * Application.targetFrameRate);
		
		 string unitId = "YOUR_AD_UNIT_ID";
		 // create a banner
		 bannerView = new GoogleMobileAds.Api.BannerView (
		   unitId,
		   GoogleMobileAds.Api.AdSize.Banner,
		   GoogleMobileAds.Api.AdPosition.Bottom);
		 // create AdRequest object
		 GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder ().Build ();
		 // load the banner
		 bannerView.LoadAd (request);
		 
		 Interstitial.OnChange += OnChange;
	}

	void OnDestroy()
	{
		if (bannerView != null) bannerView.Destroy();
	}
	void OnDisable(){
		Interstitial.OnChange -= OnChange;
	}
	// Update is called once per frame
	private bool isPause=false;
	void Update ()
	{
		if (isPause) {
			return;
		}
		//オープニングの背景の夜が落ちてくる処理	
		night.transform.localPosition = new Vector3 (night.transform.localPosition.x - 0.004f
		                                             , night.transform.localPosition.y
		                                             , night.transform.localPosition.z);
		// Reached after Stage01 has been requested; the night keeps drifting above this check
		// during the scene fade.
		if (stop) {
			//オープニングの背景の豚が回転するアニメーションの準備が終わったらオープニング中の処理をストップ
			return;
		}
		
		if (pigTurnFrame > 0) {
			
			pigTurnFrame++;
			// The sprite advances every 5 frames, from pigTurn2 at frame 5 up to pigTurn8 at frame
			// 35, then holds until the load at frame 121.
			if (pigTurnFrame % 5 == 0) {
				if (pigTurnAnim < 8) {
					pigTurnAnim++;
					GameObject.Find ("Opening/Pig").gameObject.GetComponent<SpriteRenderer> ().sprite = GetSprite ("Opening/pigTurn", "pigTurn" + pigTurnAnim);
				}
			}
			
			if (pigTurnFrame > 120) {				
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Stage01", 2f);
				stop = true;
			}
			return;
		}
		
		// A nonzero crossFadeFrames means a fade is running. When it ends, disp flips, and on
		// reaching hidden the current line's Ruby child is destroyed so the next line starts
		// without it.
		if (0 < crossFadeFrames) {
			
			crossFadeFrames++;
			if (kCrossFadeFrame < crossFadeFrames) {
				
				//テキストの表示と非表示を切り替え、テキストのルビの部分を表示している場合削除
				disp = !disp;
				crossFadeFrames = 0;
				if (!disp) {
					if (GameObject.Find ("Canvas/Text").transform.FindChild ("Ruby")) {
						Destroy (GameObject.Find ("Canvas/Text").transform.FindChild ("Ruby").gameObject);
					}

				}
			}			
			return;			
		}
		
		if (!disp) {
			// Prologue.Length counts both language rows, 16 entries, so halving it gives the 8
			// lines per language.
			if (Prologue.Length / 2 > textID) {
				//テキストの設定				
				prologueText.GetComponent<RubyText> ().setText (Prologue [DataManager.Language, textID]);
				
				
				//テキストの表示を開始（徐々に表示される）
				prologueText.CrossFadeAlpha (1f, kCrossFadeDuration, false);
				
				
				//生成されるルビの部分をそれぞれ徐々に表示を開始（2度通るのは処理を変えるため）
				foreach (Transform t in GameObject.Find ("Canvas/Text/Ruby").transform) {
					Debug.Log (String.Empty + t.GetComponent<Text> ().text);
					// Each ruby label is first made transparent instantly so it fades in with the
					// main text instead of appearing at full alpha.
					t.GetComponent<Text> ().CrossFadeAlpha (0f, 0f, true);
					t.GetComponent<Text> ().CrossFadeAlpha (1f, kCrossFadeDuration, false);
				}
				crossFadeFrames = 1;
			} else {
				//テキストが終わった後にふりかえる処理の初期設定
				GameObject.Find ("Opening/Pig/tail").gameObject.SetActive (false);
				GameObject.Find ("Opening/Pig").gameObject.GetComponent<SpriteRenderer> ().sprite =
					GetSprite ("Opening/pigTurn", "pigTurn" + 1);
				pigTurnFrame = 1;
			}
		}
		else {
			dispFrames ++;
			//一定時間文字を表示したらフラグを倒す
			if (kDispFrame <= dispFrames) {
				dispFrames=0;
				textID++;
				
				//テキストの非表示化を開始（徐々に非表示される）
				prologueText.CrossFadeAlpha (0f, kCrossFadeDuration, false);
				
				//ルビの部分も同様に非表示化を開始
				foreach (Transform t in prologueText.transform.FindChild ("Ruby")) {
					t.GetComponent<Text> ().CrossFadeAlpha (0f, kCrossFadeDuration, false);
				}
				crossFadeFrames = 1;
			}
		}
		if(Input.GetMouseButtonDown(0)){
			if(disp){
				Debug.Log("Touch!!");
				// Skips the remaining display time: the next frame's dispFrames becomes 121, which
				// starts the fade-out. Taps while fading or hidden do nothing.
				dispFrames=kDispFrame;
			}
		}
	}
	//画像と名前を指定する
	private Sprite GetSprite (string fileName, string spriteName){
		
    	// Returns null if no sprite loaded from the path has the requested name.
    	Sprite[] sprites = Resources.LoadAll <Sprite> (fileName);
		return Array.Find <Sprite> (sprites, (sprite) => sprite.name.Equals (spriteName));
		
	}
	public void OnChange(bool isStart){
		isPause=isStart;
	}
}
