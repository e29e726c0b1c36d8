/*
 * Shared compile-time values: status and prompt messages, timing values, statistic codes, card
 * price, RPC labels and in-app product prefixes.
 */
using UnityEngine;

public class Constants {
  public const string INTERNET_CHECK = "INTERNET CHECKING";
  public const string DOWNLOAD_DATA = "DOWNLOADING DATA";
  public const string INTERNET_FAIL = "INTERNET CONNECTION FAILED";
  public const string SAVE_DATA = "SAVING AN ASSETS";
  public const string LOAD_DATA = "LOADING DATA";
  public const string YOU_DONT_HAVE_ENOUGH_COINS = "YOU DONT HAVE ENOUGH COINS";
  public const string DO_YOU_WANTS_TO_PURCHASE_CARD = "DO YOU WANTS TO PURCHASE CARD ?";
  public const string UPDATE_GAME_FIRST = "PLEASE UPDATE GAME DATA FIRST";
  public const string RESTART_GAME = "RESTARTING";

  public const float MAX_TIME_WAIT = 10.0f;
  public const float FIRST_TIME_WAIT = 3.0f;
  public const float DISTRIBUTION_ANIMATION = 0.8f;
  public const float CURRENT_PLAYER_CARD_ZOOM = 0.8f;
  public const float DELAY_BETWEEN_DISTRIBUTION_ZOOM = 0.4f;
  public const float DISPLAY_ALL_CARDS = 3.0f;
  public const float NEXT_TURN_WAIT = 2.0f;
  public const float ROTATE_CARDS = 0.2f;
  public const string GAME_NAME = "Cricket Card Game";

  /// <summary>
  /// Consecutive codes from 0 through 15, one per cricket statistic. Because each is distinct, they
  /// can index a sixteen-slot array or serve as switch cases, and any such table must keep this
  /// order.
  /// </summary>
  public const int MATCHES = 0;
  public const int INNINGS = 1;
  public const int RUNS = 2;
  public const int AVERAGE = 3;
  public const int STRIKE_RATE = 4;
  public const int HIGHEST_SCORE = 5;
  public const int WICKETS = 6;
  public const int CATCHES = 7;
  public const int TOTAL_100S = 8;
  public const int TOTAL_50S = 9;
  public const int TOTAL_4S = 10;
  public const int TOTAL_6S = 11;
  public const int BEST_BOWLING = 12;
  public const int STUMPING = 13;
  public const int BOWLING_AVERAGE = 14;
  public const int ECONOMY = 15;
  public const int CardPrice = 1000;
  public const string CLIENT_CALL_SERVER_RPC = "Client call server RPC";
  public const string SERVER_CALL_CLIENT_RPC = "Server call client RPC";

  /// <summary>
  /// Prefix strings for in-app purchase product identifiers, one for each kind of pack.
  /// </summary>
  public const string PRODUCT_COMBO_CARD_PACKS_PREFIX = "IapComboCards";
  public const string PRODUCT_COIN_PACKS_PREFIX = "IapCoins";
  public const string PRODUCT_PLATINUM_CARD_PACKS_PREFIX = "IapPlatinumCards";
}
