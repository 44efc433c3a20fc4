/*
 * Logs to the Unity console with a "[Type::Method] " prefix naming the caller of Log or LogError.
 */
using UnityEngine;
using System.Diagnostics;

public static class DebugEx {
    
    private static string messageWithPrefix(string message) {
        StackTrace t = new StackTrace();

        // Frame 0 is this method and frame 1 is Log or LogError, so frame 2 is their caller;
        // calling this method through any other path names a different frame.
        string prefix = "[" + t.GetFrame(2).GetMethod().DeclaringType.Name + "::" + t.GetFrame(2).GetMethod().Name + "] ";

        return prefix + message;
    }

    public static void LogError(string message) {
        UnityEngine.Debug.LogError(messageWithPrefix(message));
    }

    public static void Log(string message) {
        UnityEngine.Debug.Log(messageWithPrefix(message));
    }
}
