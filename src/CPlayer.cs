/*
 * Plain data holder for one player's saved state: coins, level progress, settings and reward
 * flags, and keyboard layout; CPlayerDAO turns it to and from JSON.
 */
using System.Collections.Generic;

public class CPlayer {
  public int _Coins {get; set;}
  public int _Progress {get; set;}
  public bool _OnNext {get;set;}
  public bool _FacebookActive {get;set;}
  public bool _MusicEnabled {get;set;}
  public bool _FinishedLastLevel {get;set;}
  public bool _NotificationsDisabled {get;set;}
  public int _UpdatePacksUnlocked {get;set;}
  public bool _SawTutorial {get;set;}
	
  public bool _AdFree {get;set;}
  public int _NoAdShown {get;set;}
  /// <summary>
  /// Starts at 50 on every new instance, while the properties start at zero, false or null.
  /// </summary>
  public int _InviteBank = 50;
  public bool _NotifyRegistered {get;set;}
  public bool _EyeUsed {get;set;}
  public bool _TweetAppDone {get;set;}
  public bool _FollowDone {get;set;}
  public bool _LikeDone {get;set;}
  public bool _RateDone {get;set;}

  // KEYBOARD STUFF
  public List<string> _KeyboardLabels {get; set;}
  public List<int> _RandomKeys {get;set;}
  public List<int> _RemovedKeyIndices {get;set;}

  public bool _LettersExposed {get;set;}
  /// <summary>
  /// Nullable, so "no exposed letter" stays distinct from index 0.
  /// </summary>
  public int? _ExposedLetterIndex {get;set;}
}
