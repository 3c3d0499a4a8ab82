/*
 * Turns a press or click on a UI button into a game event or a GameManager call, chosen by the
 * bType set on each button. Mouse down and up also set and clear the shared
 * MouseControl.fingerOverButton flag, so input code elsewhere can tell that a touch landed on a
 * button.
 */
using UnityEngine;

public class GameButtons : MonoBehaviour 
{
	/// <summary>
	/// Shared by every button; holds the value that the last weapon-select press got back from
	/// GameEventManager.
	/// </summary>
	public static int weaponNumber = 0;
	
	public enum ButtonType
	{
		PLAY,
		PAUSE,
		MENU,
		SCORES,
		SCORESRESET,
		NEXT,
		PREVIOUS,
		LEVELSELECT,
		WEAPONSELECT,
		HELP,
		URL_ULS,
		URL_APPLE,
		URL_LANLAZA,
		URL_JALDEVIA,
		URL_BRATALIN
	};
	
	public ButtonType bType;
	
	void OnMouseDown()
	{
		MouseControl.fingerOverButton = true;
	}
	
	void OnMouseUp()
	{
		MouseControl.fingerOverButton = false;
	}
	
	void OnPress(bool isPressed)
	{
		// Weapon select acts on press-down, not on click; OnClick has no case for it, so clicking
		// it does nothing.
		if (bType == ButtonType.WEAPONSELECT)
		{
			if(isPressed)
			{
				weaponNumber = GameEventManager.TriggerWeaponSelect();
				GameEventManager.TriggerWeaponSet();
			}	
		}
	}
	
	public void OnClick()
	{
		switch(bType)
		{
			case ButtonType.PLAY:
				GameEventManager.TriggerGameStart();
				break;
			case ButtonType.PAUSE:
				GameEventManager.TriggerGamePause();
				break;
			case ButtonType.MENU:
				GameEventManager.TriggerGameMenu();
				break;
			case ButtonType.SCORES:
				GameEventManager.TriggerGameLeaderBoard();
				break;
			case ButtonType.SCORESRESET:
				GameEventManager.TriggerScoreReset();
				break;
			case ButtonType.NEXT:
				GameEventManager.TriggerGameLevelNext();
				break;
			case ButtonType.PREVIOUS:
				GameEventManager.TriggerGameLevelPrevious();
				break;
			case ButtonType.LEVELSELECT:
				GameEventManager.TriggerGameLevelSelect();
				break;					
			case ButtonType.URL_ULS:
				GameManager.instance.ClickedObtaVik();
				break;	
			case ButtonType.URL_APPLE:
				GameManager.instance.ClickedITunesStoreLink();
				break;
			case ButtonType.URL_LANLAZA:
				GameManager.instance.ClickedLanlaZaGames();
				break;
			case ButtonType.URL_JALDEVIA:
				GameManager.instance.ClickedJaldevia();
				break;
			case ButtonType.URL_BRATALIN:
				GameManager.instance.ClickedBratalin();
				break;
			case ButtonType.HELP:
				GameEventManager.TriggerGameHelp();
				break;
		}
	}
}
