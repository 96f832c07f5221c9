/*
 * Chooses the rate-us and more-games store links for the build's target store and publishes them
 * in static fields for other code to read. Awake and Start apply the same choice based on
 * plate_form. On an iPhone player, App Store links built from the two iOS IDs replace that choice.
 */
using UnityEngine;

public class links : MonoBehaviour {

	public enum game_for{android,amazon};
	public game_for plate_form = game_for.android;
	private string android_app_link = "https://play.google.com/store/apps/details?id=com.example.gunsimulator";
    private string android_more_games = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public string ios_rate_app = "IOS_APP_ID";
    public string ios_more_app = "IOS_APP_ID";

    private string amazon_app_link = "amzn://apps/android?p=com.example.gunshipbattle";
    private string amazon_more_games = "amzn://apps/android?p=com.example.gunshipbattle&showAll=1";
	
    /// <summary>
    /// These are static, so the last instance to run Awake or Start sets them for every reader.
    /// </summary>
    public static string rate_us_link = string.Empty;
    public static string more_games_link = string.Empty;
    public static string more_games_link1 = "https://play.google.com/store/apps/developer?id=Example+Studio";


    void Awake()
    {
		if (plate_form == game_for.android) {
			rate_us_link = android_app_link;
			more_games_link = android_more_games;
			more_games_link1 = android_more_games;

		} else {
			rate_us_link = amazon_app_link;
			// The Amazon branch leaves more_games_link1 unchanged, so it keeps the Play Store
			// developer page from its initializer unless an earlier instance changed it.
			more_games_link = amazon_more_games;

		}

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            rate_us_link = "itms-apps://itunes.apple.com/app/id" + ios_rate_app;
            more_games_link = "itms-apps://itunes.apple.com/app/id" + ios_more_app;
            more_games_link1 = "itms-apps://itunes.apple.com/app/id" + ios_more_app;
        }
    }

    void Start()
    {
		if (plate_form == game_for.android) {
			rate_us_link = android_app_link;
			more_games_link = android_more_games;

		} else {
			rate_us_link = amazon_app_link;
			more_games_link = amazon_more_games;

		}

		if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            rate_us_link = "itms-apps://itunes.apple.com/app/id" + ios_rate_app;
            more_games_link = "itms-apps://itunes.apple.com/app/id" + ios_more_app;
            more_games_link1 = "itms-apps://itunes.apple.com/app/id" + ios_more_app;
        }
    }


    public static string privacy_link= "https://privacy.example/";

}
