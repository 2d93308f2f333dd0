using UnityEngine;

// The start: the engine sends Start once the scene has set the two components.
public class CGame : MonoBehaviour {
  public CPlayGameService playGameService;
  public CPlayerDAO playerDAO;
  public CPlayer player;

  void Start() {
    playGameService.Init();
    player = playerDAO.Load();
  }
}
