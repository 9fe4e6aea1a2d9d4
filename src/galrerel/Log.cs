/*
 * Static logging entry points named after Android log levels; every shown method body is empty, so
 * calls produce no output. Call sites of the methods marked Conditional are dropped unless
 * UNITY_EDITOR or UNITY_DEBUG is defined, and their argument expressions are then not evaluated
 * either.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using miberen;

namespace galrerel
{
    /**
     * Logging facility.
     * This class pretty much matches the Android android.util.Log class.
     */
    public class Log
    {
        public Log() { }

        /// <summary>
        /// Every LogType case only breaks, so a Unity log event passed in has no effect.
        /// </summary>
        public static void HandleUnityLog(string logMessage, string stacktrace, LogType type) {
            switch (type)  {
                case LogType.Log:
                    break;
                case LogType.Warning:
                    break;
                case LogType.Error:
                case LogType.Assert:
                case LogType.Exception:
                    break;
            }
        }
        
        [Conditional("UNITY_EDITOR"), Conditional("UNITY_DEBUG")]
        public static void pause() {
        }
        
        /**
         * low-level callbacks.
         */
        public static void startup() {
        }

        [Conditional("UNITY_EDITOR"), Conditional("UNITY_DEBUG")]
        public static void v(string tag, object message) {
        }

        [Conditional("UNITY_EDITOR"), Conditional("UNITY_DEBUG")]
        public static void d(string tag, object message) {
        }

        [Conditional("UNITY_EDITOR"), Conditional("UNITY_DEBUG")]
        public static void i(string tag, object message) {
        }

        [Conditional("UNITY_EDITOR"), Conditional("UNITY_DEBUG")]
        public static void w(string tag, object message) {
        }

        [Conditional("UNITY_EDITOR"), Conditional("UNITY_DEBUG")]
        public static void e(string tag, object message) {
        }
    } // class
} // namespace
