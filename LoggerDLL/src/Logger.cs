/*
 * Wraps Unity's Debug logging behind one static on/off switch shared by the whole process. Each
 * Log, LogWarning and LogError overload checks that switch and either forwards to the matching
 * Debug call or silently drops the message.
 */
using System;
using UnityEngine;

namespace LoggerDLL
{
    public class Logger
    {
        [SerializeField]
        private static bool isLoggerActive = true;
        /// <summary>
        /// Starts true; setting it false silences every method below until set back. The caller
        /// still evaluates the message argument, so its cost is paid even when nothing is logged.
        /// </summary>
        public static bool IsLoggerActive
        {
            get
            {
                return isLoggerActive;
            }
            set
            {
                isLoggerActive = value;
            }
        }

        public static void Log(object message)
        {
            if (IsLoggerActive)
            {
                UnityEngine.Debug.Log(message);
            }
        }
        /// <summary>
        /// The context object goes to Unity with the entry, so selecting the entry in the console
        /// can highlight that object.
        /// </summary>
        public static void Log(object message, UnityEngine.Object context)
        {
            if (IsLoggerActive)
            {
                UnityEngine.Debug.Log(message, context);
            }
        }

        public static void LogWarning(object message)
        {
            if (IsLoggerActive)
            {
                UnityEngine.Debug.LogWarning(message);
            }
        }
        public static void LogWarning(object message, UnityEngine.Object context)
        {
            if (IsLoggerActive)
            {
                UnityEngine.Debug.LogWarning(message, context);
            }
        }

        public static void LogError(object message)
        {
            if (IsLoggerActive)
            {
                UnityEngine.Debug.LogError(message);
            }
        }
        public static void LogError(object message, UnityEngine.Object context)
        {
            if (IsLoggerActive)
            {
                UnityEngine.Debug.LogError(message, context);
            }
        }
    }
}
