/*
 * Log handler with empty public methods; messages and exceptions passed to it go nowhere.
 */
using System;
using UnityEngine;
    
public class FileWriteLogger : ILogHandler {
  public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args) {
  }

  public void LogException(Exception exception, UnityEngine.Object context) {
  }
}
