/*
 * A static hub of events that lets game systems talk without holding references to each other. A
 * sender calls a Trigger method, and every handler added to the matching event runs synchronously,
 * in the order it was added, before the call returns. Each Trigger method first checks the event
 * for null, because an event with no handlers is null and invoking it would throw
 * NullReferenceException; with no handlers the call does nothing. C# lets only the declaring class
 * invoke an event, so these Trigger methods are the only way other code can raise them. Objects
 * that add handlers must remove them again, as GameManager does in OnDisable, or the static events
 * keep them reachable.
 */
using UnityEngine;

public static class GameEventManager
{
	// GAME //
	public delegate void GameEvent ();
	public static event GameEvent GameStart;
	public static event GameEvent GamePause;
	public static event GameEvent GameUnPause;
	public static event GameEvent GameOver;
	public static event GameEvent GameWin;
	public static event GameEvent GameRestart;
	public static event GameEvent GameReset;
	public static event GameEvent GameLeaderBoard;
	public static event GameEvent GameHighScores;
	public static event GameEvent GameMenu;
	public static event GameEvent GameHelp;
	public static event GameEvent GameLevelSelect;
	public static event GameEvent GameLevelNext;
	public static event GameEvent GameLevelPrevious;
	
	/// <summary>
	/// Carries one integer whose meaning depends on the handler. GameManager adds score, lives,
	/// zones, axe and saw amounts to its counters as deltas, but stores the GameTriesUpdate amount
	/// as an absolute value that replaces playerTries. A sender must therefore know which meaning
	/// its event has.
	/// </summary>
	public delegate void ScoreEvent (int amount);	
	public static event ScoreEvent GameScoreUpdate;
	public static event ScoreEvent GameLevelUpdate;
	public static event ScoreEvent GameLivesUpdate;
	public static event ScoreEvent GameTriesUpdate;
	public static event ScoreEvent GameZonesUpdate;
	public static event ScoreEvent GameWeaponAxeThrowsUpdate;
	public static event ScoreEvent GameWeaponSawThrowsUpdate;
	public static event GameEvent ScoreReset;
	public static event GameEvent ScoreSave;
	public delegate void UILabelTextEvent (string txt);
	public static event UILabelTextEvent UILabelGameZoneMessage;	
	
	/// <summary>
	/// These carry a target GameObject plus the tween's start and end values. Nothing here checks
	/// that go is non-null or that the values make sense, so any check is left to the handlers.
	/// </summary>
	public delegate void UITweenPosEvent (GameObject go, Vector2 xPos, Vector2 yPos);	
	public static event UITweenPosEvent UIObjectTweenPosition;	
	public delegate void UITweenColorEvent (GameObject go, float fTime, Color fColor, Color tColor);	
	public static event UITweenColorEvent UISpriteTweenColor;	
	public delegate void UITweenScaleEvent (GameObject go , Vector3 fScale , Vector3 tScale);	
	public static event UITweenScaleEvent UISpriteTweenScale;
	
	/// <summary>
	/// Every Trigger method below has this shape: a null check, then a direct call that passes the
	/// arguments on unchanged. If a handler throws, the exception reaches the caller and the
	/// handlers after it in the list do not run.
	/// </summary>
	public static void TriggerGameStart ()
	{
		if (GameStart != null) {
			GameStart ();
		}
	}
	
	public static void TriggerGamePause ()
	{
		if (GamePause != null) {
			GamePause ();
		}
	}
	public static void TriggerGameUnPause ()
	{
		if (GameUnPause != null) {
			GameUnPause ();
		}
	}	
	
	public static void TriggerGameOver ()
	{
		if (GameOver != null) {
			GameOver ();
		}
	}	
	
	public static void TriggerGameWin ()
	{
		if (GameWin != null) {
			GameWin ();
		}
	}
	
	public static void TriggerGameRestart ()
	{
		if (GameRestart != null) {
			GameRestart ();
		}
	}	
	
	public static void TriggerGameReset ()
	{
		if (GameReset != null) {
			GameReset ();
		}
	}
	
	public static void TriggerGameLeaderBoard ()
	{
		if (GameLeaderBoard != null) {
			GameLeaderBoard ();
		}
	}
	
	public static void TriggerGameHighScores ()
	{
		if (GameHighScores != null) {
			GameHighScores ();
		}
	}
	
	public static void TriggerGameMenu ()
	{
		if (GameMenu != null) {
			GameMenu ();
		}
	}	
	
	public static void TriggerGameHelp ()
	{
		if (GameHelp != null) {
			GameHelp ();
		}
	}

	public static void TriggerGameLevelSelect ()
	{
		if (GameLevelSelect != null) {
			GameLevelSelect ();
		}
	}
	
	public static void TriggerGameLevelNext ()
	{
		if (GameLevelNext != null) {
			GameLevelNext ();
		}
	}
	
	public static void TriggerGameLevelPrevious ()
	{
		if (GameLevelPrevious != null) {
			GameLevelPrevious ();
		}
	}
	
	public static void TriggerGameScoreUpdate (int amount)
	{
		if (GameScoreUpdate != null) {
			GameScoreUpdate (amount);
		}
	}
	
	public static void TriggerGameLevelUpdate (int amount)
	{
		if (GameLevelUpdate != null) {
			GameLevelUpdate (amount);
		}
	}
	
	/// <summary>
	/// GameManager both raises this event (from OnWeaponSet and its throw handlers) and handles it.
	/// A call made from inside GameManager therefore re-enters its own OnTriesUpdate before
	/// returning.
	/// </summary>
	public static void TriggerGameTriesUpdate (int amount)
	{
		if (GameTriesUpdate != null) {
			GameTriesUpdate (amount);
		}
	}
	
	public static void TriggerGameLivesUpdate (int amount)
	{
		if (GameLivesUpdate != null) {
			GameLivesUpdate (amount);
		}
	}
	
	public static void TriggerGameZonesUpdate (int amount)
	{
		if (GameZonesUpdate != null) {
			GameZonesUpdate (amount);
		}
	}

	public static void TriggerWeaponAxeThrowsUpdate (int amount)
	{
		if (GameWeaponAxeThrowsUpdate != null) {
			GameWeaponAxeThrowsUpdate (amount);
		}
	}	
	
	public static void TriggerWeaponSawThrowsUpdate (int amount)
	{
		if (GameWeaponSawThrowsUpdate != null) {
			GameWeaponSawThrowsUpdate (amount);
		}
	}	
	
	/// <summary>
	/// Raises UILabelGameZoneMessage, with singular Zone, so search by that event name to find its
	/// handlers.
	/// </summary>
	public static void TriggerUILabelGameZonesMessage (string txt)
	{
		if (UILabelGameZoneMessage != null) {
			UILabelGameZoneMessage (txt);
		}
	}	
	
	public static void TriggerUITweenPosition (GameObject go, Vector2 xPos, Vector2 yPos)
	{
		if (UIObjectTweenPosition != null) {
			UIObjectTweenPosition (go, xPos, yPos);
		}
	}	
	
	public static void TriggerUISpriteColor (GameObject go, float fTime, Color fColor, Color tColor)
	{
		if (UISpriteTweenColor != null) {
			UISpriteTweenColor (go, fTime, fColor, tColor);
		}
	}	
	
	public static void TriggerUISpriteScale (GameObject go, Vector3 fScale, Vector3 tScale)
	{
		if (UISpriteTweenScale != null) {
			UISpriteTweenScale (go, fScale, tScale);
		}
	}	
	
	// SOUNDS //
	public delegate void SoundEvent (AudioClip clip, bool loop);
	/// <summary>
	/// Sound events take the clip and whether it loops, and music also takes a volume. Nothing here
	/// checks the clip or the volume range, so a null clip or any float reaches handlers unchanged.
	/// </summary>
	public static event SoundEvent AudioPlaySound;
	
	public delegate void MusicEvent (AudioClip clip, float vol, bool loop);
	public static event MusicEvent AudioPlayMusic;
	
	/// <summary>
	/// GameManager raises AudioStop before showing the menu on start and before loading a level.
	/// </summary>
	public static event GameEvent AudioStop;
	
	public static event GameEvent ButtonHover;
	public static event GameEvent ButtonRelease;
		
	public static void TriggerButtonHover ()
	{
		if (ButtonHover != null) {
			ButtonHover ();
		}
	}
	
	public static void TriggerButtonRelease ()
	{
		if (ButtonRelease != null) {
			ButtonRelease ();
		}
	}
	
	public static void TriggerAudioSoundPlay (AudioClip clip, bool loop)
	{
		if (AudioPlaySound != null) {
			AudioPlaySound (clip, loop);
		}
	}
	
	public static void TriggerAudioMusicPlay (AudioClip clip, float vol, bool loop)
	{
		if (AudioPlayMusic != null) {
			AudioPlayMusic (clip, vol, loop);
		}
	}
	
	public static void TriggerAudioStop ()
	{
		if (AudioStop != null) {
			AudioStop ();
		}
	}

	public static void TriggerScoreReset ()
	{
		if (ScoreReset != null) {
			ScoreReset ();
		}
	}

	public static void TriggerScoreSave ()
	{
		if (ScoreSave != null) {
			ScoreSave ();
		}
	}	
	
	// SCREEN // 
	public static event GameEvent ScreenFadeIn;
	public static event GameEvent ScreenFadeOut;
	public static event GameEvent ScreenFadeDestroy;	
	public static event GameEvent ScreenLoadScreens;
	
	public static void TriggerScreenFadeIn ()
	{
		if (ScreenFadeIn != null) {
			ScreenFadeIn ();
		}
	}
	
	public static void TriggerScreenFadeOut ()
	{
		if (ScreenFadeOut != null) {
			ScreenFadeOut ();
		}
	}
	
	public static void TriggerScreenFadeDestroy ()
	{
		if (ScreenFadeDestroy != null) {
			ScreenFadeDestroy ();
		}
	}
	
	/// <summary>
	/// GameManager.Start raises this only when skipLoadScreens is false; otherwise it raises
	/// GameMenu instead.
	/// </summary>
	public static void TriggerScreenLoadScreens ()
	{
		if (ScreenLoadScreens != null) {
			ScreenLoadScreens ();
		}
	}
	
	// ENTITIES //
	public static event GameEvent EntityReset;
	public static event GameEvent EntitySoundPlayRandomHurt;
	public static event GameEvent EntitySoundPlayHit;
	public static event GameEvent EntitySpawn;
	public static event GameEvent EntityBehaviorSetIdle;
	public static event GameEvent EntityDeath;
	public static event GameEvent EntityPlayLaugh;
	public static event GameEvent EntityScaleTargetUp;
	
	public static void TriggerEntitySoundPlayRandomHurt ()
	{
		if (EntitySoundPlayRandomHurt != null) {
			EntitySoundPlayRandomHurt ();
		}
	}
	
	public static void TriggerEntitySoundPlayHit ()
	{
		if (EntitySoundPlayHit != null) {
			EntitySoundPlayHit ();
		}
	}	
	
	public static void TriggerEntitySpawn ()
	{
		if (EntitySpawn != null) {
			EntitySpawn ();
		}
	}	

	public static void TriggerEntityReset ()
	{
		if (EntityReset != null) {
			EntityReset ();
		}
	}
	
	public static void TriggerEntityDeath ()
	{
		if (EntityDeath != null) {
			EntityDeath ();
		}
	}
	
	/// <summary>
	/// Raises EntityPlayLaugh; the trigger and event names differ here.
	/// </summary>
	public static void TriggerEntityLaugh ()
	{
		if (EntityPlayLaugh != null) {
			EntityPlayLaugh ();
		}
	}	
	
	public static void TriggerEntityScaleTargetUp ()
	{
		if (EntityScaleTargetUp != null) {
			EntityScaleTargetUp ();
		}
	}
	
	public static void TriggerEntityBehaviorSetIdle ()
	{
		if (EntityBehaviorSetIdle != null) {
			EntityBehaviorSetIdle ();
		}
	}	
	
	// WEAPON //	
	public static event GameEvent WeaponSetDart;
	public static event GameEvent WeaponSetAxe;
	public static event GameEvent WeaponSetSaw;
	/// <summary>
	/// Unlike the other delegates, WeaponEvent returns a value. When several handlers are attached,
	/// invoking the multicast delegate runs all of them but yields only the last handler's result.
	/// </summary>
	public delegate int WeaponEvent ();
	public static event WeaponEvent WeaponSelect;
	public static event GameEvent WeaponSet;
	public static event GameEvent WeaponLockOn;
	public static event GameEvent WeaponLockOff;
	
	// EFFECTS //	
	public static event GameEvent EffectsScreenBlood;
	public static event GameEvent EffectsScreenRed;
	
	public static void TriggerEffectsScreenBlood ()
	{
		if (EffectsScreenBlood != null) {
			EffectsScreenBlood ();
		}
	}
	
	public static void TriggerEffectsScreenRed ()
	{
		if (EffectsScreenRed != null) {
			EffectsScreenRed ();
		}
	}

	/// <summary>
	/// Raises WeaponSetDart. These Select/Set and LockIcon/Lock trigger names differ from their
	/// event names, so match triggers to events by their bodies. GameManager.OnWeaponSet calls
	/// these after it reads the chosen weapon.
	/// </summary>
	public static void TriggerWeaponSelectDart ()
	{
		if (WeaponSetDart != null) {
			WeaponSetDart ();
		}
	}

	public static void TriggerWeaponSelectAxe ()
	{
		if (WeaponSetAxe != null) {
			WeaponSetAxe ();
		}
	}

	public static void TriggerWeaponSelectSaw ()
	{
		if (WeaponSetSaw != null) {
			WeaponSetSaw ();
		}
	}
	
	/// <summary>
	/// Returns 0 when no handler is attached, so callers cannot tell that case apart from a handler
	/// that returned 0. Example: two handlers returning 1 and then 3 give 3.
	/// </summary>
	public static int TriggerWeaponSelect ()
	{
		if (WeaponSelect != null) {
			return (WeaponSelect ());
		}
		return 0;
	}	
	
	public static void TriggerWeaponSet ()
	{
		if (WeaponSet != null) {
			WeaponSet ();
		}
	}
	
	/// <summary>
	/// With allowAllWeapons false, GameManager.OnWeaponSet raises this only for axe or saw on
	/// levels below 3. With allowAllWeapons true, it raises the off event last, even after this
	/// one.
	/// </summary>
	public static void TriggerWeaponLockIconOn ()
	{
		if (WeaponLockOn != null) {
			WeaponLockOn ();
		}
	}	
	
	public static void TriggerWeaponLockIconOff ()
	{
		if (WeaponLockOff != null) {
			WeaponLockOff ();
		}
	}	
}
