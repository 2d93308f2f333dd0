/*
 * Checks loading and saving the player, carrying over the earlier Android values, sign-in through
 * the achievements screen and which achievement ids each level reports, using the prefs files in
 * the working directory. The constructor clears both files and the sign-in failure flag before
 * each test. Output captures what a call writes to the console, and Reported and Screens pick
 * achievement ids and screen openings out of that text. Tests that expect reports first sign in
 * through SignedIn, since a service that never signed in reports nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// One class: the stand-ins share the prefs files, the console and static state.
public class GameTests {
  /// <summary>
  /// xUnit builds a new instance for each test, so this resets the shared files and static flag
  /// every time; File.Delete does nothing when a file is missing.
  /// </summary>
  public GameTests() {
    File.Delete("PlayerPrefs.txt");
    File.Delete("SharedPreferences.txt");
    PlayGamesPlatform.signInFails = false;
  }

  /// <summary>
  /// The finally puts the real console back even when action throws, so later tests do not keep
  /// writing into a dropped StringWriter.
  /// </summary>
  static string Output(Action action) {
    TextWriter console = Console.Out;
    StringWriter output = new StringWriter();
    Console.SetOut(output);
    try {
      action();
    } finally {
      Console.SetOut(console);
    }
    return output.ToString();
  }

  /// <summary>
  /// Keeps only successful reports, in the order printed; a line ending in Result:False is skipped,
  /// and \w+ takes the id up to the first non-word character.
  /// </summary>
  static string[] Reported(Action action) {
    return Regex.Matches(Output(action), @"Tried unlocking achievement: (\w+) Result:True")
      .Select(match => match.Groups[1].Value).ToArray();
  }

  /// <summary>
  /// Each opening of the screen prints this text once, so the count is the number of openings.
  /// </summary>
  static int Screens(string output) {
    return Regex.Matches(output, "Achievements screen:").Count;
  }

  /// <summary>
  /// With signInFails left false, ShowAchievements signs in successfully, and the returned service
  /// can report achievements.
  /// </summary>
  static CPlayGameService SignedIn() {
    CPlayGameService service = new CPlayGameService();
    service.ShowAchievements();
    return service;
  }

  [Fact]
  public void LoadWithNothingSavedMakesNewPlayer() {
    CPlayer player = new CPlayerDAO().Load();
    Assert.Equal(0, player._Coins);
    Assert.Equal(1, player._Progress);
    Assert.True(player._MusicEnabled);
    Assert.False(player._SawTutorial);
    Assert.Equal(50, player._InviteBank);
  }

  [Fact]
  public void SavedPlayerLoadsBack() {
    CPlayer player = new CPlayerDAO().Load();
    player._Coins = 120;
    player._Progress = 37;
    player._KeyboardLabels = new List<string> { "a", "b" };
    player._ExposedLetterIndex = 3;
    new CPlayerDAO().Save(player);
    CPlayer loaded = new CPlayerDAO().Load();
    Assert.Equal(120, loaded._Coins);
    Assert.Equal(37, loaded._Progress);
    Assert.Equal(new List<string> { "a", "b" }, loaded._KeyboardLabels);
    Assert.Equal(3, loaded._ExposedLetterIndex);
    // A null _ExposedLetterIndex must also come back as null, not as a number.
    loaded._ExposedLetterIndex = null;
    new CPlayerDAO().Save(loaded);
    Assert.Null(new CPlayerDAO().Load()._ExposedLetterIndex);
  }

  [Fact]
  public void EarlierVersionIsCarriedOverOnce() {
    // Level=12 becomes progress 12 and Money=340 becomes 340 coins; the second Load expects
    // new-player values, so the carry-over happens only once.
    File.WriteAllLines("SharedPreferences.txt", new[] { "Level=12", "Money=340" });
    CPlayer player = new CPlayerDAO().Load();
    Assert.Equal(340, player._Coins);
    Assert.Equal(12, player._Progress);
    Assert.True(player._SawTutorial);
    Assert.True(player._RateDone);
    CPlayer second = new CPlayerDAO().Load();
    Assert.Equal(0, second._Coins);
    Assert.Equal(1, second._Progress);
  }

  [Fact]
  public void StartLoadsPlayerAndStoresLastStart() {
    CGame game = new CGame { playGameService = new CPlayGameService(), playerDAO = new CPlayerDAO() };
    game.SendMessage("Start");
    Assert.Equal(1, game.player._Progress);
    Assert.True(PlayerPrefs.HasKey("lastStart"));
  }

  [Fact]
  public void ShowAchievementsSignsInAndShowsScreen() {
    CPlayGameService service = new CPlayGameService();
    List<bool> results = new List<bool>();
    service.AuthenticationResult += results.Add;
    Assert.Equal(1, Screens(Output(service.ShowAchievements)));
    Assert.True(service.isAuthenticated());
    Assert.Equal(new[] { true }, results);
  }

  [Fact]
  public void FailedSignInShowsNoScreenAndNextSuccessShowsOne() {
    CPlayGameService service = new CPlayGameService();
    List<bool> results = new List<bool>();
    service.AuthenticationResult += results.Add;
    PlayGamesPlatform.signInFails = true;
    Assert.Equal(0, Screens(Output(service.ShowAchievements)));
    Assert.Equal(new[] { false }, results);
    PlayGamesPlatform.signInFails = false;
    Assert.Equal(1, Screens(Output(service.ShowAchievements)));
  }

  [Fact]
  public void LevelAchievements() {
    CPlayGameService service = SignedIn();
    Assert.Equal(new[] { "BabyStep" }, Reported(() => service.UnlockLevelAchievement(2)));
    Assert.Equal(new[] { "PopCultureExpert" }, Reported(() => service.UnlockLevelAchievement(4)));
    // Level 200 reports two ids, in this order; levels 260 and 7 report none, and an unsigned
    // service reports nothing even for level 2.
    Assert.Equal(new[] { "MeaningSolver", "LevelPack20" }, Reported(() => service.UnlockLevelAchievement(200)));
    Assert.Equal(new[] { "VisualCracker" }, Reported(() => service.UnlockLevelAchievement(245)));
    Assert.Equal(new[] { "LevelPack1" }, Reported(() => service.UnlockLevelAchievement(10)));
    Assert.Equal(new[] { "LevelPack25" }, Reported(() => service.UnlockLevelAchievement(250)));
    Assert.Empty(Reported(() => service.UnlockLevelAchievement(260)));
    Assert.Empty(Reported(() => service.UnlockLevelAchievement(7)));
    Assert.Empty(Reported(() => new CPlayGameService().UnlockLevelAchievement(2)));
  }

  [Fact]
  public void FreshHead() {
    // A last start at 23:00 yesterday makes level 7 report FreshHead, and level 8 then reports
    // nothing; a start two days back reports nothing.
    PlayerPrefs.SetString("lastStart", DateTime.Today.AddDays(-1).AddHours(23).ToString(CultureInfo.InvariantCulture));
    CPlayGameService service = SignedIn();
    service.Init();
    Assert.Equal(new[] { "FreshHead" }, Reported(() => service.UnlockLevelAchievement(7)));
    Assert.Empty(Reported(() => service.UnlockLevelAchievement(8)));

    PlayerPrefs.SetString("lastStart", DateTime.Today.AddDays(-2).ToString(CultureInfo.InvariantCulture));
    service = SignedIn();
    service.Init();
    Assert.Empty(Reported(() => service.UnlockLevelAchievement(7)));

    // With no lastStart present at Init, the test expects the resume message to pick up the start
    // written afterwards.
    File.Delete("PlayerPrefs.txt");
    service = SignedIn();
    service.Init();
    PlayerPrefs.SetString("lastStart", DateTime.Today.AddDays(-1).AddHours(23).ToString(CultureInfo.InvariantCulture));
    service.SendMessage("OnApplicationPause", false);
    Assert.Equal(new[] { "FreshHead" }, Reported(() => service.UnlockLevelAchievement(7)));

    // A start saved under one region is read back after the device's region changed.
    CultureInfo culture = CultureInfo.CurrentCulture;
    // The test passes only if neither Init throws when the culture changes between them; the
    // finally restores the previous culture for later tests.
    try {
      CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
      new CPlayGameService().Init();
      CultureInfo.CurrentCulture = new CultureInfo("en-US");
      new CPlayGameService().Init();
    } finally {
      CultureInfo.CurrentCulture = culture;
    }
  }
}
