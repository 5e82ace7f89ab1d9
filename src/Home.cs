/*
 * Home screen behaviour: on start it sets up ads and menu music, the help button sends mail
 * through the help manager, and Escape or ExitOK asks for confirmation before quitting.
 */
using UnityEngine;

public class Home : MonoBehaviour {

  
	void Start()
	{
       DTGameSystem.Instance.admopService.ShowBannter(false);
        DTGameSystem.Instance.admopService.ShowInterstial(3);
        MusicController.Music.BG_menu();

	}

    public void NeedHelp(RectTransform button)
    {
        button.AnimationBobblePlay(delegate {
            DTGameSystem.Instance.helpManager.SendMail();
        });
    }

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ExitOK();
		}

	
	}

	/// <summary>
	/// Application.Quit runs only if the user picks the confirming button.
	/// </summary>
	public void ExitOK()
	{
		DialogManager.Instance.SetLabel("OK", "Cancel", "Cancel");
		DialogManager.Instance.ShowSelectDialog("Jewels Sea", "Do you want to Exit ?", delegate(bool ok)
		                                        {
			if (ok)
			{
				Application.Quit();
			}
		});
	}


        

}
