// Plain stand-in for Google Play Games and Unity's Social API: sign-in succeeds unless a test
// sets signInFails, ReportProgress records an achievement id as unlocked at 100, and the
// achievements screen prints the ids unlocked so far.
using System;
using System.Collections.Generic;

namespace GooglePlayGames {
  public static class PlayGamesPlatform {
    public static bool DebugLogEnabled { get; set; }
    public static bool signInFails;

    public static void Activate() {
    }
  }
}

namespace UnityEngine.SocialPlatforms {
  public interface ILocalUser {
    void Authenticate(Action<bool> callback);
  }
}

namespace UnityEngine {
  public static class Social {
    static List<string> unlocked = new List<string>();

    public static SocialPlatforms.ILocalUser localUser { get { return new LocalUser(); } }

    public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
      if (progress >= 100 && !unlocked.Contains(achievementID)) {
        unlocked.Add(achievementID);
      }
      callback(true);
    }

    public static void ShowAchievementsUI() {
      Console.WriteLine("Achievements screen: " + string.Join(", ", unlocked));
    }

    class LocalUser : SocialPlatforms.ILocalUser {
      public void Authenticate(Action<bool> callback) {
        callback(!GooglePlayGames.PlayGamesPlatform.signInFails);
      }
    }
  }
}
