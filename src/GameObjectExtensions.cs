/*
 * Searches this object's own transform and all its children for the first one with the given name,
 * in GetComponentsInChildren order. Inactive objects are skipped unless includeInactive is set,
 * and it returns null when nothing matches.
 */
using UnityEngine;

/// <summary>
/// GameObjectの拡張クラス
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// 子から名前を指定してGameObjectを検索する
    /// activeがfalseの場合はnull
    /// </summary>
    public static GameObject FindDeep(this GameObject self, string name, bool includeInactive = false)
    {
        var all = self.GetComponentsInChildren<Transform>(includeInactive);

        foreach (var tr in all)
        {
            if (tr.name == name)
            {
                return tr.gameObject;
            }
        }

        return null;
    }
}
