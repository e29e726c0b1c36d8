/*
 * Unity log handler with empty method bodies, discarding every message and exception.
 */
using System;

using UnityEngine;
    
public class DebugDiableLogger : ILogHandler {
  void ILogHandler.LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args) {

  }

  void ILogHandler.LogException(Exception exception, UnityEngine.Object context) {
  }
}
