/*
 * Loads and saves the player's state in PlayerPrefs as JSON under the key "player". When nothing
 * is stored, Load builds a new CPlayer. It takes coins and progress from the Android activity if a
 * one-time Java query returns a positive number, and otherwise uses default values.
 */
using System;
using System.Text;
using UnityEngine;
using WPLitJson;

public class CPlayerDAO : MonoBehaviour {
	/// <summary>
	/// Stays 0 until the Android import has run, because PlayerPrefs.GetInt returns 0 for a missing
	/// key.
	/// </summary>
	int isPreferenceFeteched=0; 
	private AndroidJavaClass unityPlayer;
	private AndroidJavaObject activity;
	/// <summary>
	/// Starts at -1, so Load takes the default branch when the Java query is skipped.
	/// </summary>
	int noLevel=-1;
	string prefrenceString="ISPREFERENCEFETCHED";
	
	
	private void LoadPrevPref()
	{
		
		isPreferenceFeteched=PlayerPrefs.GetInt(prefrenceString);
		
		// The activity is fetched and queried only while the flag is 0.
		if(isPreferenceFeteched==0)
		{
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
			noLevel=activity.Call<int>("callGetPref",Application.bundleIdentifier);
		}
	}
  public CPlayer Load() {
			
	  LoadPrevPref();
	  Debug.Log("Loading player");
	  CPlayer player;
    string serialized = PlayerPrefs.GetString("player");
    if (!String.IsNullOrEmpty(serialized)) {
      player = WPLitJson.JsonMapper.ToObject<CPlayer>(serialized);
		
    } else {
      player = new CPlayer();
			
			// A positive query result means coins and level come from the activity's stored ints.
			// Tutorial and rating are then marked done, and the flag is set so later loads skip
			// the query.
			if(noLevel>0)
			{
				
				player._Coins=activity.Call<int>("getInt","Money");  
				player._Progress=activity.Call<int>("getInt","Level"); 
				player._FacebookActive = false;
				player._MusicEnabled = true;
				player._FinishedLastLevel = true;
				player._NotificationsDisabled = false;
				player._UpdatePacksUnlocked = 0;  
				player._SawTutorial = true;
				player._AdFree = false;
				player._NoAdShown = 0;
				player._NotifyRegistered = false;
				player._EyeUsed = false;
				player._TweetAppDone = false;
				player._FollowDone = false;
				player._LikeDone = false;
				player._RateDone = true;
				player._InviteBank = 50;
				PlayerPrefs.SetInt(prefrenceString,1);
			}else{
				player._Coins = 0;
				player._Progress = 1;
				player._FacebookActive = false;
				player._MusicEnabled = true;
				player._FinishedLastLevel = false;
				player._NotificationsDisabled = false;
				player._UpdatePacksUnlocked = 0;
				player._SawTutorial = false;
				player._AdFree = false;
				player._NoAdShown = 0;
				player._NotifyRegistered = false;
				player._EyeUsed = false;
				player._TweetAppDone = false;
				player._FollowDone = false;
				player._LikeDone = false;
				player._RateDone = false;
				player._InviteBank = 50;
			}
    }
    return player;
  }

  /// <summary>
  /// Overwrites the previous save, and Load reads it back on its next call.
  /// </summary>
  public void Save(CPlayer player) {
    // Serialize the player class, then save it in persistent storage.
    string serialized = WPLitJson.JsonMapper.ToJson(player);
    Debug.Log("Serialized player: "+serialized);
    PlayerPrefs.SetString("player", serialized);
  }
	

}
