using UnityEngine;

/// <summary>
/// Holds the ids and speech text for the pig's comments. Japanese text marks readings as
/// [base:reading], which RubyText draws as small text above the base.
/// </summary>
public static class PigComment
{
	/// <summary>
	/// This is a count of frames, not seconds.
	/// </summary>
	public const int kPigCommentDispFrame = 90;

	//表示するコメント
	public enum CommentID {
		/// <summary>
		/// None is 0 and maps to the empty first entry of each row.
		/// </summary>
		None = 0,
		SleepingCat, // 猫寝てる
		House, // 物置小屋だ
		Tank, // 何もない
		Basket, // カゴだ
		SleepingDog, // 犬寝てる
		Nest, // 巣だ
		SleepingGoat, //ヤギ寝てる
		NotOpenGate, // 柵が開かない
		OpenGate, // 柵が開く
		Log,	// 丸太
		SleepingCow, // 牛寝てる
		Strawroll, // 藁束
		CowDepression, // 牛　くぼみ
		CowHole, // 牛　落とし穴
		GoatLongTalk,	// 長い話退屈
		Sleepy,	// 眠い
		Oops,	// ？？？？
		NotOpen,	// 開かない・・・
		NotReach, // 届かない・・
		Paint,	// ペンキ
		NotRead,	// 読めない・・
		Fight,	// がんばれ
		Truck,	// 車
		TruckDepression,	// 車　くぼみ
		TruckHole,	// 車　落とし穴
		Stable, // 馬小屋
		
		Rabbit, // 兎
		RabbitDepression,	// 兎　くぼみ
		RabbitHole2, // 兎　落とし穴2
		RabbitHole3, // 兎　落とし穴3
		Chest, // 宝箱
		NotReach2, // 届かない！
		UseRope, // 縄使う
		Nothing, // 何もない！
		Hi, // おーい！
		Present, // プレゼント
		EquipGoggles, // ゴーグル装着
		EquipHelmet, // ヘルメット装着
		GoAhead, // 進め
		CanNotMove, // 動けない
		Crazy, // ぶっ壊してやる
	};

	/// <summary>
	/// Indexed as [row, (int)CommentID]. Row 0 is Japanese and row 1 is English. Both rows must
	/// have the same length and follow the enum order. A new id needs an entry in both rows at the
	/// same position. The enum ends at 41, and each row has 43 entries because of the extra empty
	/// string at the end.
	/// </summary>
	public static string[,] CommentString = new string[,]
	{
		{
			string.Empty, // 何もない
			"[寝:ね]てる･･･", // 猫寝てる
			"[物置小屋:ものおきごや]だ", // 物置小屋だ
			"[何:なに]もない･･･", // 何もな
			"カゴだ", // カゴだ			
			"お〜い", // 犬寝てる
			"[何:なに]か[置:お]けそうだな", // 巣だ
			"[寝:ね]てる･･･の？", // ヤギ寝てる
			"ヒツジがジャマで\n[通:とお]れない！", // 柵が開かない
			"どけどけジャマだー！", // 柵が開く
			"[丸太:まるた]が[置:お]いてある", // 丸太
			"おーい！[起:お]きろー！", // 牛寝てる
			"[重:おも]くて[運:はこ]べない！", // 藁束
			"くぼみだ", // 牛　くぼみ
			"[落:お]ちないように\n[気:き]をつけなきゃ･･･", // 牛　落とし穴
			"[話長:はなしなが]いなぁ･･･。", // ヤギ長い話
			"[眠:ねむ]たい･･･。", // ヤギ眠い
			"えっ？", // ？？？？
			"[開:ひら]かない･･･", // 開かない・・・
			"[届:とど]かない･･･", // 届かない・・・
			"ペンキだ", // ペンキ
			"うんん〜･･･\nダメだ、[読:よ]めない･･･", // 読めない・・
			"がんばれー！", // がんばれー！
			"あのトラックには\n[乗:の]りたくない！", // 車
			"くぼみがあるぞ", // 車　くぼみ
			"[何:なに]かないかな･･･", // 車　落とし穴
			"[馬小屋:うまごや]だ", // 馬小屋
		
			"・・・[隠:かく]れてるの？", // 兎
			"くぼみがある", // 兎くぼみ
			"[落:お]ちたら[出:で]られない･･･", // 兎　落とし穴2
			"[何:なに]かないかな･･･", // 兎　落とし穴3
			"[宝箱:たからばこ]だ！", // 宝箱
			"[届:とど]かないっ！", // 届かない！
			"えいっ！", // 縄使う
			"[何:なに]もない！", // 何もない！
			"おーい！", // おーい！
			"はい、どうぞ！", // プレゼント
			"ピッタリだ！", // ゴーグル装着
			"いい[感:かん]じ！", // ヘルメット装着
			"[行:い]くぜ[相棒:あいぼう]！", // 進め
			"ジャマで[動:うご]けない！", // 動けない
			"やろう、\nぶっこわしてやる", // ぶっ壊してやる
			string.Empty
		},
		{
			string.Empty,
			"He's sleeping.", // 猫寝てる
			"It's a back shed.", // 物置小屋だ
			"There is nothing....", // 何もな
			"It's a basket.", // カゴだ
			"Hey!", // 犬寝てる
			"They seem able to put something.", // 巣だ
			"Are you sleeping?", // ヤギ寝てる
			"A sheep is obstructive and I can't pass.", // 柵が開かない
			"It's put aside and it's obstructive.", // 柵が開く
			"It's a log.", // 丸太
			"Hey! Get up!", // 牛寝てる
			"It's heavy, and it can't be carried.", // 藁束
			"It's a fold.", // 牛　くぼみ
			"I'll be careful not to fall.", // 牛　落とし穴
			"Talk is long...", // ヤギ長い話
			"I'm sleepy.", // ヤギ眠い
			"Oh?", // ？？？？
			"It doesn't open.", // 開かない・・・
			"It doesn't reach.", // 届かない・・・
			"It's paint.", // ペンキ
			"Umm, it's useless. It can't be read.", // 読めない・・
			"Good luck!", // がんばれー！
			"I don't want to take that truck.", // 車
			"It's a fold.", // 車　くぼみ
			"Isn't there something?", // 車　落とし穴
			"It's a stable.", // 馬小屋
		
			"Do you hide?", // 兎
			"It's a fold.", // 兎くぼみ
			"If it falls, you can't go out.", // 兎　落とし穴2
			"Isn't there something?", // 兎　落とし穴3
			"It's a treasure chest.", // 宝箱
			"It doesn't reach!", // 届かない！
			"Ya!!", // 縄使う
			"There is nothing.", // 何もない！
			"Hey!", // おーい！
			"Yes, please.", // プレゼント
			"It fits well.", // ゴーグル装着
			"It seems good.", // ヘルメット装着
			"Let's go, partner!", // 進め
			"It can't move obstructively.", // 動けない
			"Hey! I'll break!", // ぶっ壊してやる
			string.Empty
		}
	};
}
