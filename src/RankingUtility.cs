/*
 * Static wrapper over Unity's Social API for one leaderboard. Auth authenticates the local user,
 * and the result, kept in isInit, gates every other call: each one returns without doing anything
 * until authentication has succeeded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;


/// <summary>
/// Ranking 取得・報告マネージャー
/// </summary>
public class RankingUtility : SingletonMono<RankingUtility>
{
	[HideInInspector]
	public static string leaderboardID = "pingpongCurve";
    public static bool isInit;
    public static event Action<bool> OnProcessAuthentication;

	/// <summary>
	/// 認証関数
	/// </summary>
	public static void Auth()
	{
		// 認証処理
        Social.localUser.Authenticate(ProcessAuthentication);

	}

    private static void ProcessAuthentication (bool success)
    {
        // A later failed Auth sets this back to false.
        isInit=success;
        if (success) {
            Debug.Log ("Authenticated, checking achievements");
        } else {
            Debug.Log ("Failed to authenticate");
        }

        // Subscribers are called once with the result and then cleared, so each must subscribe
        // again before the next Auth.
        if (OnProcessAuthentication != null)
        {
            OnProcessAuthentication(success);
            OnProcessAuthentication = null;
        }
    }

	/// <summary>
	/// リーダーボード表示関数
	/// </summary>
	public static void ShowLeaderboardUI()
	{
        if (!isInit)
            return;
        Social.ShowLeaderboardUI ();
	}

	/// <summary>
	/// リーダーボードに報告する関数
	/// </summary>
	/// <param name="score">スコア</param>
	public static void ReportScore(long score)
	{
        if (!isInit)
            return;
		// リーダーボードに報告する処理
        Debug.Log("スコア " + score + " を次の Leaderboard に報告します。" + leaderboardID);
        // The result is only logged; callers are not told about success.
        Social.ReportScore (score, leaderboardID, (bool success) => {
            Debug.Log (success ? "スコア報告は成功しました" : "スコア報告は失敗しました");              
        });
	}

	/// <summary>
	/// ランキングを取得する関数
	/// </summary>
	public static void GetRanking(Action<int> callback)
	{
        if (!isInit){
            
            return;
        }
		// ランキングを取得する処理
        Debug.Log("== GetRanking ==");
        ILeaderboard leaderboard = Social.CreateLeaderboard ();
        leaderboard.id = leaderboardID;
        // Scores load asynchronously. The callback gets the local user's rank once loading
        // finishes, and is never called when not authenticated.
        leaderboard.LoadScores (result => {
            int getRank=leaderboard.localUserScore.rank;
            if(callback!=null){
                callback(getRank);
            }
        });
    }
}
