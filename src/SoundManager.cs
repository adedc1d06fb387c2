using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public enum Sound
	{
		Hen = 0,
		Open,
		Move,
		Set,
		Stamp,
		Dog,
		Box,
		Item,
		Schop,
		Cancel,
		Poku,
		Attack,
		Chick,
		Friend,
		Rope,
		Jump, // ジャンプ
		Milk, // ミルク注ぐ
		Foot,
		Hole, // おした！
		Birth, // おぎゃー
		Select, // カーソル移動
		Basket, // カゴの収集
		PourMilk, // ミルク
		Fork, // インゲンつかむ
		Container,
		CowEat, // あま噛み　牛
		RabbitEat, // ウザギのかみかみ
		RatEat,
		PigJump, // ブタジャンプ
		Hit, //打つ
		Wheelbarrow,//一輪車
		Clear,//ウシキリア
		Lever,//レバー
		Slant,//カタム
		Arrow,//矢を放つ
		Roulette,//ルーレット回るときの音
		Maze,//迷路のアタッチメント
		Drinking,//牛乳飲む
		OpenDoor, // ドア開ける
		OpenGate, // 柵開ける
		OpenLocker, // ロッカー開ける
		OpenMazeBox, // ダイヤル回し中
		OpenSafe, // 金庫開ける
		OpenWidebox, // 小箱開ける！！
		Bee, // ハチ
		Cat, // 猫
		Cow, // 牛
		Goat, // 山羊
		Horse, // 馬
		Pig, // 豚
		Rat, // ネズミ
		Sheep, // 羊
		Rabbit, // ウサギ
		HoseEquip, // ホースかける
		Bottle,	//瓶
		AudioSourceMax
	};

	/// <summary>
	/// A Sound value is an index into this array. AudioSourceMax is the count, not a sound.
	/// </summary>
	AudioSource[]	audio = new AudioSource[(int)Sound.AudioSourceMax];

	public void Awake()
	{
		// Only this component is destroyed here, not its GameObject.
		if( this != SingletonMonoBehaviour<SoundManager>.Instance )
		{
			//すでにゲーム内にインスタンスが存在していた場合は
			//新しく生成したこちらを削除する
			Destroy( this );
			return;
		}
		//シーンを切り替えても消えない
		DontDestroyOnLoad(this.gameObject);
	}

	void Start () {
		// The components on GameMain/Audios must be in the same order as Sound. Until Start runs,
		// the entries are null.
		audio = GameObject.Find("GameMain/Audios").GetComponents<AudioSource>();
	}

	/*
	 * サウンドの再生
	 */
	public void callSound(Sound s)
	{
		// There is no bounds check, so a sound with no matching component throws.
		audio[(int)s].PlayOneShot(audio[(int)s].clip);
	}
}
