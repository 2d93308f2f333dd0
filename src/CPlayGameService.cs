using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using PlayGamesPlatform = GooglePlayGames.PlayGamesPlatform;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;


// Handles communication with Google Play Games Services.
public class CPlayGameService : MonoBehaviour {
  // Track state of authentication.
  private bool authenticated;
  /// <summary>
  /// Set during a sign-in in progress so repeated calls do not start a second one.
  /// </summary>
  private bool authenticating;

  // Last time game was checked to be opened, so we can award fresh head achievement
  private DateTime? lastStart;

  // Achievement IDs here.
  public enum Achievements {
    LevelPack1,
    LevelPack2,
    LevelPack3,
    LevelPack4,
    LevelPack5,
    LevelPack6,
    LevelPack7,
    LevelPack8,
    LevelPack9,
    LevelPack10,
    LevelPack11,
    LevelPack12,
    LevelPack13,
    LevelPack14,
    LevelPack15,
    LevelPack16,
    LevelPack17,
    LevelPack18,
    LevelPack19,
    LevelPack20,
    LevelPack21,
    LevelPack22,
    LevelPack23,
    LevelPack24,
    LevelPack25,
    BabyStep,
    PopCultureExpert,
    MeaningSolver,
    VisualCracker,
    HungryForPuzzles,
    QuickJudgment,
    AhaMoment,
    FreshHead,
    HintHelps,
    AskAFriend,
    IconicEvangelist,
    IconicMissionary
  };

  /// <summary>
  /// Keys are the achievement names; UnlockAchievement skips any achievement missing from this map.
  /// </summary>
  Dictionary<Achievements, string> AchievementIdentifiers = new Dictionary<Achievements, string>() {
    { Achievements.LevelPack1, "ACHIEVEMENT_ID_LEVELPACK1" },
    { Achievements.LevelPack2, "ACHIEVEMENT_ID_LEVELPACK2" },
    { Achievements.LevelPack3, "ACHIEVEMENT_ID_LEVELPACK3" },
    { Achievements.LevelPack4, "ACHIEVEMENT_ID_LEVELPACK4" },
    { Achievements.LevelPack5, "ACHIEVEMENT_ID_LEVELPACK5" },
    { Achievements.LevelPack6, "ACHIEVEMENT_ID_LEVELPACK6" },
    { Achievements.LevelPack7, "ACHIEVEMENT_ID_LEVELPACK7" },
    { Achievements.LevelPack8, "ACHIEVEMENT_ID_LEVELPACK8" },
    { Achievements.LevelPack9, "ACHIEVEMENT_ID_LEVELPACK9" },
    { Achievements.LevelPack10, "ACHIEVEMENT_ID_LEVELPACK10" },
    { Achievements.LevelPack11, "ACHIEVEMENT_ID_LEVELPACK11" },
    { Achievements.LevelPack12, "ACHIEVEMENT_ID_LEVELPACK12" },
    { Achievements.LevelPack13, "ACHIEVEMENT_ID_LEVELPACK13" },
    { Achievements.LevelPack14, "ACHIEVEMENT_ID_LEVELPACK14" },
    { Achievements.LevelPack15, "ACHIEVEMENT_ID_LEVELPACK15" },
    { Achievements.LevelPack16, "ACHIEVEMENT_ID_LEVELPACK16" },
    { Achievements.LevelPack17, "ACHIEVEMENT_ID_LEVELPACK17" },
    { Achievements.LevelPack18, "ACHIEVEMENT_ID_LEVELPACK18" },
    { Achievements.LevelPack19, "ACHIEVEMENT_ID_LEVELPACK19" },
    { Achievements.LevelPack20, "ACHIEVEMENT_ID_LEVELPACK20" },
    { Achievements.LevelPack21, "ACHIEVEMENT_ID_LEVELPACK21" },
    { Achievements.LevelPack22, "ACHIEVEMENT_ID_LEVELPACK22" },
    { Achievements.LevelPack23, "ACHIEVEMENT_ID_LEVELPACK23" },
    { Achievements.LevelPack24, "ACHIEVEMENT_ID_LEVELPACK24" },
    { Achievements.LevelPack25, "ACHIEVEMENT_ID_LEVELPACK25" },
    { Achievements.BabyStep, "ACHIEVEMENT_ID_BABYSTEP" },
    { Achievements.PopCultureExpert, "ACHIEVEMENT_ID_POPCULTUREEXPERT" },
    { Achievements.MeaningSolver, "ACHIEVEMENT_ID_MEANINGSOLVER" },
    { Achievements.VisualCracker, "ACHIEVEMENT_ID_VISUALCRACKER" },
    { Achievements.HungryForPuzzles, "ACHIEVEMENT_ID_HUNGRYFORPUZZLES" },
    { Achievements.QuickJudgment, "ACHIEVEMENT_ID_QUICKJUDGMENT" },
    { Achievements.AhaMoment, "ACHIEVEMENT_ID_AHAMOMENT" },
    { Achievements.FreshHead, "ACHIEVEMENT_ID_FRESHHEAD" },
    { Achievements.HintHelps, "ACHIEVEMENT_ID_HINTHELPS" },
    { Achievements.AskAFriend, "ACHIEVEMENT_ID_ASKAFRIEND" },
    { Achievements.IconicEvangelist, "ACHIEVEMENT_ID_ICONICEVANGELIST" },
    { Achievements.IconicMissionary, "ACHIEVEMENT_ID_ICONICMISSIONARY" }
  };

  // Level pack achievements need to map to ints
  private List<Achievements> levelPacks = new List<Achievements>() {
    Achievements.LevelPack1,
    Achievements.LevelPack2,
    Achievements.LevelPack3,
    Achievements.LevelPack4,
    Achievements.LevelPack5,
    Achievements.LevelPack6,
    Achievements.LevelPack7,
    Achievements.LevelPack8,
    Achievements.LevelPack9,
    Achievements.LevelPack10,
    Achievements.LevelPack11,
    Achievements.LevelPack12,
    Achievements.LevelPack13,
    Achievements.LevelPack14,
    Achievements.LevelPack15,
    Achievements.LevelPack16,
    Achievements.LevelPack17,
    Achievements.LevelPack18,
    Achievements.LevelPack19,
    Achievements.LevelPack20,
    Achievements.LevelPack21,
    Achievements.LevelPack22,
    Achievements.LevelPack23,
    Achievements.LevelPack24,
    Achievements.LevelPack25
  };

  /// <summary>
  /// Raised with the sign-in outcome after every attempt, successful or not.
  /// </summary>
  public event Action<bool> AuthenticationResult;

  /// <summary>
  /// Reads the previous start time before overwriting it, so lastStart holds the prior session and
  /// not the current one.
  /// </summary>
  public void Init() {
    // Setup debug log
    if (Debug.isDebugBuild) {
      PlayGamesPlatform.DebugLogEnabled = true;
    }

    // Setup last start
    if (PlayerPrefs.HasKey("lastStart")) {
      // Parsed with the invariant culture it is written with, so a change of language or region
      // between sessions reads the same date.
      lastStart = DateTime.Parse(PlayerPrefs.GetString("lastStart"), CultureInfo.InvariantCulture);
    }
    // Set last game start value, so we can check it next time we play.
    PlayerPrefs.SetString("lastStart", DateTime.Now.ToString(CultureInfo.InvariantCulture));
  }

  /// <summary>
  /// Resuming from pause counts as a new start, so lastStart is advanced just as in Init.
  /// </summary>
  private void OnApplicationPause(bool paused) {
    if (!paused) {
      // Setup last start
      if (PlayerPrefs.HasKey("lastStart")) {
        lastStart = DateTime.Parse(PlayerPrefs.GetString("lastStart"), CultureInfo.InvariantCulture);
      }
      // Set last game start value, so we can check it next time we play.
      PlayerPrefs.SetString("lastStart", DateTime.Now.ToString(CultureInfo.InvariantCulture));
    }
  }

  private void Authenticate() {
    // Returns early without raising AuthenticationResult, so a handler added by ShowAchievements
    // waits for the sign-in already running.
    if (authenticated || authenticating) {
      Debug.LogWarning("Ignoring repeated call to Authenticate().");
      return;
    }

    PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
    PlayGamesPlatform.Activate();
    authenticating = true;

    // The callback clears authenticating on both outcomes, which lets a failed sign-in be tried
    // again.
    Social.localUser.Authenticate((bool success) => {
        authenticating = false;
        if (success) {
          Debug.LogWarning("Play Game Services successfully authenticated!");
          authenticated = true;
        } else {
          Debug.LogWarning("Failed to sign in with Google Play Games.");
        }
        if (AuthenticationResult != null) {
          AuthenticationResult(authenticated);
        }
      });
  }

  public bool isAuthenticated() {
    return authenticated;
  }

  // Unlocks the given achievement.
  public void UnlockAchievement(Achievements achievement) {
    // Does nothing while signed out; such unlocks are not queued or retried later.
    if (authenticated) {
      string achievementId = null;
      Debug.Log("CPlayGameService: Unlocking achievement: "+achievement);
      if (AchievementIdentifiers.TryGetValue(achievement, out achievementId)) {
        // 100 is full progress, which unlocks the achievement.
        Social.ReportProgress(achievementId, 100, (bool success) => {
            Debug.Log("CPlayGameService: Tried unlocking achievement: "+achievement+" Result:"+success);
          });
      }
    }
  }

  // Unlocks achievements required for the given level.
  public void UnlockLevelAchievement(int level) {
    Debug.Log("CPlayGameService: Unlocking level achievement: " + level);
    switch (level) {
    case 2:
      UnlockAchievement(Achievements.BabyStep);
      break;
    case 4:
      UnlockAchievement(Achievements.PopCultureExpert);
      break;
    case 200:
      UnlockAchievement(Achievements.MeaningSolver);
      break;
    case 245:
      UnlockAchievement(Achievements.VisualCracker);
      break;
    default:
      break;
    }

    // Unlock level pack achievement if appropriate.
    if (level % 10 == 0) {
      int index = level / 10;
      // Level 0 would give index 0 and reach index -1, but it passes this check.
      if (levelPacks.Count >= index) {
        UnlockAchievement(levelPacks[index - 1]);
      }
    }

    // Check for fresh head and unlock if needed
    if(lastStart!= null) {
      // Only counts when the previous start was exactly the calendar day before today: a start on
      // the 4th at 23:00 and a level cleared on the 5th qualifies; two days later does not.
      if(lastStart.Value.AddDays(1).Date == DateTime.Today) {
        UnlockAchievement(Achievements.FreshHead);
        // Clear the cache so if we play a second time we don't earn this again
        lastStart = null;
      }
    }
  }

  // Displays Google Play achievements screen. Authenticates first if possible.
  public void ShowAchievements() {
    if (authenticated) {
      Social.ShowAchievementsUI();
    } else {
      // Removes the handler before adding it, so at most one waits and one success opens the
      // screen once.
      AuthenticationResult -= OnAuthenticationShowAchievements;
      AuthenticationResult += OnAuthenticationShowAchievements;
      Authenticate();
    }
  }

  private void OnAuthenticationShowAchievements(bool done) {
    if (done) {
      Social.ShowAchievementsUI();
    }
  }
}
