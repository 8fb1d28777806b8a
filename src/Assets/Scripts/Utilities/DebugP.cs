/*
 * Log takes a title and a message, and its body is empty.
 */
using UnityEngine;

public static class DebugP
{
    public static void Log(string tittle, string message)
    {
    }
}
