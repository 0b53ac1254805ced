using System.Collections.Generic;
using UnityEngine;

internal static partial class GameUtility
{
    /// <summary>
    /// The first descendant of go with that name, searched depth first; inactive ones only when
    /// asked for.
    /// </summary>
    public static GameObject FindChild(GameObject go, string name, bool includeInactive)
    {
        Transform[] transforms = go.GetComponentsInChildren<Transform>(includeInactive);
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i] != go.transform && transforms[i].gameObject.name == name)
            {
                return transforms[i].gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the T components of go and of all its descendants to list.
    /// </summary>
    public static void GetComponentsRecursive<T>(GameObject go, ref List<T> list) where T : UnityEngine.Component
    {
        list.AddRange(go.GetComponents<T>());
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GetComponentsRecursive(go.transform.GetChild(i).gameObject, ref list);
        }
    }
}
