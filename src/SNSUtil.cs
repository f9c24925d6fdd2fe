/*
 * On Awake, a coroutine copies ios_icon.png out of the Android package into persistentDataPath.
 * TwitterShare passes a fixed message to SocialConnector.Share.
 */
using UnityEngine;
using System.Collections;


public class SNSUtil : SingletonMono<SNSUtil> {

	// Use this for initialization
	void Awake () {
        StartCoroutine(WriteBytes());
	}

    /// <summary>
    /// ツイートボタン
    /// </summary>
    public static void TwitterShare()
    {
        System.Text.StringBuilder sb =new System.Text.StringBuilder();
        sb.Append("これクリアできたら反射神経やばい\n");
        sb.Append("「PINEGPONG CURVE‐ピンポンカーブ‐」\n");
        // The message has three lines: a tagline, the title, and a hashtag with a link.
        sb.Append("#pingpongcurve http://app.example/pingpongcurve");

        SocialConnector.Share(sb.ToString());
    }


    /// <summary>
    /// ファイルの書き込み処理（ここからファイルの書き込みを行う処理）
    /// </summary>
    private IEnumerator WriteBytes()
    {
        // ファイル名
        string fileName = "ios_icon.png";
        // APKファイルのパス
        string baseFilePath = "jar:file://" + Application.dataPath + "!/assets/" + fileName;
		
        // WWWでAPKファイル内のassetsを参照する
        WWW www = new WWW(baseFilePath);
        // Waits for the WWW read to finish before its bytes are logged and written under the same
        // file name.
        yield return www;

        Debug.Log (www.bytes.Length);
		
        // 書き込み先の UnityEngine.Application.persistentDataPath は
        // Android 端末上のパスになるよ。
        string filePath = Application.persistentDataPath + "/" + fileName;

        // ファイルへ書き込み
        System.IO.File.WriteAllBytes(filePath, www.bytes);
    }
}
