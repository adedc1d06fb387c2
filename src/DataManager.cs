/*
 * Keeps the game's state in one DataManager that survives scene loads, and holds fixed bilingual
 * text for items and hints. Progress is a bool array indexed by ProgressFlag, plus an ordered
 * HavingItemList of Item values and moveScene/movePlace numbers. The static item tables are
 * indexed first by language (0 Japanese, 1 English) and then by the Item value. GetHint reads the
 * flags in a fixed order to choose a hint. Awake clears the flags and then dataSet marks a run of
 * steps as done. saveData, loadData and InitData copy this state to and from PlayerPrefs, and
 * OnApplicationPause saves when the app is paused in a Stage scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static members such as GetHint, saveData, loadData and InitData read instance data through
/// SingletonMonoBehaviour&lt;DataManager&gt;.Instance, so they need a live DataManager to exist
/// before they are called.
/// </summary>
public class DataManager : SingletonMonoBehaviour<DataManager> {

	/// <summary>
	/// プログレスフラグ
	/// </summary>
	public enum ProgressFlag: int {
		/// <summary>
		/// Each member's numeric value is both its index in progressFlags and the number appended
		/// to the PlayerPrefs key in saveData/loadData. For example, CatGet is 5 and is saved as
		/// "ProgressFlags5". Moving a member changes every later number, so older saves would set
		/// different steps.
		/// </summary>
		Awake,						// 最初に起きて声を聞いた

		ChickenGet,					// ニワトリに会った
		CheeseGet,					// チーズをゲットした
		EggGet,						// たまごをゲットした
		GoatGet,					// ヤギに会った
		CatGet,						// ネコに会った

		OpenDialLock,				// ダイアルロックを開けた
		OpenColorLock,				// 色合わせロックを開けた
		GetSchop,					// スコップをゲットした
		ClearBlackBoard,			// 黒板をダスターで消した
		OpenSafeLock,				// ボタンロックを開けた
		GetFork,					// フォークをゲットした
		OpenWideBoxLock,			// 四角ロックを開けた
		OpenWideBoxTop,				// 四角Box上部を開けた
		GetWheelBarrow,				// 台車をゲットした
		GetBottle,					// ビンをゲットした
		GetStrawRoll,				// 干草ロールをゲットした
		GetStraw,					// フォークで取った干草をゲットした
		PresentStraw,				// 干草ロールをウシにプレゼントした
		GetMilk,					// フォークで取った牛乳をゲットした
		PresentMilk,				// 牛乳ビンをイヌにプレゼントした
		GetDog,						// イヌに会った
		OpenGate,					// ゲートを開けた
		SetDog,						// イヌを出した
		DriveSheep,					// ヒツジを終えいだした
		GetWool,					// ヒツジから羊毛をゲットした
		PutOutRabbit,				// ウサギを出した
		GetRabbit,					// ウサギに会った
		PutWool,					// 羊毛を戻した
		PutEgg,						// たまごを戻した
		PutChicken,					// ニワトリを戻した
		BirthChick,					// ひよこが生まれた
		OpenHole03_02,				// 穴を開けた(シーン3-2
		OpenHole03_04_02,			// 穴を開けた(シーン3-4(終了後シーン3
		OpenHole03_04_03,			// 穴を開けた(シーン3-4終了後シーン3-2
		OpenHole03_04_04,			// 穴を開けた(シーン3-4終了後シーン4
		OpenHole01_04,				// 穴を開けた(シーン1-4
		PutOutBOX,					// 木箱を出した
		OpenBoxLock,				// ボックスロックを開けた
		OpenBox,					// ボックスを開けた
		GetWhip,					// ムチをゲットした
		OpenStableLock,				// 丸太を開けた
		OpenStable,					// 馬小屋を開けた
		FindCarrot,					// ニンジンが見つかった
		GetCarrot,					// ニンジンをゲットした
		GetRope,					// ロープをゲットした
		GetGoggles,					// ゴーグルをゲットした
		DownBucket,					// ロープを使ってバケツを降ろした
		GetHelmet,					// ヘルメットをゲットした
		OpenMazeLock,				// 馬小屋の迷路を開けた
		OpenMaze,					// 馬小屋を迷路を解いた
		GetReins,					// 手綱をゲットした
		OpenRouletteLock,			// 馬小屋のルーレットを開けた
		OpenRoulette,				// 馬小屋ルーレットを回した
		GetSaddle,					// ゼッケンをゲットした
		AppearanceMouse,			// ネズミの巣穴を見つけた
		PresentCheese,				// チーズをネコにプレゼントした
		GetHood,					// 馬用かぶり物をゲットした
		EquipHood,					// 馬用かぶり物を装着した
		EquipReins,					// 手綱を装着した
		EquipSaddle,				// ゼッケンを装着した
		DogTalk1,					// イヌとはなした
		HorseTalk,					// ウマに呪いをといた
		RabbitTalk,					// ウサギに労いの言葉をかけた
		EquipGoggles,				// ゴーグルを装着した
		EquipHelmet,				// ヘルメットを装着した
		DisposalSchop,				// スコップを処分した

		DispHowTo1,					// ヒントを表示した1
		DispHowTo2,					// ヒントを表示した2
		DispHowTo3,					// ヒントを表示した3
		DispHowTo4,					// ヒントを表示した4

		// 場所のスクリプトが名前で参照するフラグ（既存の番号を変えないよう末尾に追加）
		Leak,
		DogTalk2,
		CleaningHenhouse,

		/// <summary>
		/// Count is not a step but the number of steps. It sizes progressFlags and bounds every
		/// flag loop here, so a flag added before it gets storage and save support with no other
		/// change.
		/// </summary>
		Count
	};

	/// <summary>
	/// 言語
	/// </summary>
	public static int Language = 0;
	/// <summary>
	/// タッチ有効フラグ： メッセージ画面中にクリックをできるなくする
	/// </summary>
	public static bool AllTouchEnable = true;

	/// <summary>
	/// シーン移動する距離
	/// </summary>
	public static float kMoveX = 0.09603778f;
	/// <summary>
	/// 移動するカメラ距離から、STAGEの視野角を変更する
	/// </summary>
	public static float kChangeRectX = 0.030357143f;

	/// <summary>
	/// ヒント画面表示フラグ
	/// </summary>
	public static bool isDispHint = false;

	/// <summary>
	/// 電話画面表示フラグ
	/// </summary>
	public static bool isDispImobile = false;

	/// <summary>
	/// アイテム
	/// </summary>
	public enum Item {
		/// <summary>
		/// The numeric value of each Item is its column in kItemFileName, kItemGet, kItemName and
		/// kItemComment, and it is also the int written to PlayerPrefs for held items. None is 0
		/// and has an empty string in every table, so real items start at column 1.
		/// </summary>
		None,
		Cheese,			// チーズ
		Egg,			// たまご
		Bottle,			// 空きビン
		MilkBottle,		// 牛乳ビン
		Wool,			// 羊毛
		Straw,			// 干草
		Strawroll,		// 干草ロール
		Rope,			// ロープ
		Carrot,			// ニンジン
		Fork,			// フォーク
		Schop,			// スコップ
		Wheelbarrow,		// 台車
		WheelbarrowWithStraw,		// 干草ロール乗せ台車
		Goggles,		// ゴーグル
		Helmet,			// ヘルメット
		Whip1,			// ムチ
		Whip2,			// 先っぽ無しムチ
		Whip3,			// ロープ付きムチ
		Whip4,			// ニンジン付きムチ
		Hood,			// マスク
		Reins,			// 手綱
		Saddle,			// ゼッケン

		Cat,			// ネコ
		Chicken,		// ニワトリ
		Dog,			// イヌ
		Goat,			// ヤギ
		Rabbit,			// ウサギ
		Horse,			// ウマ

		CatAndGoat,		// ネコｏｎヤギ
		/// <summary>
		/// ItemMaX is 30, which equals the number of entries in kItemFileName and in each row of
		/// the other item tables (None through CatAndGoat).
		/// </summary>
		ItemMaX
	};

	/// <summary>
	/// File name for each Item, taken by the Item value. For example, Item.Fork is 10 and gives
	/// "item_fork", and Item.Wheelbarrow and Item.WheelbarrowWithStraw give the _0 and _1 variants.
	/// </summary>
	public static string[] kItemFileName = {
			"",
			"item_cheese",
			"item_egg",
			"item_bottle",
			"item_milkbottle",
			"item_wool",
			"item_straw",
			"item_strawroll",
			"item_rope",
			"item_carrot",
			"item_fork",
			"item_scoop",
			"item_wheelbarrow_0",
			"item_wheelbarrow_1",
			"item_goggles",
			"item_helmet",
			"item_whip_0",
			"item_whip_1",
			"item_whip_2",
			"item_whip_3",
			"item_hood",
			"item_reins",
			"item_saddle",

			"item_cat",
			"item_chicken",
			"item_dog",
			"item_gort",
			"item_rabbit",
			"item_horse",
			
			"item_catandgoat",
	};

	/// <summary>
	/// Message shown when an Item is gained, indexed as [Language, Item]. For Whip2 to Whip4, and
	/// for WheelbarrowWithStraw and CatAndGoat, the text describes changing an item held already.
	/// The Japanese text uses [word:reading] pairs. kItemName and kItemComment use the same layout.
	/// Because these are rectangular arrays, C# requires both rows to have the same length, so a
	/// new Item needs an entry in every row of every table, in enum order.
	/// </summary>
	public static string[,] kItemGet = new string[,]
	{
		{	
			"",																				// None
			"チーズを[手:て]に[入:い]れた！",												// Cheese
			"たまごを[手:て]に[入:い]れた！", 												// Egg		
			"[空:あ]きビンを[手:て]に[入:い]れた！",										// Bottle
			"[牛乳:ぎゅうにゅう]ビンを[手:て]に[入:い]れた！",								// MilkBottle
			"[羊毛:ようもう]を[手:て]に[入:い]れた！",										// Wool
			"[干草:ほしくさ]を[手:て]に[入:い]れた！",										// Straw		
			"[干草:ほしくさ]ロールを[手:て]に[入:い]れた！",								// Strawroll		
			"ロープを[手:て]に[入:い]れた！",												// Rope
			"ニンジンを[手:て]に[入:い]れた！",											// Carrot
			"フォークを[手:て]に[入:い]れた！",												// Fork
			"スコップを[手:て]に[入:い]れた！",											// Schop
			"[手押:てお]し[車:ぐるま]を[手:て]に[入:い]れた！",								// Wheelbarrow
			"[手押:てお]し[車:ぐるま]に\n[干草:ほしくさ]ロールを[積:つ]んだ！",			// WheelbarrowWithStraw
			"ゴーグルを[手:て]に[入:い]れた！",												// Goggles
			"ヘルメットを[手:て]に[入:い]れた！",											// Helmet
			"ムチを[手:て]に[入:い]れた！",												// Whip1
			"[先:さき]が[取:と]れた！",														// Whip1→Whip2
			"ムチの[先:さき]に\nロープを[付:つ]けてみた！",								// Whip2→Whip3
			"ムチの[先:さき]のロープに\nニンジンを[付:つ]けてみた！",						// Whip3→Whip4
			"マスクを[手:て]に[入:い]れた！",												// Hood
			"[手綱:たづな]を[手:て]に[入:い]れた！",										// Reins
			"ゼッケンを[手:て]に[入:い]れた！",											// Saddle

			"ネコが[仲間:なかま]になった！",												// Cat
			"ニワトリが[仲間:なかま]になった！",											// Chicken
			"イヌが[仲間:なかま]になった！",												// Dog
			"ヤギが[仲間:なかま]になった！",												// Goat
			"ウサギが[仲間:なかま]になった！",												// Rabbit
			"ウマが[仲間:なかま]になった！",												// Horse

			"ヤギの[上:うえ]に\nネコを[乗:の]せてみた！",									// CatAndGoat

		},
		{
			"",																				// None
			"I picked up a cheese.",														// Cheese
			"I picked up the eggs.",														// Egg
			"I picked up the empty bottle.",												// Bottle
			"I picked up a milk bottle.",													// MilkBottle
			"I picked up a wool.",															// Wool
			"I picked up a the hay.",														// Straw
			"I picked up a hay roll.",														// Strawroll
			"I picked up a rope.",															// Rope
			"I picked up a carrot.",														// Carrot
			"I picked up a fork.",															// Fork
			"I picked up a shovel.",														// Schop
			"I picked up a wheelbarrow.",													// Wheelbarrow
			"I loaded with hay roll in wheelbarrows.",										// WheelbarrowWithStraw
			"I picked up the goggles.",														// Goggles
			"I picked up a helmet.",														// Helmet
			"I picked up a whip.",															// Whip1
			"The tip of the whip is out.",													// Whip1→Whip2
			"I put a rope to whip ahead.",													// Whip2→Whip3
			"I tried to put a carrot to whip of the previous rope.",						// Whip3→Whip4
			"I picked up the mask.",														// Hood
			"I picked up the reins.",														// Reins		
			"I picked up a bib.",															// Saddle

			"A cat joined.",																// Cat
			"A chicken joined.",															// Chicken
			"A dog joined.",																// Dog
			"A goat joined.",																// Goat
			"A rabbit joined.",																// Rabbit
			"A horse joined.",																// Horse

			"A cat was taken on the goat.",													// CatAndGoat
		}
	};

	/// <summary>
	/// アイテム名
	/// </summary>
	public static string[,] kItemName = new string[,]
	{
		{
			"",
			"チーズ",
			"たまご",
			"[空:あ]きビン",
			"[牛乳:ぎゅうにゅう]ビン",
			"[羊毛:ようもう]",
			"[干草:ほしくさ]",
			"[干草:ほしくさ]ロール",
			"ロープ",
			"ニンジン",
			"フォーク",
			"スコップ",
			"[手押:てお]し[車:ぐるま]",
			"[干草:ほしくさ]ロール[乗:の]せ[手押:てお]し[車:ぐるま]",
			"ゴーグル",
			"ヘルメット",
			"ムチ",
			"[先:さき]っぽが[無:な]いムチ",
			"ロープ[付:つ]きムチ",
			"ニンジン[付:つ]きムチ",
			"マスク",
			"[手綱:たづな]",
			"ゼッケン",
			"ネコ",
			"ニワトリ",
			"イヌ",
			"ヤギ",
			"ウサギ",
			"ウマ",
			"ネコｏｎヤギ",
		},
		{
			"",
			"Cheese",
			"Egg",
			"Empty bottle",
			"Milk bottle",
			"Wool",
			"Hay",
			"Hay roll",
			"Rope",
			"Carrot",
			"Fork",
			"Shovel",
			"Wheelbarrow",
			"Hay roll in wheelbarrows",
			"Goggles",
			"Helmet",
			"Whip",
			"The rod which has no tip",
			"Whip with a rope",
			"Whip with a carrot",
			"Mask",
			"Reins",
			"Bib",
			"Cat",
			"Chicken",
			"Dog",
			"Goat",
			"Rabbit",
			"Horse",
			"Cat on the goat",
		}
	};

	/// <summary>
	/// アイテムコメント
	/// </summary>
	public static string[,] kItemComment = new string[,]
	{
		{
			"",
			"[誰:だれ]かの[大好物:だいこうぶつ]",
			"もうすぐ[生:う]まれそう？",
			"[何:なに]か[入:はい]りそう",
			"[飲:の]みたい！",
			"フワフワしていて[温:あたた]かい",
			"[誰:だれ]かの[大好物:だいこうぶつ]",
			"[誰:だれ]かの[大好物:だいこうぶつ]",
			"[長:なが]くて[丈夫:じょうぶ]\nいろいろ[使:つか]えそう",
			"[誰:だれ]かの[大好物:だいこうぶつ]",
			"[干草:ほしくさ]を[分:わ]けて[運:はこ]ぶ[道具:どうぐ]",
			"[穴:あな]を[掘:ほ]るのに[最適:さいてき]",
			"[乗:の]って[遊:あそ]ぶもの\nでは[無:な]さそう・・・",
			"お・・・[重:おも]い・・・",
			"[目:め]を[守:まも]る[道具:どうぐ]",
			"[頭:あたま]を[守:まも]る[道具:どうぐ]",
			"[叩:たた]かれたら[痛:いた]そう",
			"あっ･･･とれた",
			"[釣:つ]り[竿:ざお]みたい",
			"ウマが[釣:つ]れそう？",
			"ウマ[専用:せんよう]のかぶりもの",
			"ウマがつけている[所:ところ]を\n[見:み]たことがある",
			"[派手:はで]な[布:ぬの]だ\nウマに[似合:にあ]いそう",

			"[牧場主:ぼくじょうぬし]のペット\n[高所:こうしょ]から[降:お]りても[平気:へいき]",
			"[名古屋:なごや]コーチン\n[密:ひそ]かにたまごを[温:あたた]めていた",
			"[牧羊犬:ぼくようけん]\nヒツジ[達:たち]から[嫌:きら]われている",
			"[話:はなし]が[長:なが]い[大長老:だいちょうろう]\n[高所:こうしょ]へ[登:のぼ]るが[降:お]りれない",
			"[孤独:こどく]が[好:す]きなうさぎ\n[穴:あな]があればどこでも[潜:もぐ]る",
			"[元賞金王:もとしょうきんおう]\n[伝説:でんせつ]のサラブレット",
			"まさかの[合体:がったい]？！",
		},
		{
			"",
			"Someone's favorite.",
			"Does it seem to have been born soon?",
			"Something seems to enter.",
			"I'd like to drink!",
			"It's fluffy and warm.",
			"Someone's favorite.",
			"Someone's favorite.",
			"It's long and strong! They seem able to use it variously.",
			"Someone's favorite.",
			"The tool which separates and carries hay.",
			"It's most suitable to dig a hole.",
			"They seem to take it and enjoy themselves.",
			"H,Heavy...",
			"The tool from which an eye is protected.",
			"The tool from which a head is protected.",
			"If it's hit, it seems painful.",
			"It came off....",
			"It looks like a fishing rod.",
			"Do they seem able to fish a horse?",
			"Headgear of a horse.",
			"I have seen a horse wearing it.",
			"Flashy cloth. It seems to fit a horse.",

			"Rancher's pet. It's all right to get off from a height.",
			"Wonderful chicken. Egg was being heated up secretly.",
			"Sheep farming dog. It's disliked from a sheep.",
			"Talk is a long great senior. A height is climbed, but you can't get off.",
			"The rabbit a solitary likes. When there is a hole, I pass through everywhere.",
			"Former reward king. Thoroughbred of a legend.",
			"The combination which is really!?",

		}
	};

	/// <summary>
	/// ヒント
	/// </summary>
	public static string GetHint( bool isAnswer ) {
		// Returns the hint for the earliest step in the chain below whose flag is still false.
		// isAnswer true gives the direct solution and false gives the vaguer clue. Language 0
		// selects Japanese, and any other value selects English. Flags set out of order don't
		// matter, because only the first unmet condition counts.
		string hintStr = string.Empty;
		// Worked case: right after dataSet, every check from Awake through PresentMilk passes.
		// DriveSheep is the first flag still false, so the sheep-and-dog hint is returned.
		if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.Awake] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "カゴに[隠:かく]れている\nニワトリと[話:はな]そう" : "I'll talk with the chicken which hides in a basket.";
			} else {
				hintStr = DataManager.Language == 0 ? "[大:おお]きな[声:こえ]が\n[目覚:めざ]めの[合図:あいず]" : "Loud voice is a sign awaken.";
			}
		} else	if( (false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.CatGet]) ||
		   			(false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GoatGet]) ) {
			// This step is passed only when both CatGet and GoatGet are true. Either one missing
			// stops the chain here.
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "いろんな[動物:どうぶつ]たちと\n[話:はな]そう" : "I'll talk with various animals.";
			} else {
				hintStr = DataManager.Language == 0 ? "[一人:ひとり]より[二人:ふたり]" : "Than one person, two people.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenDialLock] ) {
			// Each following single-flag step works the same way: it is reached only when every
			// earlier check passed, and its own flag being false ends the search.
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[切:き]り[株:かぶ]の[上:うえ]のヒントを\n[上下:じょうげ][逆:さか]さに[見:み]てみよう" : "I'll see a hint on the stump in the upper and lower reverse.";
			} else {
				hintStr = DataManager.Language == 0 ? "[逆:さか]さにすれば[見:み]えてくる" : "When making it reverse, it's being seen.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenColorLock] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[色合:いろあ]わせ[式:しき]のカギは、\n[左:ひだり]から[紫:むらさき]→[緑:みどり]→オレンジ\nと[挿:さ]し[込:こ]もう" : "Key of the colour blending way：Put purple -> green -> orange in from the left.";
			} else {
				hintStr = DataManager.Language == 0 ? "ペンキと[黒板:こくばん]と[鏡文字:かがみもじ]" : "Paint, blackboard and mirror writing.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenSafeLock] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "ボタン[式:しき]のカギは、\n[黒板消:こくばんけ]しで[文字:もじ]を[消:け]し\n[記号:きごう]のボタンを[押:お]そう" : "Key of the button way：After putting out the character using a chalk eraser, press the same button as the button shown to a blackboard.";
			} else {
				hintStr = DataManager.Language == 0 ? "ペンキと[黒板:こくばん]と[鏡文字:かがみもじ]" : "Paint, blackboard and mirror writing.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenWideBoxLock] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "ダイヤル[式:しき]カギの[記号:きごう]は\n[反転:はんてん]した[数字:すうじ]の[組合:くみあ]わせ\n１から[順番:じゅんばん]に[押:お]そう" : "Key of the dial way：A symbol of a key is the shape that a reversed number was intertwined. Watch carefully and push it in turn from 1 to 8.";
			} else {
				hintStr = DataManager.Language == 0 ? "ペンキと[黒板:こくばん]と[鏡文字:かがみもじ]" : "Paint, blackboard and mirror writing.";
			}
		} else if (false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetBottle]) {
			// The cat-and-goat step is checked through GetBottle, the flag dataSet sets when
			// CatAndGoat replaces Cat and Goat.
			if (true == isAnswer) {
				hintStr = DataManager.Language == 0 ? "ヤギにネコを[組:く]み[合:あ]わせ\n[空:あ]きビンにタッチしよう" : "A goat likes climbing an expensive place. It's all right to come down to a cat from the high location.\nYou'll combine the cat with a goat and get an empty bottle.";
			} else {
				hintStr = DataManager.Language == 0 ? "かつてない[組:く]み[合:あ]わせ"  : "The combination which has not been seen.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PresentStraw] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[手押:てお]し[車:ぐるま]を[使:つか]って\n[干草:ほしくさ]ロールを[運:はこ]び\nウシに[食:た]べさせよう" : "You'll carry the hay roll using a pushcart and make a cow eat.";
			} else {
				hintStr = DataManager.Language == 0 ? "ウシは[大食:おおぐ]い" : "A cow is eaten heavily.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PresentMilk] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[牛乳:ぎゅうにゅう]を\nイヌにあげよう" : "Give milk to a dog.";
			} else {
				hintStr = DataManager.Language == 0 ? "[乾:かわ]いたノドには\nしぼりたて" : "If you're thirsty, you feel like drinking fresh milk.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DriveSheep] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "イヌを[使:つか]い\nヒツジをタップして\n[追:お]い[出:だ]そう" : "You do a tap, and drive a sheep using a dog.";
			} else {
				hintStr = DataManager.Language == 0 ? "[牧羊犬:ぼくようけん]の[出番:でばん]" : "Turn of a sheep farming dog.";
			}			
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetStraw] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[干草:ほしくさ]ロールに\nフォークを[使:つか]い\n[干草:ほしくさ]を[手:て]に[入:い]れよう" : "Get hay using a fork in the hay roll.";
			} else {
				hintStr = DataManager.Language == 0 ? "フォークの[力:ちから]" : "The power of the fork.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetCarrot] && 
		            false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DisposalSchop] ) {
			// This step needs both GetCarrot and DisposalSchop to be false. Once DisposalSchop is
			// set without the carrot, this test fails and the next branch gives the rabbit hint
			// instead.
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "くぼみにスコップを[使:つか]い\n[穴:あな]を[掘:ほ]ろう" : "Dig a hole using a scoop in a fold.";
			} else {
				hintStr = DataManager.Language == 0 ? "[穴掘:あなほ]りのプロ" : "Professional of hole digging.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetCarrot] ) {
			// Reached only when DisposalSchop is true and GetCarrot is still false.
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "ウサギを[使:つか]い\n[穴:あな]を[調:しら]べよう\n[何:なに]かが[見:み]つかるかも" : "Use rabbit and check a hole. Something may be found.";
			} else {
				hintStr = DataManager.Language == 0 ? "[穴:あな]の[底:そこ]には[何:なに]がある" : "What is there in the bottom in a hole?";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.BirthChick] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "ニワトリが[元:もと]いた[場所:ばしょ]に\n[羊毛:ようもう]→タマゴ→ニワトリ\nと[運番:じゅんばん]に[置:お]いてみよう" : "Return to the place where a chicken was here and put it in the luck turn of the wool -> egg -> chicken.";
			} else {
				hintStr = DataManager.Language == 0 ? "[生命誕生:せいめいたんじょう]の[瞬間:しゅんかん]" : "The moment it's life birth.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenStableLock] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[馬小屋:うまごや]のカギは\n[左:ひだり]から[順:じゅん]に\n[右:みぎ]→[下:した]→[右下:みぎした]" : "An answer of a key of the stable, right -> down -> lower right from the left.";
			} else {
				hintStr = DataManager.Language == 0 ? "あしあとが[手:て]がかり" : "A clue is behind the foot.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenRouletteLock] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[馬小屋内:うまごやない]の[道具箱:どうぐばこ]は\n[丸太:まるた]の[形:かたち]をよく[見:み]て\n[絵柄:えがら]を[合:あ]わせてみよう" : "A secret of a key of the tool chest in the stable is the shape of the log.\nWatch the shape of the log carefully and put a design of a key together.";
			} else {
				hintStr = DataManager.Language == 0 ? "なんでもないような\n[丸太:まるた]が\n[重要:じゅうよう]だったと[思:おも]う" : "A log is important.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenMazeLock] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[馬小屋内:うまごや]の[迷路:めいろ]は\n[端末:たんまつ]を[傾:かたむ]けることで\nボールを[動:うご]かせる" : "When you'd like to untie the maze in the stable, tilt.";
			} else {
				hintStr = DataManager.Language == 0 ? "[解:と]けない[迷路:めいろ]は\n[傾:かたむ]けよ" : "When the maze doesn't melt, tilt.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetReins] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[高:たか]い[所:ところ]にあるアイテムが\n[届:とど]かない[時:とき]は\nロープを[使:つか]ってみよう" : "When not receiving the high item in the place, use a rope.";
			} else {
				hintStr = DataManager.Language == 0 ? "[気分:きぶん]はカウボーイ" : "Cowboy feeling.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PresentCheese] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[巣穴:すあな]を[見:み]つけたら\n[壁:かべ]をノックしてみよう\nあとは[好物:こうぶつ]をあげるだけ" : "If a burrow of a mouse is found, knock at a wall. Be after that and give a favorite of a mouse.";
			} else {
				hintStr = DataManager.Language == 0 ? "[挨拶:あいさつ]の[基本:きほん]はノックから" : "Knock at a basis of a greeting.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenBoxLock] ) {
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "[埋:う]まっていた[宝箱:たからばこ]の[針:はり]は\n[端末:たんまつ]の[傾:かたむ]きで[動:うご]く\n３つの[針:はり]を[重:かさね]てみよう" : "Key of the treasure chest buried under a hole.The needle which reacts to the inclination of the terminal and moves.Tilt a terminal so that 3 needles may be piled.";
			} else {
				hintStr = DataManager.Language == 0 ? "[三角:さんかく]が３つ[重:かさ]なる[時:とき]" : "When 3 triangles are piled.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipHood] || 
		            false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipReins] ||
		            false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipSaddle] ) {
			// All three of EquipHood, EquipReins and EquipSaddle must be true to pass. Any one
			// missing returns this hint.
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "マスクとゼッケン\n[手綱:たづな]は\nウマに[着用:ちゃくよう]させよう" : "make a horse put on a mask, a bib and a bridle." ;
			} else {
				hintStr = DataManager.Language == 0 ? "ここ[一番:いちばん]の[大舞台:おおぶたい]は\nビシっとキメる" : "Dress up in big moment.";
			}
		} else	if( false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipGoggles] || 
		            false == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipHelmet] ) {
			// Both EquipGoggles and EquipHelmet must be true to pass.
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "ヘルメットとゴーグルは\nブタに[着:き]せてみよう" : "Put on a helmet and goggles in a pig" ;
			} else {
				hintStr = DataManager.Language == 0 ? "ここ[一番:いちばん]の[大舞台:おおぶたい]は\nビシっとキメる" : "Dress up in big moment.";
			}
		} else {
			// Reached once every checked flag is true, so this whip hint is also what any later
			// state gets.
			if( true == isAnswer ) {
				hintStr = DataManager.Language == 0 ? "ムチを[調:しら]べて[先端:せんたん]を[取:と]る\nそこにロープとニンジン\nを[組:く]み[合:あ]わせよう" : "When a rod is checked, a point comes.When a rope and carrot are combined with there, a convenient tool will be completed.";
			} else {
				hintStr = DataManager.Language == 0 ? "ぐうたら[者:もの]の[鼻先:はなさき]に\nニンジンをぶら[下:さ]げる" : "Carrot is hung on a tip of nose of a lazy.";
			}
		}
		// Every branch assigns hintStr, so the empty starting value is never returned.
		return hintStr;
	}

	/// <summary>
	/// データ格納変数
	/// </summary>
	public bool[] progressFlags = new bool[(int)ProgressFlag.Count];
	/// <summary>
	/// Both start at 1, and InitData sets them back to 1. saveData takes its scene and place as
	/// parameters instead of reading these fields.
	/// </summary>
	public int moveScene = 1;
	public int movePlace = 1;
	/// <summary>
	/// Held items in order. A List allows the same Item twice, and List.Remove drops only the first
	/// match. saveData stores the list by position, so the order is kept across a save and load.
	/// </summary>
	public List<Item>  HavingItemList = new List<Item>();
	/// <summary>
	/// データ格納キー ：　シーン
	/// </summary>
	public static string kPref_Scene = "Scene";
	/// <summary>
	/// データ格納キー ：　場所
	/// </summary>
	public static string kPref_Place = "Place";
	/// <summary>
	/// データ格納キー ：　プログレスフラグ
	/// </summary>
	public static string kPref_ProgressFlags = "ProgressFlags";	
	/// <summary>
	/// データ格納キー ：　所持アイテム
	/// </summary>
	public static string kPref_HavingItems = "HavingItems";
	/// <summary>
	/// データ格納キー ：　広告
	/// </summary>
	public static string kPref_Ad = "Ad";


	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake() {

		// A DataManager that is not the registered instance removes this component and returns
		// before touching any state. This keeps the flags and items of the persistent one from
		// being reset.
		if(this!=SingletonMonoBehaviour<DataManager>.Instance) {
			// The return below skips the flag reset, DontDestroyOnLoad and dataSet, so only the
			// first instance runs them.
			Destroy(this);
			return;
		}


		// プログレスフラグの初期化
		for(int i=0; i<(int)ProgressFlag.Count; i++) {
			// progressFlags is allocated with Count entries where it is declared.
			progressFlags[i] = false;
		}


		//このオブジェクトは破棄しない.
		DontDestroyOnLoad (this.gameObject);

		// データセットアップ
		dataSet();
	}

	/// <summary>
	/// スタート
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// データセットアップ
	/// </summary>
	private void dataSet() {
		// プログレスフラグの初期化
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.DispHowTo1] = true;
		// dataSet runs after the reset in Awake, so these assignments decide the starting state of
		// a new instance. It writes through Instance, which is this object because Awake checked
		// that first.
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.DispHowTo2] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.DispHowTo3] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.DispHowTo4] = true;

		// From here, flags are set in a play order, and each pickup or loss is applied to
		// HavingItemList at the same point. Tracing the Adds and Removes leaves the list as
		// [Chicken, Cheese, Egg, Schop, Fork, Dog].
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.Awake] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.ChickenGet] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Chicken);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.CatGet] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Cat);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GoatGet] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Goat);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenDialLock] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.CheeseGet] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Cheese);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenColorLock] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EggGet] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Egg);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetSchop] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenSafeLock] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.ClearBlackBoard] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Schop);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetFork] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenWideBoxLock] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenWideBoxTop] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Fork);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetWheelBarrow] = true;
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Wheelbarrow);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetBottle] = true;
		// Cat and Goat leave the list before CatAndGoat is added. List.Remove returns false and
		// changes nothing when the item is absent, so a missing entry raises no error.
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Remove(Item.Cat);
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Remove(Item.Goat);
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.CatAndGoat);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenGate] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetStrawRoll] = true;
		// CatAndGoat is removed as soon as Bottle is added, so neither the cat nor the goat is
		// held after this point.
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Remove(Item.CatAndGoat);
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Bottle);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PresentStraw] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetMilk] = true;
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PresentMilk] = true;
		// Wheelbarrow and Bottle are both removed when MilkBottle is added, matching the
		// PresentStraw and GetMilk flags set just above.
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Remove(Item.Wheelbarrow);
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Remove(Item.Bottle);
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.MilkBottle);
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetDog] = true;
		// The milk bottle is traded for the dog, which matches PresentMilk and GetDog being set.
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Remove(Item.MilkBottle);
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add(Item.Dog);
	}
	
	/// <summary>
	/// 一時停止時のデータ保存
	/// </summary>
	private void OnApplicationPause( bool pauseStatus ) {
		// Unity calls this with true when the app is paused or sent to the background. Only that
		// case saves, and resuming does nothing here.
		if(pauseStatus == true){
			// ゲーム画面時
			if(Application.loadedLevelName.Contains("Stage") == true) {
				// シーン検出
				int saveScene = 0;
				// Scene names that contain "Stage" but are not Stage01 to Stage04 leave saveScene
				// at 0, and the check below then skips the save.
				int savePlace = 0;
				// For example, "Stage03" gives saveScene 3, and the place number comes from
				// ItemBehaviour.CurrentSceneNo.
				if(Application.loadedLevelName.Equals("Stage01") == true) {
					saveScene = 1;
					savePlace = ItemBehaviour.CurrentSceneNo;
				} else if(Application.loadedLevelName.Equals("Stage02") == true) {
					saveScene = 2;
					savePlace = ItemBehaviour.CurrentSceneNo;
				} else if(Application.loadedLevelName.Equals("Stage03") == true) {
					saveScene = 3;
					savePlace = ItemBehaviour.CurrentSceneNo;
				} else if(Application.loadedLevelName.Equals("Stage04") == true) {
					saveScene = 4;
					savePlace = ItemBehaviour.CurrentSceneNo;
				}
				// A scene number of 0 means no known stage was matched, so nothing is written.
				if(0 < saveScene) {
					// データ保存
					DataManager.saveData(saveScene,savePlace);
				}
			}
		}
	}
	/// <summary>
	/// データ保存
	/// </summary>
	public static void saveData(int scene, int place) {
		
		// データ削除
		PlayerPrefs.DeleteAll();
		
		// シーン番号保存
		PlayerPrefs.SetInt(kPref_Scene,scene);
		// 場所番号保存
		PlayerPrefs.SetInt(kPref_Place,place);
		// プログレスフラグ
		for(int i=0; i<(int)ProgressFlag.Count; i++) {
			// saveData first calls PlayerPrefs.DeleteAll, so no key from an older save remains,
			// including kPref_Ad or any other key that is not rewritten here. Only true flags get
			// a key, with value 1. Because false flags have no key, loadData can treat the key's
			// presence alone as true.
			if(true == SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i]) {
				// The key is the prefix plus the flag's number. For example, GoatGet (4) is saved
				// as "ProgressFlags4".
				PlayerPrefs.SetInt(kPref_ProgressFlags+i,1);
			}
		}

		
		// アイテムリスト
		for(int i=0; i<SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Count; i++) {
			// Items are written as "HavingItems0", "HavingItems1" and so on, each holding the
			// Item's int value. For the list left by dataSet, "HavingItems0" is 24 (Chicken) and
			// "HavingItems5" is 25 (Dog). The indexes must have no gaps, because loadData stops at
			// the first one missing.
			PlayerPrefs.SetInt(kPref_HavingItems+i,(int)SingletonMonoBehaviour<DataManager>.Instance.HavingItemList[i]);
		}
		// PlayerPrefs.Save writes the values to storage now instead of waiting for a normal quit.
		// This matters in a pause handler, since the app may be killed without quitting.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// データ読込
	/// </summary>
	public static void loadData() {
		// プログレスフラグの初期化
		for(int i=0; i<(int)ProgressFlag.Count; i++) {
			// Every flag is cleared first, because a saved false flag has no key. Without this, a
			// flag set in memory but absent from the save would stay true.
			SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i] = false;
		}
		// The list is emptied before refilling, otherwise the loaded items would be appended after
		// the ones already held.
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Clear();
		// プログレスフラグ
		for(int i=0; i<(int)ProgressFlag.Count; i++) {
			// Only the key's presence is tested, and the stored value is not read.
			if(PlayerPrefs.HasKey(kPref_ProgressFlags+i)) {
				SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i] = true;
			}
		}

		// アイテムリスト
		for(int i=0; PlayerPrefs.HasKey(kPref_HavingItems+i); i++) {
			// Reads HavingItems0, HavingItems1 and so on until the first missing index, then casts
			// each int back to Item. loadData restores neither the scene nor the place key, and
			// leaves moveScene and movePlace unchanged.
			SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add((Item)PlayerPrefs.GetInt(kPref_HavingItems+i));
		}
	}


	/// <summary>
	/// データ初期化
	/// </summary>
	public static void InitData() {
		// Erases every PlayerPrefs key, then empties the in-memory state. Unlike Awake, it does
		// not call dataSet, so afterwards every flag is false, the list is empty, and GetHint
		// returns the first (Awake) hint.
		PlayerPrefs.DeleteAll();
		SingletonMonoBehaviour<DataManager>.Instance.moveScene = 1;
		SingletonMonoBehaviour<DataManager>.Instance.movePlace = 1;
		for(int i=0; i<(int)ProgressFlag.Count; i++) {
			SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i] = false;
		}
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Clear();
		// Writes the emptied PlayerPrefs to storage right away, so the deleted save stays gone
		// even if the app stops before quitting normally.
		PlayerPrefs.Save();
	}
}
