using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Any element of the list, each equally likely.
    /// </summary>
    public static T Random<T>(this List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Any value of the enum that current belongs to, each equally likely (current itself too).
    /// </summary>
    public static TEnum Random<TEnum>(TEnum current) where TEnum : struct, Enum
    {
        Array values = Enum.GetValues(current.GetType());
        return (TEnum)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }

    /// <summary>
    /// Unlike Vector2.Lerp, t outside 0..1 goes past from or to.
    /// </summary>
    public static Vector2 LerpWithoutClamp(Vector2 from, Vector2 to, float t)
    {
        return from + (to - from) * t;
    }

    public static Vector3 LerpWithoutClamp(Vector3 from, Vector3 to, float t)
    {
        return from + (to - from) * t;
    }

    /// <summary>
    /// Parses dates written as "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static DateTime StringToDateTime(string date)
    {
        return DateTime.ParseExact(date, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Destroys every child at once, so it works in the editor as well as in play mode.
    /// </summary>
    public static void DeleteAllChildrenForEditor(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(parent.GetChild(i).gameObject);
        }
    }

    public static void SetActiveChildren(Transform parent, bool active)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(active);
        }
    }

    public static bool Contains(this string source, string value, StringComparison comparisonType)
    {
        return source.IndexOf(value, comparisonType) >= 0;
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }
}
