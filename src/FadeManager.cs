/*
 * Keeps one persistent instance that fades the screen to black, loads a scene and fades back in.
 * LoadLevel blocks touch through DataManager.AllTouchEnable and starts TransScene, which moves
 * fadeAlpha from 0 to 1 and back over interval seconds each way. OnGUI draws the texture Start
 * built at that alpha, and only while isFading is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// FadeManager.
/// フェード管理クラス
/// </summary>
#region Singleton class : FadeManager
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
    /*---------------------------------------
    フェード処理
    ---------------------------------------*/
    //変数宣言************************************

    //フェードで表示するテクスチャ
    private Texture2D blackTexture;
    //フェードの色と透過度
    private float fadeAlpha = 0.0f;
    //フェード処理中かどうか
    private bool isFading = false;

    //MonoBehaviourはシーンをまたいで存在できないので、Awakeでシーンに一つのみのインスタンスになるようにする
    public void Awake()
    {
        //ほかのゲームオブジェクトにアタッチされているか調べる。あったら破棄する。
        if (this != SingletonMonoBehaviour<FadeManager>.Instance)
        {
            // Destroys only this component, not its GameObject.
            Destroy(this);
            return;
        }

        //シーンを跨いでも破棄させないようにする
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    IEnumerator Start()
    {

        //テクスチャ生成
        blackTexture = new Texture2D(32, 32, TextureFormat.RGB24, false);
        // ReadPixels copies from the current render target, so it has to wait until the frame has
        // finished rendering.
        yield return new WaitForEndOfFrame();
        //ゲーム画面をblackTextureに描く
        blackTexture.ReadPixels(new Rect(0, 0, 32, 32), 0, 0, false);
        //左下のピクセルを白にする
        blackTexture.SetPixel(0, 0, Color.white);
        // Apply uploads the read and set pixels to the GPU; GUI.color later tints them black, so
        // only fadeAlpha decides what shows.
        blackTexture.Apply();

        yield break;
    }
    /*
    フェードの描画処理
    OnGUI内でないとDrawTextureで画像が表示されない
    */
    public void OnGUI()
    {
        //フェード処理中でないならは処理を行わない
        if (!isFading)
            return;

        //透過度を更新して黒テクスチャを描画
        GUI.color = new Color(0, 0, 0, fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
    }

    //フェードしながらシーン遷移
    public void LoadLevel(string scene, float interval)
    {
        DataManager.AllTouchEnable = false;

        StartCoroutine(TransScene(scene, interval));
    }
    //画面を完全に覆うまで待つ
    private IEnumerator TransScene(string scene, float interval)
    {
        isFading = true;
        //時間でフェードアウト
        float time = 0.0f;
        while (time <= interval)
        {
            // With interval 2 and time 0.5, alpha is 0.25; the loop stops once time passes
            // interval, so alpha can end just short of 1.
            fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }
        //シーンの読み込みとメモリ開放
        Application.LoadLevel(scene);
        Resources.UnloadUnusedAssets();
        //時間でフェードイン
        time = 0f;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        isFading = false;
        DataManager.AllTouchEnable = true;
    }
}
#endregion
