/*
 * Runs an action after a delay of one frame, a number of frames or a number of seconds by starting
 * coroutines on this singleton. Awake moves the object under the persistent pool, so delayed calls
 * survive scene loads.
 */
using UnityEngine;
using System.Collections;
using System;

public class CoroutineUtil : SingletonMono<CoroutineUtil>
{
    void Awake()
    {
        //　DontLoadDestroyPool配下にCoroutineUtilを固める（シーン間遷移を行う時に使い捨てないため）
        SingletonMono<DontLoadDestroyPool>.instance.addParent(gameObject);
    }



    /// <summary>
    /// コルーチン呼び出し
    /// </summary>
    public void CallWaitForOneFrame(Action act)
    {
        StartCoroutine(DoCallWaitForOneFrame(act));
    }

    /// <summary>
    /// コルーチン呼び出し
    /// </summary>
    public void CallWaitForTargetFrame(int delayFrameCount , Action act)
    {
        StartCoroutine(DoCallWaitForTargetFrame(delayFrameCount, act));
    }

    public void CallWaitForSeconds(float seconds, Action act)
    {
        StartCoroutine(DoCallWaitForSeconds(seconds, act));
    }

    /// <summary>
    /// コルーチン - 1Frame分だけ処理をストアして処理を呼び出す
    /// </summary>
    IEnumerator DoCallWaitForOneFrame(Action act)
    {
        // Yielding 0 waits one frame, the same as yielding null.
        yield return 0;
        act();
    }

    IEnumerator DoCallWaitForSeconds(float seconds, Action act)
    {
        // WaitForSeconds counts scaled time, so a timeScale of 0 delays the action indefinitely.
        yield return new WaitForSeconds (seconds);
        act();
    }


    /// <summary>
    /// コルーチン - 指定Frame待って処理を呼び出す
    /// </summary>
    IEnumerator DoCallWaitForTargetFrame(int delayFrameCount, Action action)
    {
        // A count of 0 or less runs the action at once, inside the StartCoroutine call.
        for (int i = 0; i < delayFrameCount; i++)
        {
            yield return null;
        }

        action();
    }


}
