// Plays the engine and the player: starts the game, signs in through the achievements screen,
// clears each level given on the command line, pauses and resumes, and saves the player.
using System;

class Example {
  static void Main(string[] args) {
    CGame game = new CGame { playGameService = new CPlayGameService(), playerDAO = new CPlayerDAO() };
    game.SendMessage("Start");
    game.playGameService.ShowAchievements();
    foreach (string arg in args) {
      int level = int.Parse(arg);
      game.playGameService.UnlockLevelAchievement(level);
      game.player._Progress = level + 1;
    }
    game.playGameService.SendMessage("OnApplicationPause", true);
    game.playGameService.SendMessage("OnApplicationPause", false);
    game.playGameService.ShowAchievements();
    game.playerDAO.Save(game.player);
  }
}
