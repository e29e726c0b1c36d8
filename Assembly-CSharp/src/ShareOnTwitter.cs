/*
 * Creating one opens a tweet-compose page with the text URL-escaped and the language set to
 * English.
 */
using UnityEngine;

public class ShareOnTwitter {

	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";

	private const string TWEET_LANGUAGE = "en";
	public ShareOnTwitter(string textToDisplay) {
		Application.OpenURL(TWITTER_ADDRESS + "?text=" + WWW.EscapeURL(textToDisplay) + "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}

}
