/*
 * ScriptableObject asset holding one GameData value.
 */
using UnityEngine;

public class GameDataObject : ScriptableObject{
  public GameData gameData;
}
