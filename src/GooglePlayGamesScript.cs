/*
 * Connects the game to Google Play Games and drives its leaderboards and achievements from one
 * persistent object. Awake keeps the first instance alive across scenes and destroys any
 * duplicate. Start signs in automatically unless an earlier sign-in failed. Leaderboard requests
 * resolve a level number (1 to 16) to a board ID and load the top 10 scores asynchronously. The
 * score callback then asks Social for the matching user profiles and fills caller-supplied Text
 * rows. The Text targets must be set first, through DefineText, DefineTextChallenge or a load of
 * the "menu" scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class GooglePlayGamesScript : MonoBehaviour {

	public LaunchLevelScript launchLevel;

	/// <summary>
	/// Targets that ShowMiniBoard clears before loading; set by DefineText or copied from
	/// LaunchLevelScript when the "menu" scene loads.
	/// </summary>
	private Text text_name;
	private Text text_time;

	private Text challenge_name;
	private Text challenge_time;

	/// <summary>
	/// Rank labels "1." to "10.", indexed by row, so at most 10 rows can be labelled; this matches
	/// the 10 scores requested.
	/// </summary>
	string[] posString;

	/// <summary>
	/// Each of the ten values is mapped to an achievement ID in UnlockAchievement.
	/// </summary>
	public enum achievements {
		first_medal,medal_10,medal_100,stars_3,stars_50,stars_100,first_world,second_world,third_world,gold_coin_retained
	}

	public delegate void RefreshValue();
	public static event RefreshValue OnValueChange;

	private static bool exist = false;
	

	void Awake()
	{
		// The static flag is set only by the first instance, so every later copy, for example from
		// reloading a scene that contains this object, is destroyed at once.
		if(!exist)
		{
			exist= true;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
			// Returning here keeps the destroyed copy from filling posString or subscribing a
			// second handler.
			return;
		}
		posString = new string[10];
		posString[0] ="1.";
		posString[1] ="2.";
		posString[2] ="3.";
		posString[3] ="4.";
		posString[4] ="5.";
		posString[5] ="6.";
		posString[6] ="7.";
		posString[7] ="8.";
		posString[8] ="9.";
		posString[9] ="10.";

		// The empty handler keeps OnValueChange non-null, so invoking it in Connect does not throw
		// when no other listener has subscribed.
		OnValueChange += NoNull;

	}

	void NoNull()
	{

	}

	void OnEnable(){
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable() {
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	/// <summary>
	/// If no LaunchLevel object is found, launchLevel keeps its previous reference, which is then
	/// read for the board texts.
	/// </summary>
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode){
		if (scene.name == "menu") {

			if( GameObject.Find("LaunchLevel") ){
				launchLevel = GameObject.Find("LaunchLevel").GetComponent<LaunchLevelScript>() ;
			}

			text_name = launchLevel.boardScore_name;
			text_time = launchLevel.boardScore_time;
		}
	}

	public void DefineTextChallenge(Text name,Text time){
		challenge_name = name;
		challenge_time = time;
	}

	public void DefineText(Text name,Text timer){
		text_name = name;
		text_time = timer;
	}

	void Start () {
		// An absent key reads as 0, so a fresh install connects; Connect stores 1 after a failed
		// sign-in, which stops later automatic attempts until Connect succeeds.
		if(PlayerPrefs.GetInt("CancelGooglePlay") == 0){
			Connect();
		}
	}

	public void Connect(){

		GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				OnValueChange();
				PlayerPrefs.SetInt("CancelGooglePlay",0);
			} else {
				PlayerPrefs.SetInt("CancelGooglePlay",1);
			}
		});
	}

	/// <summary>
	/// Levels outside 1 to 16 return before touching any text. Otherwise all rows are cleared and
	/// then filled when the asynchronous load returns. The pos, allName and allScore arrays must be
	/// the same length, because EraseData indexes all three with pos.Length.
	/// </summary>
	public void ShowMiniBoard(int level,LeaderboardTimeSpan time,Text[] pos,Text[] allName,Text[] allScore){

		if(GetBackLevelID(level) == string.Empty){
			return;
		}

		text_name.text = string.Empty;
		text_time.text = string.Empty;

		EraseData (pos,allName,allScore);

		GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(GetBackLevelID(level), LeaderboardStart.TopScores, 10, LeaderboardCollection.Public, time, (LeaderboardScoreData data) => {
			
			if (data.ApproximateCount > 0) {

				// Row 0 shows this localized string as a placeholder until LoadUsersAndShow writes
				// the real rows once the profiles arrive.
				allName[0].text = LanguageScript.get_string(18).ToUpper();

				LoadUsersAndShow(data,pos,allName,allScore);

			} else {
				EraseData (pos,allName,allScore);
			}
		});

	}

	void EraseData(Text[] pos,Text[] allName,Text[] allScore){
		for (int i = 0; i < pos.Length; i++) {
			pos[i].text = string.Empty;
			allName[i].text = string.Empty;
			allScore[i].text = string.Empty;
		}
	}

	/// <summary>
	/// Fills the challenge texts from DefineTextChallenge with the daily board state only, not
	/// individual scores.
	/// </summary>
	public void DailyRank(int level){
		GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(GetBackLevelID(level), LeaderboardStart.TopScores, 10, LeaderboardCollection.Public, LeaderboardTimeSpan.Daily, (LeaderboardScoreData data) => {

			if (data.ApproximateCount > 0) {
				
				challenge_name.text = LanguageScript.get_string(18).ToUpper();
				challenge_time.text = string.Empty;
				
			} else {
				challenge_name.text = string.Empty;
				challenge_time.text = string.Empty;
			}
		});
	}

	// Called when everything is loaded
	internal void LoadUsersAndShow(LeaderboardScoreData lb,Text[] posP,Text[] name, Text[] time)
	{

		// List user IDs: we want information for these users
		List<string> userIDlist = new List<string>();
		// Every score's user ID is collected so all profiles come back in one LoadUsers request.
		foreach (IScore sc in lb.Scores) {
			userIDlist.Add(sc.userID);
		}

		
		// Get information from Social
		Social.LoadUsers(userIDlist.ToArray(), (IUserProfile[] users) => {

			// Row index i follows score order, so each target array needs at least as many
			// elements as there are scores, and at most 10 for posString.
			int i = 0;
			// Collect information about each user in the data
			foreach (IScore sc in lb.Scores) {
				IUserProfile user = FindUser(users, sc.userID);

				posP[i].text = posString[i];

				// Players whose profile is not returned by LoadUsers get the literal "PhanNone".
				name[i].text = user !=null ? TruncateString(user.userName).ToUpper() : "PhanNone";
				// Scores are stored in milliseconds, so for example a formattedValue of "12340" is
				// shown as 12.34 followed by the localized suffix.
				time[i].text = ( float.Parse(sc.formattedValue)/1000f).ToString("n2")+LanguageScript.GetLowerString(36);

				i++;
				
			}
		});
	}

	/// <summary>
	/// Names longer than 12 characters are cut to their first 9; a 12-character name stays whole,
	/// while a 13-character one keeps 9.
	/// </summary>
	string TruncateString(string userName){
		if(userName.Length > 12){
			return userName.Substring(0,9);
		} else {
			return userName;
		}
	}

	/// <summary>
	/// Linear search by profile id; returns null when no profile matches.
	/// </summary>
	private IUserProfile FindUser(IUserProfile[] users, string userid)
	{
		foreach (IUserProfile user in users) {
			if (user.id == userid)
				return user;
		} // did not find user - user did not play your game or is invisible
		return null;
	}

	public void ShowLevelLeaderBoard(int level){

		// Logs the requested level; levels outside 1 to 16 open nothing.
		print (level);

		if(level == 1){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_1");
		} else if(level == 2){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_2");
		} else if(level == 3){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_3");
		} else if(level == 4){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_4");
		} else if(level == 5){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_5");
		} else if(level == 6){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_6");
		} else if(level == 7){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_7");
		} else if(level == 8){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_8");
		} else if(level == 9){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_9");
		} else if(level == 10){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_10");
		} else if(level == 11){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_11");
		} else if(level == 12){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_12");
		} else if(level == 13){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_13");
		} else if(level == 14){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_14");
		} else if(level == 15){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_15");
		} else if(level == 16){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_LEVEL_16");
		}

	}

	public void UnlockAchievement(achievements achievement){

		string achievementID = string.Empty;

		if(achievement == achievements.first_medal){
			achievementID = "ACHIEVEMENT_ID_FIRST_MEDAL";
		} else if(achievement == achievements.first_world){
			achievementID = "ACHIEVEMENT_ID_FIRST_WORLD";
		} else if(achievement == achievements.gold_coin_retained){
			achievementID = "ACHIEVEMENT_ID_GOLD_COIN_RETAINED";
		} else if(achievement == achievements.medal_10){
			achievementID = "ACHIEVEMENT_ID_MEDAL_10";
		} else if(achievement == achievements.medal_100){
			achievementID = "ACHIEVEMENT_ID_MEDAL_100";
		} else if(achievement == achievements.second_world){
			achievementID = "ACHIEVEMENT_ID_SECOND_WORLD";
		} else if(achievement == achievements.stars_100){
			achievementID = "ACHIEVEMENT_ID_STARS_100";
		} else if(achievement == achievements.stars_3){
			achievementID = "ACHIEVEMENT_ID_STARS_3";
		} else if(achievement == achievements.stars_50){
			achievementID = "ACHIEVEMENT_ID_STARS_50";
		} else if(achievement == achievements.third_world){
			achievementID = "ACHIEVEMENT_ID_THIRD_WORLD";
		}

		// The achievement ID doubles as the PlayerPrefs key, set to 1 only after a successful
		// report, so each achievement is sent at most once per device while signed in.
		if(PlayerPrefs.GetInt(achievementID, 0) == 0 && Social.localUser.authenticated){
			Social.ReportProgress(achievementID,100.0, (success) => {
				if(success){
					PlayerPrefs.SetInt(achievementID,1);
				}
			});
		}

	}

	public void SubmitScore(int level, float score){
		
		if(!Social.localUser.authenticated){
			return;
		}

		// Seconds become milliseconds, for example 10.5 gives 10500; the same unit is divided back
		// out in LoadUsersAndShow.
		long bestScore = (long)(score*1000);
		// A level outside 1 to 16 leaves this ID as "tmp".
		string currLevelID = "tmp";
		if(level == 1){
			currLevelID = "LEADERBOARD_ID_LEVEL_1";
		} else if(level==2){
			currLevelID = "LEADERBOARD_ID_LEVEL_2";
		} else if(level==3){
			currLevelID = "LEADERBOARD_ID_LEVEL_3";
		} else if(level==4){
			currLevelID = "LEADERBOARD_ID_LEVEL_4";
		} else if(level==5){
			currLevelID = "LEADERBOARD_ID_LEVEL_5";
		} else if(level==6){
			currLevelID = "LEADERBOARD_ID_LEVEL_6";
		} else if(level==7){
			currLevelID = "LEADERBOARD_ID_LEVEL_7";
		} else if(level==8){
			currLevelID = "LEADERBOARD_ID_LEVEL_8";
		} else if(level==9){
			currLevelID = "LEADERBOARD_ID_LEVEL_9";
		} else if(level==10){
			currLevelID = "LEADERBOARD_ID_LEVEL_10";
		} else if(level==11){
			currLevelID = "LEADERBOARD_ID_LEVEL_11";
		} else if(level==12){
			currLevelID = "LEADERBOARD_ID_LEVEL_12";
		} else if(level==13){
			currLevelID = "LEADERBOARD_ID_LEVEL_13";
		} else if(level==14){
			currLevelID = "LEADERBOARD_ID_LEVEL_14";
		} else if(level==15){
			currLevelID = "LEADERBOARD_ID_LEVEL_15";
		} else if(level==16){
			currLevelID = "LEADERBOARD_ID_LEVEL_16";
		} 

		// Only scores above 10000 ms are reported: 10.5 s is sent, while exactly 10.0 s (10000) is
		// not.
		if(bestScore>10000){
		print("yatta "+bestScore);
		Social.ReportScore(bestScore, currLevelID, (bool success) => {
			// handle success or failure
			if(success){
				print("Good score submitted");
			}else{
				print("Score not submitted");
			}
		});
		}

	}

	/// <summary>
	/// The empty string for an unknown level serves as the guard value checked by ShowMiniBoard.
	/// </summary>
	private string GetBackLevelID(int level){

		if(level == 1){
			return "LEADERBOARD_ID_LEVEL_1";
		} else if(level==2){
			return "LEADERBOARD_ID_LEVEL_2";
		} else if(level==3){
			return "LEADERBOARD_ID_LEVEL_3";
		} else if(level==4){
			return "LEADERBOARD_ID_LEVEL_4";
		} else if(level==5){
			return "LEADERBOARD_ID_LEVEL_5";
		} else if(level==6){
			return "LEADERBOARD_ID_LEVEL_6";
		} else if(level==7){
			return "LEADERBOARD_ID_LEVEL_7";
		} else if(level==8){
			return "LEADERBOARD_ID_LEVEL_8";
		} else if(level==9){
			return "LEADERBOARD_ID_LEVEL_9";
		} else if(level==10){
			return "LEADERBOARD_ID_LEVEL_10";
		} else if(level==11){
			return "LEADERBOARD_ID_LEVEL_11";
		} else if(level==12){
			return "LEADERBOARD_ID_LEVEL_12";
		} else if(level==13){
			return "LEADERBOARD_ID_LEVEL_13";
		} else if(level==14){
			return "LEADERBOARD_ID_LEVEL_14";
		} else if(level==15){
			return "LEADERBOARD_ID_LEVEL_15";
		} else if(level==16){
			return "LEADERBOARD_ID_LEVEL_16";
		} else {
			return string.Empty;
		}
	}
}
