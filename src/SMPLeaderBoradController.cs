/*
 * Opens the leaderboard panel. On close it animates the pressed button, then sets the home screen
 * state and hides the panel.
 */
using UnityEngine;

public class SMPLeaderBoradController : MonoBehaviour {
    [SerializeField]
    RectTransform panel_leaderborad ;
    [SerializeField]
    RectTransform button_back;
	
    public void ShowLeaderBoard()
    {
        panel_leaderborad.gameObject.SetActive(true);
    }

	/// <summary>
	/// The state change and the hiding run inside the animation callback, not right away.
	/// </summary>
	public void CloseLeaderBorad(RectTransform button)
	{
		button.AnimationBobblePlay(delegate() {
            DTGameSystem.Instance.navigation._gameState = GAMESTATE.HOME_SCREEN;
            panel_leaderborad.gameObject.SetActive(false);
		});
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
		}
	}
}
