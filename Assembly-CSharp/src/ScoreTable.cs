/*
 * Holds the point values of bronze, silver, gold and platinum cards as static values, chosen from
 * the game mode and difficulty each time GameManager raises onGameInitialize. An enabled
 * ScoreTable component subscribes SetGameConfig to that event, and other code reads the values
 * through the static properties without an instance.
 */
using UnityEngine;

[System.Serializable]
public class ScoreTable : MonoBehaviour {

    static GameConfig config;
    /// <summary>
    /// Static, so the values stay from the last configuration until SetGameConfig runs again, and
    /// they are 0 before the first call.
    /// </summary>
    static int _sliverCardValue;
    static int _goldCardValue;
    static int _platinumCardValue;
    static int _bronzeCardValue;

    public static int GoldCardValue {
        get {
            return _goldCardValue;
        }
    }
    public static int PlatinumCardValue {
        get {
            return _platinumCardValue;
        }
    }
    public static int SliverCardValue {
        get {
            return _sliverCardValue;
        }
    }
    public static int BronzeCardValue {
        get {
            return _bronzeCardValue;
        }
    }

    public static void SetGameConfig(GameConfig gameConfig) {

        config = gameConfig;

        LoggerDLL.Logger.Log(config);

        // Stars mode gives lower card values than any other mode at the same difficulty, except
        // gold on Hard, which is 100 in both. Example: Medium in stars gives 15, 30, 60 and 150;
        // in any other mode it gives 30, 60, 80 and 200.
        if (config.gameMode == GameMode.stars) {

            // A difficulty other than Easy, Medium or Hard matches no case and leaves the previous
            // values unchanged.
            switch (config.gameDifficultyMode) {

                case GameDifficultyMode.Easy:

                    _bronzeCardValue = 10;
                    _sliverCardValue = 20;
                    _goldCardValue = 40;
                    _platinumCardValue = 100;
                    break;

                case GameDifficultyMode.Medium:

                    _bronzeCardValue = 15;
                    _sliverCardValue = 30;
                    _goldCardValue = 60;
                    _platinumCardValue = 150;

                    break;

                case GameDifficultyMode.Hard:

                    _bronzeCardValue = 25;
                    _sliverCardValue = 50;
                    _goldCardValue = 100;
                    _platinumCardValue = 200;

                    break;
            }

        }
        else {

            switch (config.gameDifficultyMode) {

                case GameDifficultyMode.Easy:

                    _bronzeCardValue = 20;
                    _sliverCardValue = 40;
                    _goldCardValue = 60;
                    _platinumCardValue = 150;
                    break;

                case GameDifficultyMode.Medium:

                    _bronzeCardValue = 30;
                    _sliverCardValue = 60;
                    _goldCardValue = 80;
                    _platinumCardValue = 200;

                    break;

                case GameDifficultyMode.Hard:

                    _bronzeCardValue = 40;
                    _sliverCardValue = 80;
                    _goldCardValue = 100;
                    _platinumCardValue = 300;

                    break;
            }
        }

    }

    public void OnEnable() {
        // Values update only if this component is enabled when the event fires; OnDisable removes
        // the handler, so a disabled or destroyed table stops receiving it.
        GameManager.onGameInitialize += SetGameConfig;
    }

    public void OnDisable() {
        GameManager.onGameInitialize -= SetGameConfig;
    }
}
