/*
 * Builds every scene by hand: each builder creates GameObjects, attaches the game's components and
 * fills their fields, sharing a few small factory helpers for objects, widgets, assets and
 * prefabs. Register hands the builders to the engine host in order, and the host calls one
 * whenever its scene loads. The UI builders hang everything under a root on UILayer so children
 * inherit that layer and only the UI camera draws them. Menu panels sit a thousand units apart and
 * the UI camera moves between them. Level scenes share one builder and differ only in the tutorial
 * flag and the Level their finish line is matched to.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part of the scenes: scenes are not written, so each builder creates the objects
/// and sets the fields that the scene would hold. Art and sounds are blank placeholders. Every rule
/// that runs is the game's own.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The UI camera draws only UILayer (mask 1 &lt;&lt; 5 = 32) and the world camera draws
	/// everything else; gears and the player get their own layers so they can be told apart from
	/// other world objects, which stay on the default layer.
	/// </summary>
	public const int UILayer = 5;
	public const int GearLayer = 8;
	public const int PlayerLayer = 9;

	/// <summary>
	/// Five stages of three, three, three, three and four levels, sixteen in all; the menu's first
	/// level panel has three buttons and its second has four to fit them. Each entry pairs a scene
	/// name with an icon name, and the scene names are all distinct, which the finish-line lookup
	/// in BuildLevel relies on.
	/// </summary>
	public static readonly Level[][] StageLevels = {
		new[] { L("1a_tintoy", "1aTinToy"), L("1b_musicbox", "1bMusicBox"), L("1d_carousel", "1cCarousel") },
		new[] { L("2d_grandfatherclock", "2aGrandfatherClock"), L("2b_recordplayer", "2bRecordPlayer"), L("2c_SewingMachine_New", "2cSewingMachine") },
		new[] { L("3b_printingpress", "3aPrintingPress"), L("3b_generator", "3bGenerator"), L("3d_incinerator", "3cIncinerator") },
		new[] { L("3c_boobytrap", "4aBoobyTrap"), L("4b_airplane", "4bAirplane"), L("4d_train", "4cTrain") },
		new[] { L("5A_tank", "5aTank"), L("5B_submarine", "5bSubmarine"), L("5C_bomb", "5cBomb"), L("5D_sabotage", "5dSabotage") },
	};

	/// <summary>
	/// Registers the scenes in build order: the splash, the menu, every level, the credits and the
	/// store. Levels are built alike; the first, "1a_tintoy", also holds the tutorial that teaches
	/// the controls.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("Splash", BuildSplash);
		EngineHost.RegisterScene("Menu", BuildMenu);
		// Each foreach iteration has its own level variable, so each lambda keeps its own level.
		// Following splash and menu, the sixteen levels come third to eighteenth in registration
		// order, then credits and store.
		foreach (Level[] stage in StageLevels)
			foreach (Level level in stage)
				EngineHost.RegisterScene(level.sceneName, () => BuildLevel(level.sceneName == "1a_tintoy"));
		EngineHost.RegisterScene("Credits", BuildCredits);
		EngineHost.RegisterScene("Store", BuildStoreScene);
	}

	/// <summary>
	/// Builds the Level records for StageLevels; the same objects go to the stage select, the
	/// unlock screen and the finish lines.
	/// </summary>
	static Level L(string scene, string icon)
	{
		Level level = new Level();
		level.sceneName = scene;
		level.iconName = icon;
		return level;
	}

	// ---------------------------------------------------------------- helpers

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, int layer = -1)
	{
		// A child with layer left at -1 takes its parent's layer, so everything under a UI root
		// lands on UILayer; a root object with -1 keeps the default layer.
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = layer < 0 ? parent.layer : layer;
		}
		else if (layer >= 0)
		{
			go.layer = layer;
		}
		// Set after parenting, so x and y are relative to the parent: a stage button at x 100 sits
		// 100 units right of StagePanel, not of the world origin.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Text is set before the active flag, so a label built hidden already holds its text when a
	/// screen later shows it.
	/// </summary>
	public static UILabel Label(GameObject parent, string name, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		label.gameObject.SetActive(active);
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name, string spriteName = "", bool active = true)
	{
		UISprite sprite = Add<UISprite>(Obj(name, parent));
		sprite.spriteName = spriteName;
		sprite.gameObject.SetActive(active);
		return sprite;
	}

	public static UIPanel Panel(GameObject parent, string name, float x, float y, bool active = true)
	{
		UIPanel panel = Add<UIPanel>(Obj(name, parent, x, y));
		panel.gameObject.SetActive(active);
		return panel;
	}

	/// <summary>A button widget: a sprite with a UIButton and a collider under the pointer.</summary>
	public static UIButton Button(GameObject parent, string name, float x = 0, float y = 0)
	{
		// The sprite, collider and UIButton all sit on one object, and tweenTarget points back to
		// it so the button's visual feedback acts on itself.
		GameObject go = Obj(name, parent, x, y);
		Add<UISprite>(go);
		BoxCollider box = Add<BoxCollider>(go);
		// 60 by 30 in UI units, which with the UI camera's 480-unit-tall view are screen pixels;
		// rows of buttons are spaced 100 apart, so their colliders never overlap.
		box.size = new Vector3(60, 30, 1);
		UIButton button = Add<UIButton>(go);
		button.tweenTarget = go;
		return button;
	}

	/// <summary>
	/// Length defaults to one second, used wherever a clip's duration is not set.
	/// </summary>
	public static AudioClip Clip(string name, float length = 1)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	public static Texture2D Tex(string name)
	{
		Texture2D texture = new Texture2D(64, 64);
		texture.name = name;
		return texture;
	}

	/// <summary>
	/// Names run from name + 0 to name + (count - 1): Textures("end_", 3) gives end_0, end_1 and
	/// end_2.
	/// </summary>
	public static Texture2D[] Textures(string name, int count)
	{
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++)
			textures[i] = Tex(name + i);
		return textures;
	}

	public static Material Mat(string name)
	{
		Material material = new Material();
		material.name = name;
		return material;
	}

	/// <summary>
	/// Each call makes its own material, so no two renderers share one.
	/// </summary>
	public static Renderer Renderer(GameObject go, string material)
	{
		Renderer renderer = Add<Renderer>(go);
		renderer.sharedMaterial = Mat(material);
		return renderer;
	}

	/// <summary>
	/// An object standing for a prefab asset: kept under an inactive holder, it never wakes, while
	/// its clones are active.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		// The holder is made on the first call and reused while the field holds it; children
		// created by Obj inherit its default layer, which is why ControllerPrefab resets its own.
		if (prefabs == null)
		{
			prefabs = Obj("Prefabs");
			prefabs.SetActive(false);
		}
		return Obj(name, prefabs);
	}

	/// <summary>
	/// Holds the inactive parent of every object Prefab makes.
	/// </summary>
	static GameObject prefabs;

	/// <summary>A camera of the UI with the toolkit's input on it, under a root at the origin.</summary>
	public static UICamera UICamera(string rootName, bool mainCamera)
	{
		// The root carries UILayer so every widget built beneath it inherits the layer.
		GameObject root = Obj(rootName, null, 0, 0, UILayer);
		GameObject go = Obj("Camera", root);
		go.transform.localPosition = new Vector3(0, 0, -10);
		Camera camera = Add<Camera>(go);
		camera.orthographic = true;
		// Half-height 240 gives a 480-unit view, which matches the 480-pixel screen height Program
		// sets, so one UI unit is one pixel; with the 800-pixel width the view spans x from -400
		// to 400.
		camera.orthographicSize = 240;
		// As the toolkit's UI camera: clip planes around the UI plane, so it still takes input
		// when the menus move it onto a panel (z 0).
		camera.nearClipPlane = -10;
		camera.farClipPlane = 10;
		// Only UILayer objects are drawn; the level's world camera uses the inverse mask, so the
		// two never draw the same object.
		camera.cullingMask = 1 << UILayer;
		// Depth 2 makes the UI camera render after cameras of lower depth, so UI draws over the
		// world.
		camera.depth = 2;
		// In a level the world camera holds the MainCamera tag instead, so the UI camera is passed
		// false there.
		if (mainCamera)
			go.tag = "MainCamera";
		return Add<UICamera>(go);
	}

	static SoundPlayer Sounds()
	{
		// One sound player on its own root per scene that calls this; the splash builds none.
		return Add<SoundPlayer>(Obj("SoundPlayer"));
	}

	// ---------------------------------------------------------------- splash

	public static void BuildSplash()
	{
		// Tagged main, as the splash has no world camera.
		UICamera("UI Root", true);
		Add<SplashScreen>(Obj("Splash"));

		// The in-app manager keeps itself across loads, so it lives in the scene loaded once.
		IapManager iap = Add<IapManager>(Obj("IapManager"));
		iap.publicKey = "placeholder-key";
		iap.productSkus = new[] { "watts_small", "watts_large" };
	}

	// ---------------------------------------------------------------- menu

	public static void BuildMenu()
	{
		// The camera's parent is the UI root, which every menu panel is parented to.
		UICamera nguiCamera = UICamera("UI Root", true);
		GameObject root = nguiCamera.transform.parent.gameObject;
		AudioClip click = Clip("click");
		SoundPlayer soundPlayer = Sounds();

		GameObject startUp = Obj("StartUpItem");
		// The start-up item is a separate root object the MenuStartup component is handed, not a
		// child of it.
		Add<MenuStartup>(Obj("MenuStartup")).startUpItem = startUp;

		// The main menu sits at the origin and every other panel at least 1000 units away; the UI
		// view is only 800 by 480, so exactly the panel under the camera is visible.
		UIPanel mainMenuPanel = Panel(root, "MainMenuPanel", 0, 0);
		Transform stagePanel = Panel(root, "StagePanel", 0, -1000).transform;
		Transform levelPanel = Panel(root, "LevelPanel", 1000, -1000).transform;
		Transform levelPanel2 = Panel(root, "LevelPanel2", 2000, -1000).transform;
		Transform optionsPanel = Panel(root, "OptionsPanel", 1000, 0).transform;
		Transform enterACodePanel = Panel(root, "EnterACodePanel", 2000, 0).transform;
		Transform cinematicsPanel = Panel(root, "CinematicsPanel", 3000, 0).transform;
		Transform cinematicsPanel2 = Panel(root, "CinematicsPanel2", 4000, 0).transform;
		Transform cutscenePlayerPanel = Panel(root, "CutscenePlayerPanel", 5000, 0).transform;
		// Loading sits above the origin at y 1000, the stage and level panels below at y -1000.
		Transform loadingPanel = Panel(root, "LoadingPanel", 0, 1000).transform;

		// Stage select and its two level panels.
		StageSelect stageSelect = Add<StageSelect>(Obj("StageSelect", stagePanel.gameObject));
		stageSelect.buttonSound = click;
		stageSelect.nguiCamera = nguiCamera;
		stageSelect.mainMenuPanel = mainMenuPanel;
		stageSelect.stagePanel = stagePanel;
		stageSelect.levelPanel = levelPanel;
		stageSelect.levelPanel2 = levelPanel2;
		// Starts inactive, so input is not blocked until stage select switches it on.
		stageSelect.inputBlocker = Obj("InputBlocker", stagePanel.gameObject);
		stageSelect.inputBlocker.SetActive(false);
		// One Stage per entry of StageLevels, in the same order, each holding that stage's own
		// Level array.
		stageSelect.stages = new Stage[StageLevels.Length];
		for (int i = 0; i < StageLevels.Length; i++)
		{
			stageSelect.stages[i] = new Stage();
			stageSelect.stages[i].levels = StageLevels[i];
		}
		// Three buttons for the first panel and four for the second, matching the stages' level
		// counts; the star sets come back through the out parameters straight into StageSelect's
		// fields.
		stageSelect.panel1LevelButtons = LevelButtons(levelPanel.gameObject, 3, out stageSelect.panel1Stars);
		stageSelect.panel2LevelButtons = LevelButtons(levelPanel2.gameObject, 4, out stageSelect.panel2Stars);
		// Both panels get a LevelSelect wired to their own buttons; the shared stage, loading
		// panel and camera are passed in.
		LevelSelect(levelPanel, stageSelect.panel1LevelButtons, stagePanel, loadingPanel, nguiCamera);
		LevelSelect(levelPanel2, stageSelect.panel2LevelButtons, stagePanel, loadingPanel, nguiCamera);

		// Main menu.
		MainMenu mainMenu = Add<MainMenu>(Obj("MainMenu", mainMenuPanel.gameObject));
		mainMenu.stagePanel = stagePanel;
		mainMenu.stageSelectScreen = stageSelect;
		mainMenu.mainMenuPanel = mainMenuPanel;
		mainMenu.optionsPanel = optionsPanel;
		mainMenu.loadingPanel = loadingPanel;
		mainMenu.levelPanel = levelPanel;
		mainMenu.levelPanel2 = levelPanel2;
		mainMenu.nguiCamera = nguiCamera;
		UIButton[] stageButtons = new UIButton[5];
		for (int i = 0; i < 5; i++)
		{
			// Buttons sit at x -200, -100, 0, 100 and 200 on the stage panel; each carries its
			// zero-based stage index, and the five are also handed to MainMenu one field each.
			stageButtons[i] = Button(stagePanel.gameObject, "Stage" + (i + 1) + "Button", -200 + i * 100, 0);
			StageSelectionButton stageButton = Add<StageSelectionButton>(stageButtons[i].gameObject);
			stageButton.stageSelector = stageSelect;
			stageButton.stageIndex = i;
		}
		mainMenu.stageOneButton = stageButtons[0];
		mainMenu.stageTwoButton = stageButtons[1];
		mainMenu.stageThreeButton = stageButtons[2];
		mainMenu.stageFourButton = stageButtons[3];
		mainMenu.stageFiveButton = stageButtons[4];
		// The store button lives on the main menu panel; the store it opens is built by the Store
		// call at the end of this method.
		Add<StoreButton>(Button(mainMenuPanel.gameObject, "StoreButton", 0, -100).gameObject);

		// Options: sliders, controller side, cinematics and code entry.
		OptionsMenu options = Add<OptionsMenu>(Obj("OptionsMenu", optionsPanel.gameObject));
		options.cinematicsPanel = cinematicsPanel;
		options.enterACodePanel = enterACodePanel;
		options.loadingPanel = loadingPanel;
		options.nguiCamera = nguiCamera;
		options.mainMenuPanel = mainMenuPanel;
		// Only three cinematics buttons are set, for the second to fourth cutscenes; the other
		// cutscene fields are filled further down.
		options.cinematicsButton2 = Button(cinematicsPanel.gameObject, "Cutscene2Button");
		options.cinematicsButton3 = Button(cinematicsPanel.gameObject, "Cutscene3Button");
		options.cinematicsButton4 = Button(cinematicsPanel.gameObject, "Cutscene4Button");

		GameObject music = Obj("MusicSlider", optionsPanel.gameObject);
		UISlider musicSlider = Add<UISlider>(music);
		// Each slider sends its events to its own object, where the matching adjustment component
		// sits beside it.
		musicSlider.eventReceiver = music;
		Add<MusicAdjustment>(music).slider = musicSlider;
		GameObject sfx = Obj("SFXSlider", optionsPanel.gameObject);
		UISlider sfxSlider = Add<UISlider>(sfx);
		sfxSlider.eventReceiver = sfx;
		Add<SFXAdjustment>(sfx).slider = sfxSlider;

		GameObject controls = Obj("ControlOption", optionsPanel.gameObject);
		ControlOption controlOption = Add<ControlOption>(controls);
		// Both checkboxes send to the ControlOption object, named by the handler each calls.
		controlOption.checkLeft = Checkbox(controls, "Left", "OnActivateLeft");
		controlOption.checkRight = Checkbox(controls, "Right", "OnActivateRight");

		GameObject buttonSound = Obj("ButtonSound", optionsPanel.gameObject);
		// Sound level component and the button sound it controls share one object.
		Add<MenuButtonSoundLevel>(buttonSound).buttonAudio = Add<UIButtonSound>(buttonSound);

		EnterACodeMenu enterACode = Add<EnterACodeMenu>(Obj("EnterACodeMenu", enterACodePanel.gameObject));
		enterACode.optionsPanel = optionsPanel;
		enterACode.nguiCamera = nguiCamera;
		// The three result labels are built hidden; only their text differs.
		enterACode.codeInput = Add<UIInput>(Obj("CodeInput", enterACodePanel.gameObject));
		enterACode.codeAcceptedLabel = Label(enterACodePanel.gameObject, "Accepted", "Code accepted!", false);
		enterACode.alreadyEnteredLabel = Label(enterACodePanel.gameObject, "Already", "Code already entered.", false);
		enterACode.invalidCodeLabel = Label(enterACodePanel.gameObject, "Invalid", "Invalid code.", false);

		// Cinematics: two menus over one cutscene player with a flipbook per cutscene.
		UIPanel cutscenePlayer = Panel(cutscenePlayerPanel.gameObject, "CutscenePlayer", 0, 0, false);
		UISprite cutsceneBackground = Sprite(cutscenePlayer.gameObject, "Background", "black", false);
		// Six cutscenes of three frames each, all inactive under one player panel that itself
		// starts inactive, over a black background that also starts hidden.
		UITexture[] cutscenes = new UITexture[6];
		for (int i = 0; i < cutscenes.Length; i++)
			cutscenes[i] = Cutscene(cutscenePlayer.gameObject, "Cutscene" + i, cutsceneBackground, 3);

		// Both cinematics menus receive the same player, background and six cutscenes, so
		// whichever menu starts a cutscene plays the same objects.
		CinematicsMenu cinematics = Add<CinematicsMenu>(Obj("CinematicsMenu", cinematicsPanel.gameObject));
		cinematics.optionsPanel = optionsPanel;
		cinematics.cinematicsPanel2 = cinematicsPanel2;
		cinematics.nguiCamera = nguiCamera;
		cinematics.cutscenePlayerPanel = cutscenePlayerPanel;
		cinematics.cutsceneMenuPanel = cinematicsPanel;
		cinematics.cutscenePlayer = cutscenePlayer;
		cinematics.cutsceneBackground = cutsceneBackground;
		cinematics.cutscene0 = cutscenes[0];
		cinematics.cutscene1 = cutscenes[1];
		cinematics.cutscene2 = cutscenes[2];
		cinematics.cutscene3 = cutscenes[3];
		cinematics.cutscene4 = cutscenes[4];
		cinematics.cutscene5 = cutscenes[5];
		cinematics.loadingPanel = loadingPanel;
		cinematics.levelPanel = levelPanel;
		cinematics.levelPanel2 = levelPanel2;

		// Mirrors the first menu's wiring, except that its own panel is cinematicsPanel2 and
		// cinematicsPanel1 points back to the first menu.
		CinematicsMenu2 cinematics2 = Add<CinematicsMenu2>(Obj("CinematicsMenu2", cinematicsPanel2.gameObject));
		cinematics2.cinematicsPanel1 = cinematicsPanel;
		cinematics2.nguiCamera = nguiCamera;
		cinematics2.cutscenePlayerPanel = cutscenePlayerPanel;
		cinematics2.cutsceneMenuPanel = cinematicsPanel2;
		cinematics2.cutscenePlayer = cutscenePlayer;
		cinematics2.cutsceneBackground = cutsceneBackground;
		cinematics2.cutscene0 = cutscenes[0];
		cinematics2.cutscene1 = cutscenes[1];
		cinematics2.cutscene2 = cutscenes[2];
		cinematics2.cutscene3 = cutscenes[3];
		cinematics2.cutscene4 = cutscenes[4];
		cinematics2.cutscene5 = cutscenes[5];
		cinematics2.loadingPanel = loadingPanel;
		cinematics2.levelPanel = levelPanel;
		cinematics2.levelPanel2 = levelPanel2;

		// The unlock shown after a finished level.
		LevelUnlockScreen unlock = Add<LevelUnlockScreen>(Obj("LevelUnlockScreen", root));
		unlock.sprite = Sprite(unlock.gameObject, "UnlockSprite");
		unlock.unlockSound = Clip("unlock");
		// The sixteen levels flattened in stage order, so index 0 is "1a_tintoy", index 3
		// "2d_grandfatherclock" and index 15 "5D_sabotage".
		List<Level> levels = new List<Level>();
		foreach (Level[] stage in StageLevels)
			levels.AddRange(stage);
		unlock.levels = levels.ToArray();

		// The menu's store shares the menu's UI root, camera and click sound and starts hidden.
		Store(root, nguiCamera, click);
	}

	/// <summary>
	/// Buttons sit at x -150, -50, 50 and, on the four-button panel, 150; each gets three outline
	/// star sprites as children, returned as one StarButtonSet per button.
	/// </summary>
	static UIButton[] LevelButtons(GameObject panel, int count, out StageSelect.StarButtonSet[] stars)
	{
		UIButton[] buttons = new UIButton[count];
		stars = new StageSelect.StarButtonSet[count];
		for (int i = 0; i < count; i++)
		{
			buttons[i] = Button(panel, "Level" + (i + 1) + "Button", -150 + i * 100, 0);
			// Each level button carries a colour tween ending at white.
			Add<TweenColor>(buttons[i].gameObject).to = Color.white;
			stars[i] = new StageSelect.StarButtonSet();
			stars[i].stars = new UISprite[3];
			for (int j = 0; j < 3; j++)
				stars[i].stars[j] = Sprite(buttons[i].gameObject, "Star" + (j + 1), "staroutline");
		}
		return buttons;
	}

	static void LevelSelect(Transform panel, UIButton[] buttons, Transform stagePanel, Transform loadingPanel, UICamera nguiCamera)
	{
		LevelSelect levelSelect = Add<LevelSelect>(Obj("LevelSelect", panel.gameObject));
		levelSelect.stagePanel = stagePanel;
		levelSelect.loadingPanel = loadingPanel;
		levelSelect.levelPanel = panel;
		levelSelect.nguiCamera = nguiCamera;
		// Reads the sprite each Button call put on the button object; the first three buttons
		// always exist on both panels.
		levelSelect.levelOneSprite = buttons[0].GetComponent<UISprite>();
		levelSelect.levelTwoSprite = buttons[1].GetComponent<UISprite>();
		levelSelect.levelThreeSprite = buttons[2].GetComponent<UISprite>();
		// The three-button panel has no fourth button, so its levelFourSprite field gets a
		// separate sprite under the panel instead of a button's.
		levelSelect.levelFourSprite = buttons.Length > 3 ? buttons[3].GetComponent<UISprite>() : Sprite(panel.gameObject, "NoLevelFour");
		levelSelect.cinematicSprite = Sprite(panel.gameObject, "CinematicSprite");
	}

	static UICheckbox Checkbox(GameObject receiver, string name, string functionName)
	{
		UICheckbox checkbox = Add<UICheckbox>(Obj(name, receiver));
		checkbox.eventReceiver = receiver;
		checkbox.functionName = functionName;
		// Both checkboxes share the ControlOption transform as radio root, which in the UI toolkit
		// makes Left and Right one group where checking one unchecks the other.
		checkbox.radioButtonRoot = receiver.transform;
		return checkbox;
	}

	static UITexture Cutscene(GameObject player, string name, UISprite background, int frames)
	{
		UITexture display = Add<UITexture>(Obj(name, player));
		CutsceneController controller = Add<CutsceneController>(display.gameObject);
		controller.cutsceneDisplay = display;
		// Frames are named after the cutscene, so Cutscene2 plays Cutscene2_0 to Cutscene2_2 at
		// one second per frame.
		controller.textures = Textures(name + "_", frames);
		controller.frameDelay = 1;
		controller.background = background;
		// Every cutscene starts hidden; it is shown only when a cinematics menu plays it.
		display.gameObject.SetActive(false);
		return display;
	}

	// ---------------------------------------------------------------- store

	/// <summary>
	/// The store under StoreContainer (hidden until a store button shows it): a watts tab with
	/// items bought with watts, an in-app tab and an inventory tab.
	/// </summary>
	public static StoreMenu Store(GameObject root, UICamera nguiCamera, AudioClip click, bool shown = false)
	{
		// The camera gets one disabled position tween; the check avoids adding a second if Store
		// runs again for the same camera.
		if (!nguiCamera.GetComponent<TweenPosition>())
			Add<TweenPosition>(nguiCamera.gameObject).enabled = false;

		// Placed at y 2000, away from every menu panel.
		StoreContainer container = Add<StoreContainer>(Obj("StoreContainer", root, 0, 2000));
		container.content = Obj("StoreContent", container.gameObject);

		// The watt manager is a root object, but its total label sits inside the store content, so
		// it shows only while the store does.
		WattManager wattManager = Add<WattManager>(Obj("WattManager"));
		wattManager.setsWattTexture = false;
		wattManager.totalWattsLabels = new[] { Label(container.content, "TotalWatts") };

		StoreMenu store = Add<StoreMenu>(Obj("StoreMenu", container.content));
		// The panel goes on the content object itself, the same object the shown flag toggles at
		// the end.
		store.storeUI = Add<UIPanel>(container.content);
		store.nguiCamera = nguiCamera;
		store.itemSelectionPanel = Panel(container.content, "ItemSelection", 0, 0);
		store.purchasingMessage = Obj("PurchasingMessage", container.content);
		// The purchasing message, popup and yes/no popup each start inactive after their children
		// are built, so their labels exist but stay hidden.
		store.purchasingMessage.SetActive(false);
		store.popup = Obj("Popup", container.content);
		store.popupLabel = Label(store.popup, "PopupLabel");
		store.popup.SetActive(false);
		GameObject yesNo = Obj("YesNoPopup", container.content);
		store.yesNoPopup = Add<YesNoPopup>(yesNo);
		store.yesNoPopup.messageLabel = Label(yesNo, "Message");
		yesNo.SetActive(false);
		// Sprite names for the buy button's default, pressed and disabled looks.
		store.defaultBuyButton = "buy";
		store.pressedBuyButton = "buy_pressed";
		store.disabledBuyButton = "buy_disabled";
		store.buttonSound = click;

		GameObject sections = Obj("Sections", container.content);
		UIDraggablePanel draggable = Add<UIDraggablePanel>(sections);
		Add<UIPanel>(sections);
		// Watts tab prices are counts of watts: 500, 300, 1000 and 2000. Row returns the row so
		// the unlock and one-time flags can be set on the same line.
		GameObject wattsTab = Section(sections, "WattsSection");
		Row(wattsTab, "Row1Shield", "numShields", 500);
		Row(wattsTab, "Row2ExtraLife", "numExtraLives", 300);
		Row(wattsTab, "Row3LevelUnlock", "levelUnlock", 1000).isLevelUnlock = true;
		Row(wattsTab, "Row4Bundle", "bundle", 2000).oneTimePurchase = true;
		GameObject iapTab = Section(sections, "IapSection");
		// The same price field holds a money amount here; the isIap flag and the 5000-watt reward
		// set after it are what separate this row from the watt-priced ones.
		StoreItemRow iapRow = Row(iapTab, "Row1Watts", "watts_small", 0.99f);
		iapRow.isIap = true;
		iapRow.wattReward = 5000;
		GameObject inventoryTab = Section(sections, "InventorySection");
		InventoryRow(inventoryTab, "Row1Shields", "numShields");
		InventoryRow(inventoryTab, "Row2ExtraLives", "numExtraLives");

		StoreTabs tabs = Add<StoreTabs>(Obj("StoreTabs", container.content));
		tabs.draggablePanel = draggable;
		// Three tabs, in the order watts, in-app, inventory; index i of both sprite-name arrays
		// below belongs to tab i, so all three arrays must keep the same length and order.
		tabs.tabs = new StoreTabs.Tab[3];
		GameObject[] sectionObjects = { wattsTab, iapTab, inventoryTab };
		for (int i = 0; i < 3; i++)
		{
			tabs.tabs[i] = new StoreTabs.Tab();
			tabs.tabs[i].section = sectionObjects[i];
			tabs.tabs[i].buttonSprite = Sprite(tabs.gameObject, "Tab" + i, "tab_off");
		}
		tabs.activeTabSpriteNames = new[] { "tab0_on", "tab1_on", "tab2_on" };
		tabs.inactiveTabSpriteNames = new[] { "tab0_off", "tab1_off", "tab2_off" };

		// Hidden unless shown is true; only the standalone store scene passes true.
		container.content.SetActive(shown);
		return store;
	}

	static GameObject Section(GameObject parent, string name)
	{
		GameObject section = Obj(name, parent);
		UITable table = Add<UITable>(section);
		// Rows in each section are laid out 80 units apart by the table.
		table.cellHeight = 80;
		return section;
	}

	static StoreItemRow Row(GameObject section, string name, string itemId, float price)
	{
		GameObject go = Obj(name, section);
		StoreItemRow row = Add<StoreItemRow>(go);
		row.itemId = itemId;
		row.price = price;
		row.priceLabel = Label(go, "Price");
		row.backgroundSprite = Sprite(go, "Background", "row");
		row.deselectedSpriteName = "row";
		row.selectedSpriteName = "row_selected";
		// Both out parameters write straight into the row's own fields.
		RowTweens(go, row.backgroundSprite, out row.hiddenContents, out row.scaleTweener);
		// The buy button is a child of the hidden contents, so it appears only once the row
		// expands.
		row.buyButton = Obj("BuyButton", row.hiddenContents);
		Add<UIImageButton>(row.buyButton).target = Add<UISprite>(row.buyButton);
		return row;
	}

	static InventoryItemRow InventoryRow(GameObject section, string name, string itemId)
	{
		GameObject go = Obj(name, section);
		InventoryItemRow row = Add<InventoryItemRow>(go);
		row.itemId = itemId;
		row.countLabel = Label(go, "Count");
		row.backgroundSprite = Sprite(go, "Background", "row");
		RowTweens(go, row.backgroundSprite, out row.hiddenContents, out row.scaleTweener);
		return row;
	}

	/// <summary>
	/// The row grows with a scale tween, then its hidden contents fade in with colour tweens; each
	/// tween reports its end to the row.
	/// </summary>
	static void RowTweens(GameObject row, UISprite background, out GameObject hiddenContents, out TweenScale scaleTweener)
	{
		scaleTweener = Add<TweenScale>(row);
		// Only the y scale changes, from 1 to 2 over a quarter second, so the row doubles in
		// height; updateTable asks the tween to refresh the table the row sits in.
		scaleTweener.from = Vector3.one;
		scaleTweener.to = new Vector3(1, 2, 1);
		scaleTweener.duration = 0.25f;
		scaleTweener.eventReceiver = row;
		scaleTweener.callWhenFinished = "OnScaleTweenFinished";
		scaleTweener.updateTable = true;
		// Disabled so the tween does not play when the scene starts; the row enables it when
		// needed.
		scaleTweener.enabled = false;

		hiddenContents = Obj("HiddenContents", row);
		TweenColor fade = Add<TweenColor>(Sprite(hiddenContents, "Description").gameObject);
		// The description fades from fully transparent white to opaque white over a quarter
		// second, reporting its end to the row with its own handler.
		fade.from = new Color(1, 1, 1, 0);
		fade.to = Color.white;
		fade.duration = 0.25f;
		fade.eventReceiver = row;
		fade.callWhenFinished = "OnColorTweenFinished";
		fade.enabled = false;
		// The contents start inactive, so the fade's sprite and buy button stay hidden until
		// shown.
		hiddenContents.SetActive(false);
	}

	public static void BuildStoreScene()
	{
		UICamera nguiCamera = UICamera("UI Root", true);
		Sounds();
		// Passes true so the store is visible from the start; this scene has no other UI to open
		// it from.
		Store(nguiCamera.transform.parent.gameObject, nguiCamera, Clip("click"), true);
		Add<ThankYouScreen>(Obj("ThankYouScreen"));
		ClickUrl link = Add<ClickUrl>(Obj("SupportLink"));
		link.url = "http://support.gamestudio.example";
		link.sound = Clip("click");
	}

	// ---------------------------------------------------------------- credits

	public static void BuildCredits()
	{
		UICamera nguiCamera = UICamera("UI Root", true);
		GameObject root = nguiCamera.transform.parent.gameObject;
		Sounds();

		CreditsScreen credits = Add<CreditsScreen>(Obj("CreditsScreen", root));
		credits.nguiCamera = nguiCamera;
		// Three panels 1000 units apart, as in the menu, with the credits panel at x 2000.
		credits.loadingPanel = Panel(root, "LoadingPanel", 0, 1000).transform;
		credits.cutscenePanel = Panel(root, "CutscenePanel", 1000, 0).transform;
		credits.creditsPanel = Panel(root, "CreditsPanel", 2000, 0).transform;
		credits.credits = Panel(credits.creditsPanel.gameObject, "Credits", 0, 0, false);
		credits.creditsLabel = Label(credits.credits.gameObject, "CreditsLabel", "Credits");
		credits.axleTitleLabel = Label(credits.credits.gameObject, "TitleLabel", "Title");
		credits.background = Sprite(credits.cutscenePanel.gameObject, "Background", "black");
		credits.axleLogo = Sprite(credits.creditsPanel.gameObject, "GameLogo", "logo", false);
		credits.ixratecLogo = Sprite(credits.creditsPanel.gameObject, "StudioLogo", "studio", false);

		credits.cutscene = Add<UITexture>(Obj("EndCutscene", credits.cutscenePanel.gameObject));
		CutsceneController controller = Add<CutsceneController>(credits.cutscene.gameObject);
		controller.cutsceneDisplay = credits.cutscene;
		controller.background = credits.background;
		// Three end frames, one second each; goToCredits sets this controller apart from the
		// menu's cutscenes.
		controller.textures = Textures("end_", 3);
		controller.frameDelay = 1;
		controller.goToCredits = true;
		credits.cutscene.gameObject.SetActive(false);

		GameObject cutsceneMusic = Obj("CutsceneMusic", root);
		Add<AudioSource>(cutsceneMusic);
		credits.cutsceneMusic = Add<PlayOpeningSound>(cutsceneMusic);
		credits.creditsMusic = Add<MusicLevel>(Obj("CreditsMusic", root));
	}

	// ---------------------------------------------------------------- level

	/// <summary>
	/// One level: the player on a gear, a second gear within jumping reach with a watt, a checkpoint
	/// and a finish line on its rim, the HUD, the controller and the level's screens. With tutorial
	/// set, the tutorial runs from the start.
	/// </summary>
	public static void BuildLevel(bool tutorial)
	{
		AudioClip click = Clip("click");
		Sounds();

		// The world camera follows the player.
		GameObject cameraObject = Obj("Main Camera");
		// At z -10, in front of the gears and player at z 0.
		cameraObject.transform.position = new Vector3(0, 0, -10);
		cameraObject.tag = "MainCamera";
		Camera camera = Add<Camera>(cameraObject);
		camera.orthographic = true;
		camera.orthographicSize = 8;
		// Draws every layer except UILayer, the inverse of the UI camera's mask.
		camera.cullingMask = ~(1 << UILayer);
		Add<CameraManager>(cameraObject).cam = camera;

		// Not tagged main, since the world camera holds that tag in a level.
		UICamera nguiCamera = UICamera("UI Root", false);
		GameObject ui = nguiCamera.transform.parent.gameObject;

		// Gears: the player starts on the first; the second is within jumping reach above it.
		Gear first = MakeGear("Gear1", 0, 0);
		// Gear centres are 6.5 apart and each outer radius is 2, so the rims face each other
		// across a gap of 2.5.
		Gear second = MakeGear("Gear2", 0, 6.5f);
		// The player is a child of the first gear, placed at local (0, 2), on the top of its rim.
		Player player = MakePlayer(first);

		// At (-2, 6.5), two units left of the second gear's centre, exactly its outer radius, so
		// the watt sits on the rim.
		Watt watt = Add<Watt>(Obj("Watt", null, -2, 6.5f));
		watt.wattValue = 5;
		watt.burstFrameRate = 10;
		watt.burstMaterials = new[] { Mat("burst0"), Mat("burst1") };
		watt.pickupSound = Clip("watt");
		Renderer(watt.gameObject, "watt");
		// A trigger, so the player passes through and only an overlap is reported.
		Trigger(watt.gameObject, 0.4f);

		// At (0, 8.5), the top of the second gear's rim, two above its centre.
		MakeCheckpoint(new Vector3(0, 8.5f, 0));

		FinishLine finish = Add<FinishLine>(Obj("FinishLine", null, 2, 6.5f));
		finish.amountChargeRequired = 360;
		// Matches the level by the loaded scene name; the names are distinct, so at most one level
		// matches, and for an unlisted scene the field stays as it was.
		foreach (Level[] stage in StageLevels)
			foreach (Level level in stage)
				if (level.sceneName == Application.loadedLevelName)
					finish.level = level;
		Trigger(finish.gameObject, 1);

		// HUD.
		HealthIndicator health = Add<HealthIndicator>(Obj("HealthIndicator", ui));
		// Three entries in each sprite-name array, one per health point up to maxHealth.
		health.maxHealth = 3;
		health.spriteNames = new[] { "health1", "health2", "health3" };
		health.highlightedSpriteNames = new[] { "health1_hit", "health2_hit", "health3_hit" };
		health.shieldedSpriteNames = new[] { "shield1", "shield2", "shield3" };
		health.healthIndicatorSprite = Sprite(health.gameObject, "Health");
		health.shieldedHealthIndicatorSprite = Sprite(health.gameObject, "ShieldedHealth", "", false);
		health.numLivesLabel = Label(health.gameObject, "Lives");
		health.shieldIcon = Sprite(health.gameObject, "ShieldIcon", "", false);

		TimeLabel time = Add<TimeLabel>(Obj("TimeLabel", ui));
		time.timeLabel = Label(time.gameObject, "Time");

		PickupManager pickups = Add<PickupManager>(Obj("PickupManager", ui));
		pickups.wattLabel = Label(pickups.gameObject, "Watts", "0");

		ControllerCreator creator = Add<ControllerCreator>(Obj("ControllerCreator", ui));
		// Left and right spots at (-300, -150) and (300, -150), inside the 800 by 480 UI view,
		// whose edges are at x ±400 and y ±240.
		creator.controllerLeftPosition = Obj("ControllerLeft", ui, -300, -150).transform;
		creator.controllerRightPosition = Obj("ControllerRight", ui, 300, -150).transform;
		creator.controllerPrefab = ControllerPrefab();

		GameObject input = Obj("InputManager", ui);
		// The manager is found by this tag, so the tag must match exactly, space included.
		input.tag = "Input Manager";
		Add<InputManager>(input);

		// The post-score button built inside Screens is what the finish line triggers.
		finish.postScoreTrigger = Screens(ui, nguiCamera, click);
		Store(ui, nguiCamera, click);

		// Only the scene "1a_tintoy" passes true, as set up in Register.
		if (tutorial)
			Tutorial(ui);
	}

	public static Gear MakeGear(string name, float x, float y)
	{
		// Gears go on GearLayer so they can be told apart from other world objects.
		GameObject go = Obj(name, null, x, y, GearLayer);
		Gear gear = Add<Gear>(go);
		gear.innerRadius = 1.5f;
		gear.outerRadius = 2;
		gear.numCogs = 12;
		// Twelve cogs at 0, 30, … 330 degrees and twelve slots at 15, 45, … 345, each slot halfway
		// between two cogs; numCogs matches the list length.
		gear.cogs = Angles(0, 30, 12);
		gear.slots = Angles(15, 30, 12);
		// The collider radius equals the outer radius, 2.
		Add<SphereCollider>(go).radius = 2;
		Renderer(go, name);
		return gear;
	}

	static List<float> Angles(float start, float step, int count)
	{
		List<float> angles = new List<float>();
		for (int i = 0; i < count; i++)
			angles.Add(start + i * step);
		return angles;
	}

	static void Trigger(GameObject go, float radius)
	{
		SphereCollider sphere = Add<SphereCollider>(go);
		sphere.radius = radius;
		sphere.isTrigger = true;
	}

	static Player MakePlayer(Gear start)
	{
		// On PlayerLayer rather than the gear's layer; the explicit layer overrides the
		// inheritance from the parent gear.
		GameObject go = Obj("Player", start.gameObject, 0, 2, PlayerLayer);
		go.tag = "Player";
		Add<AudioSource>(go);
		Renderer(go, "face");
		Add<SphereCollider>(go).radius = 0.5f;
		// In Unity a trigger contact needs a Rigidbody on one side; the watt, checkpoint and
		// finish carry none, so the player's kinematic body is what lets their triggers fire
		// without physics moving the player.
		Add<Rigidbody>(go).isKinematic = true;

		// The player is itself a small gear: six cogs 60 degrees apart with slots halfway between,
		// at 30, 90, … 330.
		Gear gear = Add<Gear>(go);
		gear.innerRadius = 0.3f;
		gear.outerRadius = 0.5f;
		gear.numCogs = 6;
		gear.cogs = Angles(0, 60, 6);
		gear.slots = Angles(30, 60, 6);

		Player player = Add<Player>(go);
		player.initialNumLives = 3;
		player.initialHealth = 3;
		player.maxAngularVelocity = 360;
		player.maxDriftVelocity = 20;
		player.jumpSpeed = 10;
		player.jumpDeceleration = 20;
		player.magneticAcceleration = 30;
		player.magneticRadius = 5;
		player.cogBindThreshold = 2;
		player.minBindFailureBounceBack = 90;
		player.bindFailureBouncebackDeceleration = 180;
		// Each effect is a child of the player, so it follows the player as it moves.
		player.turboVfx = Add<ParticleSystem>(Obj("TurboVfx", go));
		player.damageVfx = Add<ParticleSystem>(Obj("DamageVfx", go));
		player.damageVfx.duration = 0.5f;
		player.splashVfx = Add<ParticleSystem>(Obj("SplashVfx", go));
		player.jumpVfx = Obj("JumpVfx", go);
		player.jumpVfx.SetActive(false);
		player.neutralFace = Tex("neutral");
		player.jumpFace = Tex("jump");
		player.damagedFace = Tex("damaged");
		player.deathFace = Tex("death");
		player.victoryFace = Tex("victory");
		player.armorNeutralFace = Tex("armorNeutral");
		player.armorDamageFace = Tex("armorDamage");
		player.armorJumpFace = Tex("armorJump");
		player.armorVictoryFace = Tex("armorVictory");
		player.armorDeathFaces = Textures("armorDeath", 2);
		player.damagedSound = Clip("damaged");
		player.jumpSound = Clip("jump");
		player.landSound = Clip("land");
		player.deathSound = Clip("death");
		player.bindFailSound = Clip("bindFail");
		player.damagedTintColor = Color.red;
		player.floatingTextOffset = new Vector3(0, 1, 0);
		// The floating text comes from an inactive prefab object, so this component stays asleep
		// until cloned.
		player.floatingText = Add<FloatingText>(Prefab("FloatingText"));
		return player;
	}

	static void MakeCheckpoint(Vector3 position)
	{
		GameObject go = Obj("Checkpoint", null, position.x, position.y);
		Add<AudioSource>(go);
		Trigger(go, 1);
		Checkpoint checkpoint = Add<Checkpoint>(go);
		// Both the checkpoint and the finish line require a charge of 360, with a spin-to-charge
		// factor of 1.
		checkpoint.bonusTime = 60;
		checkpoint.bonusPoints = 10;
		checkpoint.ejectSpeed = 180;
		checkpoint.ejectDeceleration = 360;
		checkpoint.spinToChargeFactor = 1;
		// Charge drains at 30 a second, so a full 360 would empty in 12 seconds.
		checkpoint.amountChargeRequired = 360;
		checkpoint.chargeDepletionRate = 30;
		checkpoint.numDiscreteLevels = 3;
		// Factors 1 and -1 turn the two checkpoint gears in opposite directions.
		checkpoint.gear1 = Obj("CheckpointGear1", go);
		checkpoint.gear1RotationFactor = 1;
		checkpoint.gear2 = Obj("CheckpointGear2", go);
		checkpoint.gear2RotationFactor = -1;
		// Three lights, one per discrete level, all starting off.
		checkpoint.lights = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			checkpoint.lights[i] = Obj("Light" + (i + 1), go);
			checkpoint.lights[i].SetActive(false);
		}
		// The three effects are built inactive by Vfx.
		checkpoint.vfxStart = Vfx(go, "VfxStart");
		checkpoint.vfxMid = Vfx(go, "VfxMid");
		checkpoint.vfxEnd = Vfx(go, "VfxEnd");
		checkpoint.light1Sound = Clip("light1");
		checkpoint.light2Sound = Clip("light2");
		checkpoint.light3NoFixSound = Clip("light3");
		checkpoint.releaseSound = Clip("release");
	}

	static AnimatedSprite Vfx(GameObject parent, string name)
	{
		GameObject go = Obj(name, parent);
		Renderer(go, name);
		AnimatedSprite sprite = Add<AnimatedSprite>(go);
		sprite.textures = Textures(name, 2);
		// Two source entries, one for each of the two textures.
		sprite.sources = new Vector4[2];
		sprite.frameDelay = 0.1f;
		go.SetActive(false);
		return sprite;
	}

	/// <summary>The controller wheel the level's ControllerCreator places on the saved side.</summary>
	static GameObject ControllerPrefab()
	{
		GameObject go = Prefab("Controller");
		// Prefab parents this object under the default-layer holder, so it would inherit the
		// default layer; UILayer must be set here for the UI camera to draw it and take its input.
		go.layer = UILayer;
		// A 200 by 200 box, the area on screen that receives the wheel's drags and holds.
		Add<BoxCollider>(go).size = new Vector3(200, 200, 1);
		Controller controller = Add<Controller>(go);
		controller.playerToValveRotationFactor = 0.5f;
		controller.minFlickDistance = 0.5f;
		controller.minFlickSpeed = 2;
		controller.maxVelocityOnFlick = 720;
		controller.minVelocityOnFlick = 90;
		// Both curves are linear from time 0 to 1: acceleration scales from 0.5 to 1, so 0.75 at
		// time 0.5; deceleration from 0.2 to 1, so 0.6 at time 0.5.
		controller.accelerationCurve = AnimationCurve.Linear(0, 0.5f, 1, 1);
		controller.decelerationCurve = AnimationCurve.Linear(0, 0.2f, 1, 1);
		controller.checkpointDeceleration = 90;
		controller.maxDecelerationTime = 2;
		controller.maxDecelerationRate = 360;
		return go;
	}

	/// <summary>Pause, are-you-sure, game over, more lives, score breakdown and level complete.</summary>
	static PostScoreTrigger Screens(GameObject ui, UICamera nguiCamera, AudioClip click)
	{
		PauseScreen pause = Add<PauseScreen>(Obj("PauseScreen", ui));
		pause.pausedPanel = Add<UIPanel>(pause.gameObject);
		// The are-you-sure panel lives on its own object, which also carries the AreYouSureScreen,
		// but the pause screen holds the panel.
		pause.areyousurePanel = Add<UIPanel>(Add<AreYouSureScreen>(Obj("AreYouSure", ui)).gameObject);

		GameOverScreen gameOver = Add<GameOverScreen>(Obj("GameOverScreen", ui));
		gameOver.gameOverPanel = Add<UIPanel>(gameOver.gameObject);

		WantMoreLivesScreen moreLives = Add<WantMoreLivesScreen>(Obj("WantMoreLivesScreen", ui));
		moreLives.moreLivesPanel = Add<UIPanel>(moreLives.gameObject);

		LevelCompleteScreen complete = Add<LevelCompleteScreen>(Obj("LevelCompleteScreen", ui));
		complete.levelCompletePanel = Add<UIPanel>(complete.gameObject);
		complete.levelCompleteLabel = Label(complete.gameObject, "LevelComplete", "Level complete!");
		complete.loadingScreen = Panel(ui, "Loading", 0, 1000, false);
		// Five leaderboard rows, each a name label, a score label, three filled stars starting
		// hidden and three outlines starting shown.
		UILabel[] names = new UILabel[5], scores = new UILabel[5];
		UISprite[,] stars = new UISprite[5, 3], noStars = new UISprite[5, 3];
		// Rows are numbered from 1 in object names but from 0 in the arrays.
		for (int row = 0; row < 5; row++)
		{
			names[row] = Label(complete.gameObject, "Name" + (row + 1), "You");
			scores[row] = Label(complete.gameObject, "Score" + (row + 1), "0");
			for (int j = 0; j < 3; j++)
			{
				stars[row, j] = Sprite(complete.gameObject, "Row" + (row + 1) + "Star" + (j + 1), "scorestar", false);
				noStars[row, j] = Sprite(complete.gameObject, "Row" + (row + 1) + "NoStar" + (j + 1), "staroutline");
			}
		}
		// The arrays exist only to fill the screen's one-field-per-row slots; row r of each array
		// goes to the fields numbered r + 1.
		complete.name1 = names[0]; complete.name2 = names[1]; complete.name3 = names[2]; complete.name4 = names[3]; complete.name5 = names[4];
		complete.score1 = scores[0]; complete.score2 = scores[1]; complete.score3 = scores[2]; complete.score4 = scores[3]; complete.score5 = scores[4];
		complete.score1Star1 = stars[0, 0]; complete.score1Star2 = stars[0, 1]; complete.score1Star3 = stars[0, 2];
		complete.score2Star1 = stars[1, 0]; complete.score2Star2 = stars[1, 1]; complete.score2Star3 = stars[1, 2];
		complete.score3Star1 = stars[2, 0]; complete.score3Star2 = stars[2, 1]; complete.score3Star3 = stars[2, 2];
		complete.score4Star1 = stars[3, 0]; complete.score4Star2 = stars[3, 1]; complete.score4Star3 = stars[3, 2];
		complete.score5Star1 = stars[4, 0]; complete.score5Star2 = stars[4, 1]; complete.score5Star3 = stars[4, 2];
		complete.score1NoStar1 = noStars[0, 0]; complete.score1NoStar2 = noStars[0, 1]; complete.score1NoStar3 = noStars[0, 2];
		complete.score2NoStar1 = noStars[1, 0]; complete.score2NoStar2 = noStars[1, 1]; complete.score2NoStar3 = noStars[1, 2];
		complete.score3NoStar1 = noStars[2, 0]; complete.score3NoStar2 = noStars[2, 1]; complete.score3NoStar3 = noStars[2, 2];
		complete.score4NoStar1 = noStars[3, 0]; complete.score4NoStar2 = noStars[3, 1]; complete.score4NoStar3 = noStars[3, 2];
		complete.score5NoStar1 = noStars[4, 0]; complete.score5NoStar2 = noStars[4, 1]; complete.score5NoStar3 = noStars[4, 2];

		ScoreBreakdownScreen breakdown = Add<ScoreBreakdownScreen>(Obj("ScoreBreakdownScreen", ui));
		// The breakdown shares the completion screen's panel instead of building its own.
		breakdown.levelCompletePanel = complete.levelCompletePanel;
		breakdown.scoreBreakdownPanel = Add<UIPanel>(breakdown.gameObject);
		breakdown.totalLabel = Label(breakdown.gameObject, "Total");
		breakdown.highScoreLabel = Label(breakdown.gameObject, "HighScore");
		breakdown.levelName = Label(breakdown.gameObject, "LevelName");
		breakdown.star1 = Sprite(breakdown.gameObject, "Star1", "scorestar", false);
		breakdown.star2 = Sprite(breakdown.gameObject, "Star2", "scorestar", false);
		breakdown.star3 = Sprite(breakdown.gameObject, "Star3", "scorestar", false);
		breakdown.noStar1 = Sprite(breakdown.gameObject, "NoStar1", "staroutline");
		breakdown.noStar2 = Sprite(breakdown.gameObject, "NoStar2", "staroutline");
		breakdown.noStar3 = Sprite(breakdown.gameObject, "NoStar3", "staroutline");
		// Three-star threshold 30, two-star threshold 10. Filled stars start hidden and outlines
		// shown.
		breakdown.starThreeThreshold = 30;
		breakdown.starTwoThreshold = 10;

		Add<InviteFriendsTrigger>(Button(complete.gameObject, "InviteButton", 100, -200).gameObject);
		// The invite and post-score buttons sit side by side under the completion screen, 100
		// units apart; only the post-score one is returned for the finish line.
		return Add<PostScoreTrigger>(Button(complete.gameObject, "PostScoreButton", 0, -200).gameObject);
	}

	/// <summary>The tutorial's popup, arrow sprite and step labels.</summary>
	static void Tutorial(GameObject ui)
	{
		// All tutorial widgets start hidden; the popup panel is created inactive at the tutorial's
		// origin.
		Tutorial tutorial = Add<Tutorial>(Obj("Tutorial", ui));
		tutorial.tutorialSprite = Sprite(tutorial.gameObject, "Arrow", "", false);
		tutorial.popupBackground = Panel(tutorial.gameObject, "Popup", 0, 0, false);
		tutorial.checkpointLabel = Label(tutorial.gameObject, "CheckpointLabel", "Spin to charge!", false);
		tutorial.healthTutorialLabel = Label(tutorial.gameObject, "HealthLabel", "Your health", false);
		tutorial.panLabel = Label(tutorial.gameObject, "PanLabel", "", false);
		tutorial.successSounds = new[] { Clip("yay") };
		// Two sprite names per step list, for the clockwise, counterclockwise, stop and jump steps
		// in turn.
		tutorial.ClockwiseList = new[] { "cw0", "cw1" };
		tutorial.CounterclockwiseList = new[] { "ccw0", "ccw1" };
		tutorial.StopList = new[] { "stop0", "stop1" };
		tutorial.JumpList = new[] { "jump0", "jump1" };
	}
}
