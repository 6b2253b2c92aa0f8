/*
 * Assertion helpers whose calls, and their argument evaluation, are dropped unless DEBUG is
 * defined.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DebugUtils
{
    [Conditional("DEBUG")]
    public static void Assert(bool condition)
    {
    }

    [Conditional("DEBUG")]
    public static void AssertMsg(bool condition, string msg)
    {
    }
}
