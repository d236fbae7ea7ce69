/*
 * Menu tests load the Splash, Menu, Store and Credits scenes, press handlers by name or tap screen
 * points, and check where the menu camera sits, what is active and what has been saved. The
 * MenuPlay helpers are shared. Key writes an EncryptedPlayerPrefs int before a Load, since the
 * menus read progress keys at start. StartGame presses Start and waits 0.2 s for the camera to
 * arrive. CameraAt tells which panel is showing, because the menu moves one camera between panels
 * within the scene.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu jobs, from the example's Splash, Menu and Credits scenes on input.</summary>
public abstract class MenuPlay : Play
{
	protected static void Wait(float seconds) { EngineHost.Run(seconds); }

	protected static void Key(string key, int value) { EncryptedPlayerPrefs.SetInt(key, value); }

	/// <summary>
	/// Only x and y are compared, within 0.01, and z is ignored; a camera at (3, 0, -10) counts as
	/// at a panel at (3, 0, 0).
	/// </summary>
	protected static bool CameraAt(UICamera camera, Transform panel)
	{
		Vector3 a = camera.transform.position, b = panel.position;
		return Mathf.Abs(a.x - b.x) < 0.01f && Mathf.Abs(a.y - b.y) < 0.01f;
	}

	protected static bool CameraAt(Transform panel) { return CameraAt(MainMenu.Instance.nguiCamera, panel); }

	protected static void StartGame()
	{
		Device.Press(MainMenu.Instance, "OnStartButtonClicked");
		Wait(0.2f);
	}

	protected static LevelSelect Slots(Transform panel) { return panel.GetComponentInChildren<LevelSelect>(); }

	/// <summary>
	/// activeInHierarchy is false when the object or any parent is inactive, unlike the activeSelf
	/// checks elsewhere.
	/// </summary>
	protected static bool Active(Component c) { return c.gameObject.activeInHierarchy; }
}

public class SplashMenuTests : MenuPlay
{
	[Fact]
	public void SplashAndStarterSceneLoadTheMenu()
	{
		// The splash is still up at 2.9 s and has loaded the Menu by 3.1 s. A second Menu load
		// logs no error while the in-app manager made at the splash is still there.
		Load("Splash");
		Wait(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Wait(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		// The in-app manager from the splash serves every later Menu: none is made twice.
		Load("Menu");
		Assert.True(IapManager.Instance != null);
		Assert.Empty(EngineHost.Errors);

		Load("Splash");
		// A LoadScene on a new object loads build index 1, the Menu, by the next step.
		EngineHost.BuildScene(() => Scenes.Add<LoadScene>(Scenes.Obj("Starter")));
		EngineHost.Step();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}

public class MainMenuTests : MenuPlay
{
	[Fact]
	public void StartShowsStagesEnabledByUnlockKeys()
	{
		// Stage one is always enabled, and these two keys enable the second and fourth stage
		// buttons. The third and fifth stay locked until UnlockAllCode enables all five.
		Key("2d_grandfatherclockUnlocked", 1);
		Key("3c_boobytrapUnlocked", 1);
		Load("Menu");
		StartGame();
		Assert.False(MainMenu.Instance.mainMenuPanel.gameObject.activeSelf);
		Assert.True(CameraAt(MainMenu.Instance.stagePanel));
		Assert.Equal(new[] { true, true, false, true, false }, System.Array.ConvertAll(Device.StageButtons(), b => b.isEnabled));
		// A tap on the locked third stage does nothing.
		Device.Tap(new Vector2(400, 240));
		Assert.False(CinematicsMenu.Instance.cutsceneActive);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("openedStage2"));

		Key("UnlockAllCode", 1);
		Load("Menu");
		StartGame();
		Assert.All(Device.StageButtons(), b => Assert.True(b.isEnabled));
	}

	[Fact]
	public void OptionsStoreExitAndCreditsButtons()
	{
		Load("Menu");
		MainMenu menu = MainMenu.Instance;
		// Options moves the camera to its panel and hides the main one, and its Back restores
		// both. The store button opens the store over the menu in the same scene, Exit asks the
		// engine to quit, and Credits loads its scene.
		Device.Press(menu, "OnOptionsButtonClicked");
		Assert.True(CameraAt(menu.optionsPanel));
		Assert.False(menu.mainMenuPanel.gameObject.activeSelf);
		Device.Press(menu.optionsPanel.GetComponentInChildren<OptionsMenu>(), "OnBackButtonClicked");
		Assert.True(menu.mainMenuPanel.gameObject.activeSelf);
		Assert.True(CameraAt(menu.mainMenuPanel.transform));

		Device.Click(menu.mainMenuPanel.GetComponentInChildren<StoreButton>().GetComponent<UIButton>());
		Assert.True(StoreContainer.Instance.content.activeSelf);

		Device.Press(menu, "OnExitButtonClicked");
		Assert.True(EngineHost.QuitCalled);

		Device.Press(menu, "OnCreditsButtonClicked");
		Assert.Equal("Credits", Application.loadedLevelName);
	}
}

public class StageSelectTests : MenuPlay
{
	[Fact]
	public void FirstVisitPlaysTheStageCutsceneThenItsFirstLevel()
	{
		Load("Menu");
		StartGame();
		// Stage one's button, on the screen's left of the stage panel.
		Device.Tap(new Vector2(200, 240));
		// With openedStage0 unset, the first visit plays stage one's cutscene instead of the level
		// list and sets the key. 3.5 s later the first level loads, with cinematicStage cleared.
		CinematicsMenu cinematics = CinematicsMenu.Instance;
		Assert.True(cinematics.cutsceneActive);
		Assert.True(Active(cinematics.cutscene0));
		Assert.True(CameraAt(cinematics.cutscenePlayerPanel));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("openedStage0"));
		Wait(3.5f);
		Assert.Equal("1a_tintoy", Application.loadedLevelName);
		Assert.Equal("", EncryptedPlayerPrefs.GetString("cinematicStage"));
	}

	[Fact]
	public void LaterVisitListsLevelsWithUnlocksAndStarsAndBackReturns()
	{
		// A score of 120 with 2 stars in 1a_tintoy's first slot makes level two playable and gives
		// level one two of three stars. Level three stays locked, and level two's stars are
		// outlines.
		Key("openedStage0", 1);
		Key("1a_tintoy1", 120);
		Key("1a_tintoyStars1", 2);
		Load("Menu");
		StartGame();
		StageSelect select = StageSelect.Instance;
		Device.Click(MainMenu.Instance.stageOneButton);
		Assert.True(CameraAt(select.levelPanel));
		Assert.Equal(new[] { "1aTinToy", "1bMusicBox", "1cCarousel" }, System.Array.ConvertAll(select.panel1LevelButtons, b => b.GetComponent<UISprite>().spriteName));
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(select.panel1LevelButtons, b => b.isEnabled));
		Assert.Equal(new[] { "scorestar", "scorestar", "staroutline" }, System.Array.ConvertAll(select.panel1Stars[0].stars, s => s.spriteName));
		Assert.Equal(new[] { "staroutline", "staroutline", "staroutline" }, System.Array.ConvertAll(select.panel1Stars[1].stars, s => s.spriteName));

		Device.Press(select, "OnBackButtonClicked");
		Assert.True(MainMenu.Instance.mainMenuPanel.gameObject.activeSelf);
		Assert.True(CameraAt(MainMenu.Instance.mainMenuPanel.transform));
	}

	[Fact]
	public void BoughtUnlockAndFourLevelStage()
	{
		// A bought level (store row) enables its button though the previous level is unplayed;
		// a stage of four levels is listed on the second panel.
		Key("openedStage4", 1);
		// Stage index 4 is stage five. Its bought first and third levels are enabled while the
		// second and fourth are not. Its four levels sit on levelPanel2, the fourth being
		// 5dSabotage.
		Key("5A_tankUnlocked", 1);
		Key("5C_bombUnlocked", 1);
		Load("Menu");
		StartGame();
		StageSelect select = StageSelect.Instance;
		Device.Click(MainMenu.Instance.stageFiveButton);
		Assert.True(CameraAt(select.levelPanel2));
		Assert.Equal("5dSabotage", select.panel2LevelButtons[3].GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { true, false, true, false }, System.Array.ConvertAll(select.panel2LevelButtons, b => b.isEnabled));
	}

	[Fact]
	public void PurchasedNextUnlockIsUnlockedAndShownOnce()
	{
		Key("1b_musicboxUnlocked", 1);
		Load("Menu");
		// As the store's level unlock row does in the menu.
		EncryptedPlayerPrefs.SetString("levelunlocked", "next");
		// With 1b_musicbox unlocked, the pending "next" unlocks 1d_carousel, and Start goes
		// straight to stage one's levels within 0.16 s. The key is saved and the string cleared at
		// once, but the button enables only about a second later, and nothing beyond it is
		// unlocked.
		Device.Press(MainMenu.Instance, "OnStartButtonClicked");
		StageSelect select = StageSelect.Instance;
		Wait(0.16f);
		Assert.True(CameraAt(select.levelPanel));
		Assert.False(select.panel1LevelButtons[2].isEnabled);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("1d_carouselUnlocked"));
		Assert.Equal("", EncryptedPlayerPrefs.GetString("levelunlocked"));
		Wait(1.1f);
		Assert.True(select.panel1LevelButtons[2].isEnabled);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("2d_grandfatherclockUnlocked"));
	}

	[Fact]
	public void UnlockBoughtInTheStoreSceneIsKeptForTheMenu()
	{
		Load("Store");
		// As the store's level unlock row does.
		EncryptedPlayerPrefs.SetString("levelunlocked", "next");
		// The "next" bought in the Store scene survives Back to the Menu without showing an
		// unlock. The next Start applies it, unlocking 1b_musicbox, and clears it.
		Device.Press(StoreMenu.Instance, "GoBack");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(LevelUnlockScreen.Instance.gameObject.activeSelf);
		StartGame();
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("1b_musicboxUnlocked"));
		Assert.Equal("", EncryptedPlayerPrefs.GetString("levelunlocked"));
	}

	[Fact]
	public void PendingCutsceneAfterAStagePlaysThenLoadsTheNextLevel()
	{
		// playcutscene n plays cutscene n - 1 when the Menu loads and opens that stage. 2 plays
		// cutscene1 and sets openedStage1; 6 plays cutscene5, on the second page, and sets
		// openedStage5. After 3.5 s cutsceneNextLevel loads and both keys are cleared.
		Key("playcutscene", 2);
		EncryptedPlayerPrefs.SetString("cutsceneNextLevel", "2d_grandfatherclock");
		Load("Menu");
		Assert.True(CinematicsMenu.Instance.cutsceneActive);
		Assert.True(Active(CinematicsMenu.Instance.cutscene1));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("openedStage1"));
		Wait(3.5f);
		Assert.Equal("2d_grandfatherclock", Application.loadedLevelName);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("playcutscene"));
		Assert.Equal("", EncryptedPlayerPrefs.GetString("cutsceneNextLevel"));

		// The last stage's cutscene is on the second cinematics page.
		Key("playcutscene", 6);
		EncryptedPlayerPrefs.SetString("cutsceneNextLevel", "5D_sabotage");
		Load("Menu");
		Assert.True(Active(CinematicsMenu2.Instance.cutscene5));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("openedStage5"));
		Wait(3.5f);
		Assert.Equal("5D_sabotage", Application.loadedLevelName);
	}
}

public class LevelSelectTests : MenuPlay
{
	[Fact]
	public void SlotLoadsTheSceneItsSpriteNamesAndCutsceneReturns()
	{
		Key("openedStage1", 1);
		Key("2d_grandfatherclockUnlocked", 1);
		Load("Menu");
		StartGame();
		StageSelect select = StageSelect.Instance;
		Device.Click(MainMenu.Instance.stageTwoButton);
		LevelSelect slots = Slots(select.levelPanel);

		// From the level list the stage's cutscene plays and returns there, and Back goes to the
		// stage panel.
		Device.Press(slots, "OnCutsceneButtonClicked");
		Assert.True(Active(CinematicsMenu.Instance.cutscene1));
		Wait(3.5f);
		Assert.False(Active(CinematicsMenu.Instance.cutscene1));
		Assert.True(CameraAt(select.levelPanel));

		Device.Press(slots, "OnBackButtonClicked");
		Assert.True(CameraAt(select.stagePanel));
		Device.Click(MainMenu.Instance.stageTwoButton);
		// A slot loads the scene named by its sprite. An unknown sprite name loads nothing and
		// leaves the camera on the level panel, while 2bRecordPlayer loads 2b_recordplayer.
		slots.levelTwoSprite.spriteName = "unknown";
		Device.Press(slots, "OnLevelTwoButtonClicked");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(CameraAt(select.levelPanel));

		slots.levelTwoSprite.spriteName = "2bRecordPlayer";
		Device.Press(slots, "OnLevelTwoButtonClicked");
		Assert.Equal("2b_recordplayer", Application.loadedLevelName);
	}

	[Fact]
	public void EverySlotOfEveryStageLoadsItsLevel()
	{
		string[] handlers = { "OnLevelOneButtonClicked", "OnLevelTwoButtonClicked", "OnLevelThreeButtonClicked", "OnLevelFourButtonClicked" };
		// UnlockAllCode enables every slot, and each openedStage key skips that stage's
		// first-visit cutscene. The Menu is reloaded for every slot because pressing one loads its
		// level. Stages of more than three levels use levelPanel2, and handlers[i] names slot i.
		Key("UnlockAllCode", 1);
		for (int stage = 0; stage < Scenes.StageLevels.Length; stage++)
		{
			Key("openedStage" + stage, 1);
			Level[] levels = Scenes.StageLevels[stage];
			for (int i = 0; i < levels.Length; i++)
			{
				Load("Menu");
				StartGame();
				Device.Click(Device.StageButtons()[stage]);
				StageSelect select = StageSelect.Instance;
				Device.Press(Slots(levels.Length > 3 ? select.levelPanel2 : select.levelPanel), handlers[i]);
				Assert.Equal(levels[i].sceneName, Application.loadedLevelName);
			}
		}
	}

	[Fact]
	public void FiveStageCutsceneReturnsToTheSecondLevelPanel()
	{
		// Stage five's cutscene is cutscene4, and afterwards the camera returns to levelPanel2,
		// where that stage's levels are.
		Key("openedStage4", 1);
		Key("5A_tankUnlocked", 1);
		Load("Menu");
		StartGame();
		StageSelect select = StageSelect.Instance;
		Device.Click(MainMenu.Instance.stageFiveButton);
		Device.Press(Slots(select.levelPanel2), "OnCutsceneButtonClicked");
		Assert.True(Active(CinematicsMenu.Instance.cutscene4));
		Wait(3.5f);
		Assert.True(CameraAt(select.levelPanel2));
	}
}

public class CinematicsTests : MenuPlay
{
	[Fact]
	public void CutsceneButtonPlaysItsFlipbookPausingMusicAndReturns()
	{
		Load("Menu");
		CinematicsMenu cinematics = CinematicsMenu.Instance;
		MusicPlayer music = null;
		// The music player built under the cutscene player, with an intro clip and a registered
		// slice, lets its pause and resume around the cutscene be seen.
		EngineHost.BuildScene(() =>
		{
			GameObject go = Scenes.Obj("Music", cinematics.cutscenePlayer.gameObject);
			Scenes.Add<AudioSource>(go);
			music = Scenes.Add<MusicPlayer>(go);
			music.introSlice = Scenes.Clip("intro", 10);
			music.soundsPath = "Music";
			EngineHost.RegisterResource("Music", Scenes.Clip("slice", 10));
		});
		Device.Press(MainMenu.Instance, "OnOptionsButtonClicked");
		Device.Press(MainMenu.Instance.optionsPanel.GetComponentInChildren<OptionsMenu>(), "OnCinematicsButtonClicked");
		Assert.True(CameraAt(cinematics.cutsceneMenuPanel));

		// The flipbook starts on its first frame with the music script off, and shows each of its
		// three frames for about a second. After the last one the player panel is hidden, music
		// resumes and the camera is back on the cutscene menu.
		Device.Press(cinematics, "OnCutscene2ButtonClicked");
		CutsceneController flipbook = cinematics.cutscene2.GetComponent<CutsceneController>();
		Assert.True(CameraAt(cinematics.cutscenePlayerPanel));
		Assert.Same(flipbook.textures[0], cinematics.cutscene2.mainTexture);
		Assert.False(music.isScriptActive);
		Wait(1.1f);
		Assert.Same(flipbook.textures[1], cinematics.cutscene2.mainTexture);
		Wait(1f);
		Assert.Same(flipbook.textures[2], cinematics.cutscene2.mainTexture);
		Wait(1f);
		Assert.False(Active(cinematics.cutscenePlayer));
		Assert.True(music.isScriptActive);
		Assert.True(CameraAt(cinematics.cutsceneMenuPanel));

		// A replay starts again from the first frame.
		Device.Press(cinematics, "OnCutscene2ButtonClicked");
		Wait(0.1f);
		Assert.Same(flipbook.textures[0], cinematics.cutscene2.mainTexture);
	}

	[Fact]
	public void SecondPageCutsceneReturnsToItsPageAndBackGoesToTheFirst()
	{
		Load("Menu");
		CinematicsMenu cinematics = CinematicsMenu.Instance;
		CinematicsMenu2 page2 = CinematicsMenu2.Instance;
		// Next moves to the second page, whose cutscene returns to that page. The two Backs lead
		// to the first page and then to options.
		Device.Press(cinematics, "OnNextButtonClicked");
		Assert.True(CameraAt(page2.cutsceneMenuPanel));
		Device.Press(page2, "OnCutscene5ButtonClicked");
		Assert.True(Active(page2.cutscene5));
		Wait(3.5f);
		Assert.False(Active(page2.cutscene5));
		Assert.True(CameraAt(page2.cutsceneMenuPanel));
		Device.Press(page2, "OnBackButtonClicked");
		Assert.True(CameraAt(cinematics.cutsceneMenuPanel));
		Device.Press(cinematics, "OnBackButtonClicked");
		Assert.True(CameraAt(cinematics.optionsPanel));
	}

	[Fact]
	public void CutsceneButtonsAreEnabledByProgress()
	{
		// Finishing the sewing machine level saves its icon name (FinishLine).
		Key("2cSewingMachine", 1);
		// Each saved icon name enables one cutscene button: 2cSewingMachine the third, 1cCarousel
		// the second and 3cIncinerator the fourth. Pressing the cinematics button again rereads
		// the keys without a reload. After DeleteAll, UnlockAllCode alone enables all three.
		Load("Menu");
		OptionsMenu options = MainMenu.Instance.optionsPanel.GetComponentInChildren<OptionsMenu>();
		Device.Press(options, "OnCinematicsButtonClicked");
		Assert.False(options.cinematicsButton2.isEnabled);
		Assert.True(options.cinematicsButton3.isEnabled);
		Assert.False(options.cinematicsButton4.isEnabled);

		Key("1cCarousel", 1);
		Key("3cIncinerator", 1);
		Device.Press(options, "OnCinematicsButtonClicked");
		Assert.True(options.cinematicsButton2.isEnabled && options.cinematicsButton4.isEnabled);

		PlayerPrefs.DeleteAll();
		Key("UnlockAllCode", 1);
		Load("Menu");
		options = MainMenu.Instance.optionsPanel.GetComponentInChildren<OptionsMenu>();
		Device.Press(options, "OnCinematicsButtonClicked");
		Assert.True(options.cinematicsButton2.isEnabled && options.cinematicsButton3.isEnabled && options.cinematicsButton4.isEnabled);
	}
}

public class OptionsTests : MenuPlay
{
	[Fact]
	public void SlidersSaveMusicAndSfxAndTheyApply()
	{
		Load("Menu");
		// Both volumes start at 1. The music object is built so the saved music volume can be seen
		// applied.
		Assert.Equal(1f, EncryptedPlayerPrefs.GetFloat("Music"));
		Assert.Equal(1f, EncryptedPlayerPrefs.GetFloat("SFX"));
		MusicLevel music = null;
		EngineHost.BuildScene(() =>
		{
			GameObject go = Scenes.Obj("Music");
			Scenes.Add<AudioSource>(go);
			music = Scenes.Add<MusicLevel>(go);
		});
		Transform options = MainMenu.Instance.optionsPanel;
		// Within 0.6 s of the sliders moving, both values are saved and applied to the music, the
		// sound player and the button sounds. A reload keeps the saved 0 rather than the default
		// 1, and the SFX slider starts at 0.4.
		options.Find("MusicSlider").GetComponent<UISlider>().sliderValue = 0;
		options.Find("SFXSlider").GetComponent<UISlider>().sliderValue = 0.4f;
		Wait(0.6f);
		Assert.Equal(0f, EncryptedPlayerPrefs.GetFloat("Music"));
		Assert.Equal(0.4f, EncryptedPlayerPrefs.GetFloat("SFX"));
		Assert.Equal(0f, music.audio.volume);
		Assert.Equal(0.4f, SoundPlayer.Instance.audio.volume);
		Assert.Equal(0.4f, options.GetComponentInChildren<UIButtonSound>().volume);

		// Saved choices survive the next start, a silent 0 too.
		Load("Menu");
		Assert.Equal(0f, EncryptedPlayerPrefs.GetFloat("Music"));
		Assert.Equal(0.4f, MainMenu.Instance.optionsPanel.Find("SFXSlider").GetComponent<UISlider>().sliderValue);
	}

	[Fact]
	public void ControllerSideIsSavedAndUsedInALevel()
	{
		Load("Menu");
		ControlOption control = MainMenu.Instance.optionsPanel.GetComponentInChildren<ControlOption>();
		Assert.True(control.checkRight.isChecked);
		// The left check saves ControlLeft 1, and the next level puts the controller under
		// ControllerLeft. Back in the Menu, left shows checked, and the right check reverses both.
		Device.Press(control.checkLeft, "OnClick");
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("ControlLeft"));
		Load("1a_tintoy");
		Assert.Equal("ControllerLeft", Controller.Instance.transform.parent.name);

		Load("Menu");
		control = MainMenu.Instance.optionsPanel.GetComponentInChildren<ControlOption>();
		Assert.True(control.checkLeft.isChecked);
		Device.Press(control.checkRight, "OnClick");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("ControlLeft"));
		Load("1a_tintoy");
		Assert.Equal("ControllerRight", Controller.Instance.transform.parent.name);
	}

	[Fact]
	public void StoreAndCreditsButtonsLoadTheirScenes()
	{
		Load("Menu");
		Device.Press(MainMenu.Instance.optionsPanel.GetComponentInChildren<OptionsMenu>(), "OnStoreButtonClicked");
		Assert.Equal("Store", Application.loadedLevelName);
		Load("Menu");
		Device.Press(MainMenu.Instance.optionsPanel.GetComponentInChildren<OptionsMenu>(), "OnCreditsButtonClicked");
		Assert.Equal("Credits", Application.loadedLevelName);
	}
}

public class EnterACodeTests : MenuPlay
{
	[Fact]
	public void CodeIsAcceptedOnceThenAlreadyEnteredElseInvalid()
	{
		// From 50 watts, an accepted code adds 10000. Its label is still up at 4.8 s and gone by
		// 5.1 s.
		Key("watts", 50);
		Load("Menu");
		OptionsMenu options = MainMenu.Instance.optionsPanel.GetComponentInChildren<OptionsMenu>();
		EnterACodeMenu code = EnterACodeMenu.Instance;
		Device.Press(options, "OnEnterACodeButtonClicked");
		Assert.True(CameraAt(options.enterACodePanel));

		code.codeInput.text = "lmf-lag-jmk-bjt-ars";
		Device.Press(code, "OnSubmitButtonClicked");
		Assert.Equal(10050, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.True(code.codeAcceptedLabel.gameObject.activeSelf);
		Wait(4.8f);
		Assert.True(code.codeAcceptedLabel.gameObject.activeSelf);
		Wait(0.3f);
		Assert.False(code.codeAcceptedLabel.gameObject.activeSelf);

		// The same code in upper case without dashes counts as already entered and adds nothing.
		// An empty string and a code differing in its last letter are invalid, and each message
		// hides within 5.1 s.
		code.codeInput.text = "LMFLAGJMKBJTARS";
		Device.Press(code, "OnSubmitButtonClicked");
		Assert.Equal(10050, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.True(code.alreadyEnteredLabel.gameObject.activeSelf);
		Wait(5.1f);
		Assert.False(code.alreadyEnteredLabel.gameObject.activeSelf);

		foreach (string text in new[] { "", "LMF-LAG-JMK-BJT-ARX" })
		{
			code.codeInput.text = text;
			Device.Press(code, "OnSubmitButtonClicked");
			Assert.True(code.invalidCodeLabel.gameObject.activeSelf);
			Wait(5.1f);
			Assert.False(code.invalidCodeLabel.gameObject.activeSelf);
		}
		Assert.Equal(10050, EncryptedPlayerPrefs.GetInt("watts"));

		Device.Press(code, "OnBackButtonClicked");
		Assert.True(CameraAt(MainMenu.Instance.optionsPanel));
	}
}

public class CreditsTests : MenuPlay
{
	/// <summary>
	/// Read from CreditsScreen.Instance on each access, so it follows the screen of the latest
	/// Credits load.
	/// </summary>
	static CreditsScreen Credits { get { return CreditsScreen.Instance; } }

	/// <summary>From the first logo (shown up to 0.25 s ago) to the Menu: logo, fade-in, hold, scroll, closing logo.</summary>
	static void PlayCredits()
	{
		// At 12 s the credits appear nearly transparent, and by 15 s they are opaque and
		// scrolling. 128 s later they rest at y 2397.2 with the closing logo up. 10.5 s on, the
		// scene is still Credits, and 0.5 s after that it is the Menu.
		Assert.True(Credits.axleLogo.gameObject.activeSelf);
		Assert.False(Credits.credits.gameObject.activeSelf);
		Wait(12f);
		Assert.True(Credits.credits.gameObject.activeSelf);
		Assert.InRange(Credits.creditsLabel.color.a, 0f, 0.2f);
		Wait(3f);
		Assert.Equal(1f, Credits.creditsLabel.color.a, 2);
		Wait(68f);
		Assert.InRange(Credits.credits.transform.localPosition.y, 1000f, 1400f);
		Wait(60f);
		Assert.Equal(2397.198f, Credits.credits.transform.localPosition.y, 1);
		Assert.True(Credits.ixratecLogo.gameObject.activeSelf);
		Wait(10.5f);
		Assert.Equal("Credits", Application.loadedLevelName);
		Wait(0.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsPlayLogoScrollLogoThenMenu()
	{
		Load("Credits");
		PlayCredits();
	}

	[Fact]
	public void AfterTheLastLevelTheEndCutscenePlaysFirst()
	{
		// EndCredits plays the end cutscene first and is cleared on load; the camera starts on the
		// cutscene panel with the first logo hidden.
		Key("EndCredits", 1);
		Load("Credits");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("EndCredits"));
		Assert.True(CameraAt(Credits.nguiCamera, Credits.cutscenePanel));
		UITexture cutscene = Credits.cutscene;
		Texture2D[] frames = cutscene.GetComponent<CutsceneController>().textures;
		Assert.Same(frames[0], cutscene.mainTexture);
		Assert.False(Credits.axleLogo.gameObject.activeSelf);
		// The first frame holds, fades to black and the second fades in; the last fades out.
		Wait(4.6f);
		// Frames change at 4.6 and 6.6 s. By 19.6 s the last frame is nearly black, and by 24.7 s
		// it is hidden and the camera is on the credits panel for the usual run.
		Assert.Same(frames[1], cutscene.mainTexture);
		Wait(2f);
		Assert.Same(frames[2], cutscene.mainTexture);
		Wait(13f);
		Assert.True(cutscene.gameObject.activeSelf);
		Assert.InRange(cutscene.color.r, 0f, 0.01f);
		Wait(5.1f);
		Assert.False(cutscene.gameObject.activeSelf);
		Assert.True(CameraAt(Credits.nguiCamera, Credits.creditsPanel));
		PlayCredits();
	}

	[Fact]
	public void EscapeLeavesAtAnyPoint()
	{
		Key("EndCredits", 1);
		Load("Credits");
		// Escape loads the Menu both during the end cutscene, at 1 s, and during the credits, at
		// 20 s.
		Wait(1f);
		Device.Key(KeyCode.Escape);
		Assert.Equal("Menu", Application.loadedLevelName);
		Load("Credits");
		Wait(20f);
		Device.Key(KeyCode.Escape);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}

public class LevelUnlockScreenTests : MenuPlay
{
	[Fact]
	public void UnlockOfAFinishedLevelIsShownOnTheNextMenuOnce()
	{
		// As the level complete screen's Next leaves it after the first level.
		EncryptedPlayerPrefs.SetString("levelunlocked", "1b_musicbox");
		// The level name 1b_musicbox becomes the icon name 1bMusicBox. The screen stops time and
		// clears the string at once, then closes within 3.1 s and restores time, so the next Menu
		// load does not show it.
		Load("Menu");
		LevelUnlockScreen unlock = LevelUnlockScreen.Instance;
		Assert.True(unlock.gameObject.activeSelf);
		Assert.Equal("1bMusicBox", unlock.sprite.spriteName);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("", EncryptedPlayerPrefs.GetString("levelunlocked"));
		Wait(3.1f);
		Assert.False(unlock.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Load("Menu");
		Assert.False(LevelUnlockScreen.Instance.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}
}
