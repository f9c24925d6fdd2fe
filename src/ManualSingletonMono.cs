/*
 * The first instance to Awake registers itself; later ones are left alive but unregistered.
 * OnDestroy clears the registration only for the registered object, so instance is null before any
 * Awake and after that object is destroyed.
 */
using UnityEngine;

/// <summary>
/// Awakeで自身を登録する手動型Singletonクラス
/// </summary>
public class ManualSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance { get; private set; }

    void Reset()
    {
        gameObject.name = typeof(T).Name;
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            // The cast goes through object because this is not statically known to be a T.
            instance = (T)(object)this;
        }
    }

    protected void OnDestroy()
    {
        // 自身がSingletonとして登録されている場合は、Singletonを外す
        if (instance == this)
        {
            instance = null;
        }
    }
}
