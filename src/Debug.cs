/*
 * Replaces logging and debug-drawing calls on Debug with empty static methods marked
 * Conditional("ENABLE_LOGGING"). Unless that symbol is defined, the compiler drops every call,
 * including evaluation of its arguments. When the symbol is defined, the calls compile but still
 * do nothing, because each body is empty.
 */
using System.Diagnostics;
using UnityEngine;

// Debug クラスを置き換えるためのクラス
// ENABLE_LOGGING が定義されている時のみ有効化するConditionalAttribute 属性を付与
internal class Debug
{
    [Conditional("ENABLE_LOGGING")]
    public static void Log(object msg)
    {
    }

    [Conditional("ENABLE_LOGGING")]
    public static void LogWarning(object t)
    {
    }

    [Conditional("ENABLE_LOGGING")]
    public static void LogError(object t)
    {
    }

    [Conditional("ENABLE_LOGGING")]
    public static void LogFormat(string format, params object[] args)
    {
    }

    [Conditional("ENABLE_LOGGING")]
    public static void LogWarningFormat(string format, params object[] args)
    {
    }

    [Conditional("ENABLE_LOGGING")]
    public static void LogErrorFormat(string format, params object[] args)
    {
    }

    [Conditional("ENABLE_LOGGING")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
    {
    }

    [Conditional("ENABLE_LOGGING")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
    {
    }

}
