using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates a level's objects as its scene would hold them (scenes are scene data, not written
/// here): names, places, colliders, the scripts and their inspector fields.
/// </summary>
public static class Levels
{
	/// <summary>The objects made for the current level, by their path.</summary>
	public static readonly Dictionary<string, GameObject> Made = new Dictionary<string, GameObject>();

	/// <summary>The object at the path, with its missing ancestors made as well.</summary>
	public static GameObject Make(string path, bool active = true)
	{
		GameObject made;
		if (Made.TryGetValue(path, out made) && made) return made;
		int slash = path.LastIndexOf('/');
		made = new GameObject(path.Substring(slash + 1));
		if (slash > 0) made.transform.SetParent(Make(path.Substring(0, slash)).transform);
		made.SetActive(active);
		Made[path] = made;
		return made;
	}

	/// <summary>A sprite with a tappable box at a local place.</summary>
	public static GameObject Button(string path, float x, float y, float width, float height, bool active = true)
	{
		GameObject button = Make(path, active);
		button.transform.localPosition = new Vector3(x, y, 0f);
		button.AddComponent<SpriteRenderer>();
		button.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return button;
	}

	public static Camera Camera(string path)
	{
		GameObject go = Make(path);
		go.transform.localPosition = new Vector3(0f, 0f, -10f);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = 5.68f;
		return camera;
	}

	/// <summary>A UI text that shows readings, as Canvas texts hold it.</summary>
	public static RubyText Text(string path, bool active = true)
	{
		GameObject go = Make(path, active);
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(300f, 100f);
		go.AddComponent<Text>().alignment = TextAnchor.UpperCenter;
		RubyText ruby = go.AddComponent<RubyText>();
		ruby.uiText = go;
		return ruby;
	}

	/// <summary>The host's level loader: the levels that the example reaches.</summary>
	public static void Load(string level)
	{
		Made.Clear();
		switch (level)
		{
			case "Splash": Splash(); break;
			case "Title": Title(); break;
			case "Opening": Opening(); break;
		}
	}

	/// <summary>GameMain, kept across levels, with one AudioSource a sound on GameMain/Audios.</summary>
	public static void GameMain()
	{
		GameObject main = Make("GameMain");
		main.AddComponent<DataManager>();
		main.AddComponent<FadeManager>();
		main.AddComponent<SoundManager>();
		GameObject audios = Make("GameMain/Audios");
		for (int i = 0; i < (int)SoundManager.Sound.AudioSourceMax; i++) audios.AddComponent<AudioSource>();
	}

	public static void Splash()
	{
		GameMain();
		Camera camera = Camera("Main Camera");
		Make("Splash").AddComponent<Splash>().camera = camera;
	}

	public static void Title()
	{
		Camera camera = Camera("Main Camera");
		Make("Title/Top/Bar").transform.localPosition = new Vector3(0f, 3.5f, 0f);
		Make("Title/Top/Bar").AddComponent<SpriteRenderer>();
		Button("Title/Top/Logo", 0f, 1f, 5f, 2f, false);
		Button("Title/Top/NewGame", -1.5f, -2f, 2.5f, 1f, false);
		Button("Title/Top/Continue", 1.5f, -2f, 2.5f, 1f, false);
		Button("Title/Top/Credits", 0f, -3.5f, 2.5f, 1f, false);
		Title title = Make("Title").AddComponent<Title>();
		title.camera = camera;
	}

	public static void Opening()
	{
		Camera("Main Camera");
		Make("Opening/Night").transform.localPosition = new Vector3(0f, 0f, 0f);
		Make("Opening/Pig").AddComponent<SpriteRenderer>();
		Make("Opening/Pig/tail").AddComponent<SpriteRenderer>();
		RubyText text = Text("Canvas/Text");
		Opening opening = Make("Opening").AddComponent<Opening>();
		opening.prologueText = text.GetComponent<Text>();
		opening.night = Make("Opening/Night");
	}

	/// <summary>The screen pixel under a world point, seen through the camera.</summary>
	public static Vector3 ScreenPoint(Camera camera, float x, float y)
	{
		Vector3 origin = camera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 corner = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		return new Vector3((x - origin.x) / (corner.x - origin.x) * Screen.width, (y - origin.y) / (corner.y - origin.y) * Screen.height, 0f);
	}

	/// <summary>Presses at a world point through the camera for one frame, then releases for one.</summary>
	public static void Tap(Camera camera, float x, float y)
	{
		Host.MousePosition = ScreenPoint(camera, x, y);
		Host.MousePressed = true;
		Host.Step();
		Host.MousePressed = false;
		Host.Step();
	}
}
