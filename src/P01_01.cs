/*
 * Runs one scene of the first stage each frame. It holds input behind global touch flags and shows
 * the two how-to panels once each. Then it runs at most one timed sequence (container wobble, cat
 * dialogue, cat fade-out or open panel) before falling through to ordinary tap and swipe handling.
 * LeftClick hit-tests 2D colliders under the pointer and starts those sequences by setting the
 * counters and flags that Update then advances. Progress lives in the shared DataManager flags, so
 * the cat, the door and the tutorial change once earlier steps are done.
 */
using UnityEngine;
using UnityEngine.UI;

public class P01_01 : MonoBehaviour
{
  /// <summary>
  /// Screen-pixel position of the current press; the zero vector means no swipe is pending.
  /// </summary>
  private Vector3 firstTapPoint;
  public Camera camera;
  private bool catTouch = false;
  /// <summary>
  /// Frames of the cat fade-out; it is not reset here after the cat is collected.
  /// </summary>
  private int catFrame = 0;
  private bool dispPazzle = false;
  /// <summary>
  /// Container wobble counter: 0 means idle, and a TankTouch tap sets it to 1.
  /// </summary>
  private int containerFrame = 0;
  /// <summary>
  /// Frames since the current cat line began; 0 means no dialogue is running.
  /// </summary>
  private int catTalkFrame = 0;
  /// <summary>
  /// Dialogue step: 0 and 1 are the joining lines, reaching 2 ends them; 10 is the goodbye line,
  /// reaching 11 ends it.
  /// </summary>
  private int catTalk;
  private int catTalkAnim;

  private bool howTo = false;

  /// <summary>
  /// Starting at the full count means the sleeping bubble is idle; a tap on the sleeping cat resets
  /// it to 0.
  /// </summary>
  private int baloonFrame = ItemBehaviour.kSleepBaloonFrames;

  /// <summary>
  /// The first index is DataManager.Language (0 or 1); the columns are the greeting, the joining
  /// line and the goodbye.
  /// </summary>
  private string[,] CatTalk = {
    { "もう！\n[朝:あさ]からなによ！", "[脱出:だっしゅつ]するの？\nなんだか[面白:おもしろ]そうね。\n[付:つ]いてくわ！", "もう[疲:つか]れちゃった！\nじゃ、がんばってね！" },
    { "Such early morning, what?", "Do you escape? Because it seems fascinating, I follow!", "I'm already tired! Good luck!" }
  };

  // Use this for initialization
  void Start () 
  {
  }

  public void Load() {
    // Hides the sleeping bubble so it is not left visible when the scene is loaded.
    GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Sleeping").gameObject.SetActive(false);
  }

  // Update is called once per frame
  void Update()
  {
    if(!DataManager.AllTouchEnable) {
      return;
    }

    if(!ItemBehaviour.TouchEnable) {
      return;
    }

    // Swallows the rest of a tap that closed an overlay, so that tap's release does not also reach
    // the scene below.
    if(ItemBehaviour.DelayTap) {
      if(Input.GetMouseButtonUp(0)) {
        ItemBehaviour.DelayTap = false;
      }

      return;
    }

    // A tutorial panel is showing, so the next press hides it and sets its flag. The following
    // frame then shows panel 2, or resumes play once both flags are set.
    if(howTo) {
      if(Input.GetMouseButtonDown(0)) {
        if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DispHowTo1]) {
          Stage01.changeProgressFlag(DataManager.ProgressFlag.DispHowTo1, true);
          GameObject.Find("UI/HowTo").transform.FindChild("1").gameObject.SetActive(false);
          // Language 0 uses the plain child names and any other language the "e" variants.
          GameObject.Find("Canvas/HowTo").transform.FindChild((DataManager.Language == 0 ? "1" : "1e")).gameObject.SetActive(false);
        } else if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DispHowTo2]) {
          Stage01.changeProgressFlag(DataManager.ProgressFlag.DispHowTo2, true);
          GameObject.Find("UI/HowTo").transform.FindChild("2").gameObject.SetActive(false);
          GameObject.Find("Canvas/HowTo").transform.FindChild((DataManager.Language == 0 ? "2" : "2e")).gameObject.SetActive(false);
          // Hints are switched back on only after the second panel has been seen.
          ItemBehaviour.EnableHint = true;
        }
        GameObject.Find("UI/HowTo").transform.FindChild("Mask").gameObject.SetActive(false);

        howTo = false;
        ItemBehaviour.DelayTap = true;
      }

      return;
    }

    // Panels show in order: panel 2 can only appear after DispHowTo1 is set.
    if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DispHowTo1]) {
      GameObject.Find("UI/HowTo").transform.FindChild("Mask").gameObject.SetActive(true);
      GameObject.Find("UI/HowTo").transform.FindChild("1").gameObject.SetActive(true);
      GameObject.Find("Canvas/HowTo").transform.FindChild(DataManager.Language == 0 ? "1" : "1e").gameObject.SetActive(true);
      howTo = true;
      ItemBehaviour.EnableHint = false;
      return;
    } else if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DispHowTo2]) {
      GameObject.Find("UI/HowTo").transform.FindChild("Mask").gameObject.SetActive(true);
      GameObject.Find("UI/HowTo").transform.FindChild("2").gameObject.SetActive(true);
      GameObject.Find("Canvas/HowTo").transform.FindChild(DataManager.Language == 0 ? "2" : "2e").gameObject.SetActive(true);
      howTo = true;

      ItemBehaviour.EnableHint = false;
      return;
    } else {
      // Wobble trace from the tap's -7° turn at frame 1: +7° at frame 5, +7° at frame 10, then -7°
      // at frame 15 and the counter resets. The net turn is 0°, so the container ends where it
      // started.
      if(containerFrame > 0) {
        containerFrame++;
        if(containerFrame == 15) {
          containerFrame = 0;
          GameObject.Find("Scenes").transform.FindChild("01_01/House/Container").transform.Rotate(new Vector3(0f, 0f, -7f));
        } else if(containerFrame % 5 == 0) {
          GameObject.Find("Scenes").transform.FindChild("01_01/House/Container").transform.Rotate(new Vector3(0f, 0f, 7f));
        }

        return;
      }

      // This counter does not return, so taps are still handled while the bubble is up.
      if(baloonFrame < ItemBehaviour.kSleepBaloonFrames) {
        baloonFrame++;
        if(baloonFrame == ItemBehaviour.kSleepBaloonFrames) {
          GameObject.Find("Scenes/01_01/Cat/Sleeping").gameObject.SetActive(false);
        }
      }
      
      if(catTalkFrame > 0) {
        catTalkFrame++;
        // Every 3 frames the talk sprite advances through cat_0, cat_1, cat_2, cat_1 (step 3
        // reuses sprite 1), then repeats.
        if(catTalkFrame % 3 == 0) {
          catTalkAnim++;
          if(catTalkAnim > 3) {
            catTalkAnim = 0;
          }
          GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/01/CatAnim", "cat_" + (catTalkAnim == 3 ? 1 : catTalkAnim));
        }
      
        // The 15-frame wait keeps a quick release from skipping a line; setting the counter back
        // to 1 restarts that wait for the next line.
        if(catTalkFrame > 15 && Input.GetMouseButtonUp(0)) {
          catTalkFrame = 1;
          catTalk++;
          if(catTalk == 1) {
            GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CatTalk[DataManager.Language, 1]);
          } else if(catTalk == 2) {
            catTalkFrame = 0;
            GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
            GameObject.Find("Scenes/01_01/Cat/Balloon").gameObject.SetActive(false);
            catTouch = true;
            GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Talk").gameObject.SetActive(false);
          } else if(catTalk == 11) {
            catTalkFrame = 0;
            GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
            GameObject.Find("Scenes/01_01/Cat/Balloon").gameObject.SetActive(false);
            GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Talk").gameObject.SetActive(false);
            GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Sleep").gameObject.SetActive(true);
          }
        }
      
        return;
      }
    
      if(catTouch) {
        GameObject cat = GameObject.Find("Scenes/01_01/Cat");
        GameObject shadow = GameObject.Find("Scenes/01_01/Cat/CatShadow");
        // Post-increment: catFrame 0 gives alpha 0.97 and catFrame 29 gives 0.1. On the next frame
        // 30 fails the test and the cat is granted.
        if(catFrame++ < 30) {
          cat.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f - (catFrame * 0.03f));
          shadow.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f - (catFrame * 0.03f));
        } else {
          // The CatGet flag set here sends later cat taps to the goodbye branch.
          Stage01.changeProgressFlag(DataManager.ProgressFlag.CatGet, true);
          ItemBehaviour.itemUI.getItem(DataManager.Item.Cat);
          catTouch = false;
        }
      
        return;
      }
      
      // While a panel is open, only its close buttons react and every other tap is ignored.
      if(dispPazzle) {
        if(Input.GetMouseButtonDown(0)) {      
          Vector3 tapPoint = Input.mousePosition;   
          // The z of 10 places the point 10 units in front of the camera; OverlapPointAll only
          // uses x and y.
          Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tapPoint.x, tapPoint.y, 10f));
          Collider2D[] c2ds =  Physics2D.OverlapPointAll(worldPoint);
      
          foreach (Collider2D col in c2ds)
          {
            if(col.gameObject.name == "Close") {
              SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
              dispPazzle = false;
              GameObject.Find("Scenes/01_01").transform.FindChild("Panel").gameObject.SetActive(false);
              ItemBehaviour.DelayTap = true;
              ItemBehaviour.displaySubWindow(false);
            } else if(col.gameObject.name == "HowToClose") {
              SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cancel);
              dispPazzle = false;
              GameObject.Find("Scenes/01_01").transform.FindChild("HowTo").gameObject.SetActive(false);
              // Closing the signboard also brings back the hint button and item details that
              // opening it hid.
              GameObject.Find("Canvas").transform.FindChild("Signboard").gameObject.SetActive(false);
              ItemBehaviour.DelayTap = true;
              ItemBehaviour.displaySubWindow(false);

              GameObject.Find("UI").transform.FindChild("Hint").gameObject.SetActive(true);
              ItemBehaviour.itemUI.enableDispItemDetail = true;
            }
          }
        }
      
        return;
      }
    }

    //Left Click
    if (Input.GetMouseButtonDown(0)) {
      // Reached only when no tutorial, sequence or panel has returned earlier in this frame.
      LeftClick();
    }
    if(Input.GetMouseButton(0)) {
      LeftDrag();
    }
    #region LEFT UP
    if(Input.GetMouseButtonUp(0))   {
      LeftUp();
    }
    #endregion
  }

  /// <summary>
  /// Tests every collider under the press; a DoorTouch hit returns at once, while other hits let
  /// the loop go on to the remaining colliders.
  /// </summary>
  private void LeftClick() {
    Vector3 tapPoint = Input.mousePosition;   
    Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tapPoint.x, tapPoint.y, 10f));

    // Stores the press position as the start point for LeftDrag's swipe test.
    firstTapPoint = tapPoint;

    Collider2D[] c2ds =  Physics2D.OverlapPointAll(worldPoint);
    foreach (Collider2D col in c2ds)
    {
      if(col.gameObject.name == "DoorTouch") {
        // Before the dial lock is opened the door shows the lock panel; afterwards it moves to
        // Stage02 and turns touch off during the fade.
        if(!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenDialLock]) {
          dispPazzle = true;
          GameObject.Find("Scenes/01_01").transform.FindChild("Panel").gameObject.SetActive(true);

          ItemBehaviour.displaySubWindow(true);
        } else {
          SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Move);
          SingletonMonoBehaviour<DataManager>.Instance.movePlace = 1;
          SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Stage02", 1.0f);
          ItemBehaviour.TouchEnable = false;
        }

        return;
      } else if(col.gameObject.name == "Cat") {
        
        // Three cat states. If the pig has woken and the cat is not yet taken, it talks and
        // joins. If it is already taken, it says goodbye and goes back to sleep. Otherwise it only
        // shows the sleeping bubble and a comment.
        if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.Awake]
          && !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.CatGet]) {
          col.transform.FindChild("Balloon").gameObject.SetActive(true);
          SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cat);

          GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CatTalk[DataManager.Language, 0]);
          // The text is shifted differently per language to fit the bubble.
          GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(DataManager.Language == 0 ? 7.5f : 0f, 145f, 0f);
          catTalkFrame = 1;
          catTalk = 0;
          catTalkAnim = 0;
          GameObject talk = GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Talk").gameObject;
          talk.SetActive(true);
          talk.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/01/CatAnim", "cat_0");
        } else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.CatGet]) {
          col.transform.FindChild("Balloon").gameObject.SetActive(true);
          SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cat);

          GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CatTalk[DataManager.Language, 2]);
          GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(DataManager.Language == 0 ? -7f : 0f, 150.2f, 0f);
          catTalkFrame = 1;
          catTalk = 10;
          catTalkAnim = 0;
          GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Sleep").gameObject.SetActive(false);
          GameObject talk = GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Talk").gameObject;
          talk.SetActive(true);
          talk.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/01/CatAnim", "cat_0");
        } else {
          // Restarting the counter keeps the sleeping bubble up for kSleepBaloonFrames frames
          // before Update hides it.
          baloonFrame = 0;
          col.gameObject.transform.FindChild("Sleeping").gameObject.SetActive(true);
          ItemBehaviour.dispPigComment(PigComment.CommentID.SleepingCat);
        }
      } else if(col.gameObject.name == "HouseTouch") {
        ItemBehaviour.dispPigComment(PigComment.CommentID.House);
      } else if(col.gameObject.name == "TankTouch") {
        SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Container);
        ItemBehaviour.dispPigComment(PigComment.CommentID.Tank);
        GameObject.Find("Scenes").transform.FindChild("01_01/House/Container").transform.Rotate(new Vector3(0f, 0f, -7f));
        // Counting starts at 1 so Update sees a running wobble on the next frame.
        containerFrame = 1;
      } else if(col.gameObject.name == "Signboard") {
        dispPazzle = true;
        GameObject.Find("Scenes/01_01").transform.FindChild("HowTo").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.FindChild("Signboard").gameObject.SetActive(true);

        ItemBehaviour.displaySubWindow(true);
        GameObject.Find("UI").transform.FindChild("Hint").gameObject.SetActive(false);
        // The signboard hides the hint button and item details until its HowToClose button is
        // tapped.
        ItemBehaviour.itemUI.enableDispItemDetail = false;
      }
    }
  }

  /// <summary>
  /// Turns a horizontal drag of more than 50 pixels into a scene change: dragging left goes to
  /// scene 2 and dragging right goes to scene 4.
  /// </summary>
  private void LeftDrag() {
    Vector3 tapPoint = Input.mousePosition;   
    Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tapPoint.x, tapPoint.y, 10f));

    // No press is recorded, or a swipe already fired during this drag.
    if(firstTapPoint == default(Vector3)) {
      return;
    }
    if(firstTapPoint.x - tapPoint.x > 50f) {
      Stage01.ChangeScene(2, (int)ItemBehaviour.direction.left);
      // Clearing the start point lets one drag change the scene only once.
      firstTapPoint = default(Vector3);
    } else if(firstTapPoint.x - tapPoint.x < -50f) {
      Stage01.ChangeScene(4, (int)ItemBehaviour.direction.right);
      firstTapPoint = default(Vector3);
    }
  }

  private void LeftUp() {
    Vector3 tapPoint = Input.mousePosition;   
    Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(tapPoint.x, tapPoint.y, 10f));

    // Ends the drag so that a later hold cannot turn an old press into a swipe.
    firstTapPoint = default(Vector3);
  }

  /// <summary>
  /// Closes the dial-lock panel and sets OpenDialLock, so the next DoorTouch tap leads to Stage02.
  /// </summary>
  public void clearPazzle() {
    SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.OpenDoor);
    dispPazzle = false;
    GameObject.Find("Scenes/01_01").transform.FindChild("Panel").gameObject.SetActive(false);
    ItemBehaviour.displaySubWindow(false);
    Stage01.changeProgressFlag(DataManager.ProgressFlag.OpenDialLock, true);
  }
}
