/*
 * Resolves the instance lazily on first read: it finds an existing T in the scene, or otherwise
 * creates a GameObject named "[@TypeName]" with a T added. Unity's == treats a destroyed object as
 * null, so a destroyed instance is looked up or created again. IsInstanceValid checks without
 * creating anything.
 */
using UnityEngine;

/// <summary>
/// 遅延型Singletonクラス - Singleton<T>と違って継承必須
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour {
	/// <summary>Singletonオブジェクト</summary>
	static T singleton;

	/// <summary>アプリケーション起動中に一度だけ生成されたインスタンス</summary>
	static public T instance {

		get {
			//　未取得だった場合は、シーン上から検索して取得
			if (singleton == null) {
			    singleton = (T)FindObjectOfType (typeof(T));
			    //　シーン上に存在してない場合は、新規に生成
			    if (singleton == null) {
			        singleton = new GameObject { name = "[@" + typeof(T).Name + "]" }.AddComponent<T>();
			    }
			}

			return singleton;
		}

	}
	

    public static bool IsInstanceValid ()
    {
        return (singleton != null);
    }
	
	
	
	
	
	#region SingletonCommonProcessor

	/// <summary>オブジェクト名を型名に合わせる</summary>
	void Reset()
    {
        gameObject.name = typeof(T).Name;
    }

	#endregion
}
