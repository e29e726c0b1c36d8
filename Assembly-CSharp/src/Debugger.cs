using UnityEngine;

/// <summary>
/// Holds a log switch, a filter type and a logger field. Start is empty, so nothing here uses them.
/// </summary>
public class Debugger : MonoBehaviour {
  public bool isLogEnable = true;
  FileWriteLogger fileLogger;

  public LogType FilterLogType;
  // Use this for initialization
  void Start() {
    
  }
}
