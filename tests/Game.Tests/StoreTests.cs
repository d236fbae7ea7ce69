/*
 * Drives the store through the engine host the way a player would, and checks what the store shows
 * and what it saves. StorePlay seeds the watt balance, goes from Splash to Menu and taps the store
 * button. Its helpers find rows by object name, open a row and answer its confirmation, and test
 * whether a row is open or closed. Each test class covers one area: leaving and entering the
 * store, tabs, row tweens, watt and in-app purchases, the inventory and use inside a level, with
 * EngineHost.Run advancing time between presses.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The store as the example builds it: under StoreContainer in the Menu and every level (shown by
/// a store button), shown at once in the "Store" scene. Watts tab: Row1Shield (500),
/// Row2ExtraLife (300), Row3LevelUnlock (1000), Row4Bundle (2000, one time); in-app tab: Row1Watts
/// (reward 5000); inventory tab: Row1Shields, Row2ExtraLives.
/// </summary>
public abstract class StorePlay : Play
{
	/// <summary>
	/// The balance is seeded before any scene loads, so the store reads it when built. Time passes
	/// before and after the store button is tapped, so the store has settled, with its first row
	/// open, before the test looks.
	/// </summary>
	protected static void OpenStoreFromMenu(int watts)
	{
		EncryptedPlayerPrefs.SetInt("watts", watts);
		Load("Splash");
		Load("Menu");
		EngineHost.Run(0.2f);
		Device.Press(UnityEngine.Object.FindObjectOfType<StoreButton>(), "OnClick");
		EngineHost.Run(0.6f);
	}

	protected static GameObject Content { get { return StoreContainer.Instance.content; } }
	protected static StoreMenu Store { get { return StoreMenu.Instance; } }
	/// <summary>
	/// Takes the first StoreTabs under the content, inactive ones included; with none, the index
	/// throws.
	/// </summary>
	protected static StoreTabs Tabs { get { return Content.GetComponentsInChildren<StoreTabs>(true)[0]; } }

	/// <summary>
	/// Looks through every T under the content, inactive objects included, and returns the first
	/// whose object name matches. It gives null when none does, which is how a removed row is
	/// detected.
	/// </summary>
	protected static T Row<T>(string name) where T : Component
	{
		return Array.Find(Content.GetComponentsInChildren<T>(true), r => r.name == name);
	}

	protected static StoreItemRow Row(string name) { return Row<StoreItemRow>(name); }

	/// <summary>Taps the row, waits for it to open, presses Buy and answers the popup.</summary>
	protected static void Buy(string row, bool yes = true)
	{
		// The popup assertion makes Buy fail for a row that skips the confirmation, such as the
		// in-app Row1Watts, which the in-app tests press through BuyWatts instead.
		Device.Press(Row(row), "Toggle");
		EngineHost.Run(0.6f);
		Device.Press(Row(row), "Buy");
		Assert.True(Store.yesNoPopup.gameObject.activeSelf);
		Device.Press(Store.yesNoPopup, yes ? "OnYesClicked" : "OnNoClicked");
	}

	/// <summary>
	/// A row must be a StoreItemRow or an InventoryItemRow; any other component fails the cast.
	/// </summary>
	static GameObject Hidden(Component row)
	{
		return row is StoreItemRow ? ((StoreItemRow)row).hiddenContents : ((InventoryItemRow)row).hiddenContents;
	}

	/// <summary>
	/// Both checks need the contents flag and the exact y scale, 2 for open and 1 for closed, so a
	/// row in the middle of a tween is neither Open nor Closed.
	/// </summary>
	protected static bool Open(Component row) { return Hidden(row).activeSelf && row.transform.localScale.y == 2; }
	protected static bool Closed(Component row) { return !Hidden(row).activeSelf && row.transform.localScale.y == 1; }

	protected static void NoErrors()
	{
		Assert.True(EngineHost.Errors.Count == 0, string.Join(" | ", EngineHost.Errors));
	}

	protected static float Alpha(Component row)
	{
		// Find searches one name per level, HiddenContents then Description; if either is missing,
		// Find gives null and the GetComponent call throws.
		return row.transform.Find("HiddenContents/Description").GetComponent<UISprite>().color.a;
	}

	protected static string BuySprite(string row)
	{
		// Gives buy while the balance covers the row and buy_disabled otherwise. With 1000 watts
		// Row3LevelUnlock (1000) shows buy; after a 500 shield it shows buy_disabled, while
		// Row2ExtraLife (300) keeps buy.
		return Row(row).buyButton.GetComponent<UIImageButton>().normalSprite;
	}
}

public class StoreOpeningTests : StorePlay
{
	[Fact]
	public void StoreButtonsShowTheStoreAndItsBackAndOkayButtonsCloseIt()
	{
		OpenStoreFromMenu(1000);
		Assert.True(Content.activeSelf);
		Assert.Equal("1000", Content.transform.Find("TotalWatts").GetComponent<UILabel>().text);

		// Yes shows the result popup. Okay hides only that popup, Back hides the whole content,
		// and the menu's ShowStore brings it back.
		Buy("Row2ExtraLife");
		Assert.True(Store.popup.activeSelf);
		Device.Press(Store, "OnOkayPressed");
		Assert.False(Store.popup.activeSelf);
		Assert.True(Content.activeSelf);
		Device.Press(Store, "OnBackButtonPressed");
		Assert.False(Content.activeSelf);

		Device.Press(MainMenu.Instance, "ShowStore");
		Assert.True(Content.activeSelf);
		NoErrors();
	}

	[Fact]
	public void OptionsAndThePauseConfirmationLoadTheStoreScene()
	{
		Load("Menu");
		Device.Press(UnityEngine.Object.FindObjectOfType<OptionsMenu>(), "OnStoreButtonClicked");
		// The scene name changes at once, but the store content is checked only after one Step;
		// the scene opens with Row1Shield selected.
		Assert.Equal("Store", Application.loadedLevelName);
		EngineHost.Step();
		Assert.True(Content.activeSelf);
		Assert.Equal(Row("Row1Shield"), StoreItemRow.CurrentSelection);

		Load("1a_tintoy");
		EngineHost.Run(0.5f);
		Device.Key(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		// storeCheck and the confirmation panel are set by hand, so that Yes means leaving for the
		// store; leaving puts the time scale and the listener volume back to 1.
		PauseScreen.Instance.storeCheck = true;
		NGUITools.SetActive(PauseScreen.Instance.areyousurePanel.gameObject, true);
		Device.Press(AreYouSureScreen.Instance, "OnYesButtonClicked");
		Assert.Equal("Store", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		NoErrors();
	}

	[Fact]
	public void TheStoreSceneLinksAndReturnsToTheMenu()
	{
		Load("Store");
		Device.Press(UnityEngine.Object.FindObjectOfType<ClickUrl>(), "OnClick");
		// OpenedUrls keeps every opened address in order: the link first, the mail link second.
		Assert.Equal("http://support.gamestudio.example", EngineHost.OpenedUrls[0]);
		ThankYouScreen thanks = UnityEngine.Object.FindObjectOfType<ThankYouScreen>();
		Device.Press(thanks, "OnEmailClicked");
		Assert.Equal("mailto:support@gamestudio.example", EngineHost.OpenedUrls[1]);
		Device.Press(thanks, "OnPanelClicked");
		Assert.Equal("Menu", Application.loadedLevelName);
		NoErrors();

		Load("Store");
		Device.Press(Store, "GoBack");
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}

public class StoreTabTests : StorePlay
{
	[Fact]
	public void TabsShowOneSectionWithItsSpritesAndSelectItsFirstRow()
	{
		// With 0 watts the store opens on tab 0, with its first row already open.
		OpenStoreFromMenu(0);
		StoreTabs tabs = Tabs;
		Assert.Equal(new[] { "tab0_on", "tab1_off", "tab2_off" }, Array.ConvertAll(tabs.tabs, t => t.buttonSprite.spriteName));
		Assert.True(Open(Row("Row1Shield")));

		// The panel is scrolled away first, so the check below shows that the tab switch resets it
		// to zero.
		tabs.draggablePanel.transform.localPosition = new Vector3(0, 300, 0);
		Device.Press(tabs, "GoToTab1");
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(tabs.tabs, t => t.section.activeSelf));
		Assert.Equal(new[] { "tab0_off", "tab1_on", "tab2_off" }, Array.ConvertAll(tabs.tabs, t => t.buttonSprite.spriteName));
		// The switch selects the new tab's first row and collapses the old open row at once, with
		// no time passing.
		Assert.Equal(Row("Row1Watts"), StoreItemRow.CurrentSelection);
		Assert.True(Closed(Row("Row1Shield")));
		Assert.Equal(Vector3.zero, tabs.draggablePanel.transform.localPosition);

		Device.Press(tabs, "GoToTab2");
		Assert.Equal(new[] { false, false, true }, Array.ConvertAll(tabs.tabs, t => t.section.activeSelf));
		Assert.Equal("tab2_on", tabs.tabs[2].buttonSprite.spriteName);
		// Tab 2 holds inventory rows, so no StoreItemRow stays selected.
		Assert.Null(StoreItemRow.CurrentSelection);
		NoErrors();
	}
}

public class StoreRowTests : StorePlay
{
	[Fact]
	public void TappingARowCollapsesTheOpenOneThenExpandsIt()
	{
		OpenStoreFromMenu(0);
		StoreItemRow shield = Row("Row1Shield"), life = Row("Row2ExtraLife");
		Assert.Equal(1f, Alpha(shield));

		Device.Press(life, "Toggle");
		// At 0.1 s the old row still shows its fading contents, while the new row grows with its
		// contents hidden. By 0.35 s the contents have swapped, and by 0.65 s both tweens have
		// ended.
		EngineHost.Run(0.1f);
		Assert.True(shield.hiddenContents.activeSelf && Alpha(shield) < 1);
		Assert.False(life.hiddenContents.activeSelf);
		Assert.True(life.transform.localScale.y > 1 && life.transform.localScale.y < 2);

		EngineHost.Run(0.25f);
		Assert.False(shield.hiddenContents.activeSelf);
		Assert.True(life.hiddenContents.activeSelf);
		EngineHost.Run(0.3f);
		Assert.True(Closed(shield));
		Assert.True(Open(life));
		Assert.Equal(1f, Alpha(life));
		// Rows sit 80 apart and an open row takes 160. A closed Row1Shield puts Row2ExtraLife at
		// -80, and its open height then puts Row3LevelUnlock at -80 - 160 = -240.
		Assert.Equal(-80f, life.transform.localPosition.y);
		Assert.Equal(-240f, Row("Row3LevelUnlock").transform.localPosition.y);
		NoErrors();
	}

	[Fact]
	public void ARowTappedMidTweenLeavesOnlyTheLastTappedOpen()
	{
		OpenStoreFromMenu(0);
		StoreItemRow shield = Row("Row1Shield"), life = Row("Row2ExtraLife"), unlock = Row("Row3LevelUnlock");

		// Another row chosen while one grows: the growing one never opens and shrinks back.
		Device.Press(life, "Toggle");
		EngineHost.Run(0.1f);
		Device.Press(unlock, "Toggle");
		EngineHost.Run(0.3f);
		Assert.False(life.hiddenContents.activeSelf);
		EngineHost.Run(0.5f);
		Assert.True(Closed(life));
		Assert.True(Open(unlock));
		Assert.True(Closed(shield));

		// The closing row chosen again while it fades: it opens again.
		Device.Press(life, "Toggle");
		// Life opens for 0.4 s; tapping unlock starts closing it, and 0.1 s later life is tapped
		// again.
		EngineHost.Run(0.4f);
		Device.Press(unlock, "Toggle");
		EngineHost.Run(0.1f);
		Device.Press(life, "Toggle");
		EngineHost.Run(0.8f);
		Assert.True(Open(life));
		Assert.True(Closed(unlock));
		Assert.Equal(life, StoreItemRow.CurrentSelection);
	}
}

public class StoreWattPurchaseTests : StorePlay
{
	[Fact]
	public void YesSpendsWattsAddsTheItemAndRefreshesButtonsAndHud()
	{
		// 1000 - 500 for the shield leaves 500, and one shield is saved. The balance label and the
		// buy buttons are refreshed with no time passing.
		OpenStoreFromMenu(1000);
		Assert.Equal("buy", BuySprite("Row3LevelUnlock"));
		Buy("Row1Shield");

		Assert.False(Store.yesNoPopup.gameObject.activeSelf);
		Assert.Equal(500, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("numShields"));
		Assert.Equal("Your purchase was successful. Thank you!", Store.popupLabel.text);
		Assert.True(Store.popup.activeSelf);
		Assert.Equal("500", Content.transform.Find("TotalWatts").GetComponent<UILabel>().text);
		Assert.Equal("buy_disabled", BuySprite("Row3LevelUnlock"));
		Assert.Equal("buy", BuySprite("Row2ExtraLife"));
		NoErrors();
	}

	[Fact]
	public void NoLeavesEverythingAsItWas()
	{
		OpenStoreFromMenu(1000);
		Buy("Row2ExtraLife", false);
		Assert.False(Store.yesNoPopup.gameObject.activeSelf);
		Assert.False(Store.popup.activeSelf);
		Assert.Equal(1000, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.False(PlayerPrefs.HasKey("numExtraLives"));
		Assert.Equal("buy", BuySprite("Row3LevelUnlock"));
	}

	[Fact]
	public void AOneTimeRowIsRemovedAndStaysGone()
	{
		OpenStoreFromMenu(2500);
		Buy("Row4Bundle");
		// One Step passes before the bought row is gone. 2500 - 2000 leaves 500, and the remaining
		// rows close up, 80 apart at -80 and -160.
		EngineHost.Step();
		Assert.Null(Row("Row4Bundle"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("bundle"));
		Assert.Equal(500, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.Equal(-80f, Row("Row2ExtraLife").transform.localPosition.y);
		Assert.Equal(-160f, Row("Row3LevelUnlock").transform.localPosition.y);
		NoErrors();

		// Still gone the next time the store opens.
		OpenStoreFromMenu(2500);
		Assert.Null(Row("Row4Bundle"));
		Assert.NotNull(Row("Row3LevelUnlock"));
	}

	[Fact]
	public void ALevelUnlockSetsNextInsteadOfAnItem()
	{
		OpenStoreFromMenu(1000);
		Buy("Row3LevelUnlock");
		// 1000 - 1000 leaves 0. The unlock is saved as the string next rather than as a
		// levelUnlock key, and Row2ExtraLife (300) is no longer affordable.
		Assert.Equal("next", EncryptedPlayerPrefs.GetString("levelunlocked"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.False(PlayerPrefs.HasKey("levelUnlock"));
		Assert.Equal("Your purchase was successful. Thank you!", Store.popupLabel.text);
		Assert.Equal("buy_disabled", BuySprite("Row2ExtraLife"));
		NoErrors();
	}
}

public class StoreIapTests : StorePlay
{
	static void BuyWatts()
	{
		// Switches to the in-app tab, waits out its tween, then presses Buy with no confirmation
		// check, since this row goes straight to billing.
		Device.Press(Tabs, "GoToTab1");
		EngineHost.Run(0.6f);
		Device.Press(Row("Row1Watts"), "Buy");
	}

	[Fact]
	public void UnpaidPurchaseShowsThePurchasingMessageThenTheFailurePopup()
	{
		OpenStoreFromMenu(0);
		Assert.Equal("$0.99", Row("Row1Watts").priceLabel.text);
		Device.Press(Tabs, "GoToTab1");
		EngineHost.Run(0.6f);
		// The purchasing message shows at once. Only after a Step does the billing failure replace
		// it with the popup, while the balance stays 0.
		Row("Row1Watts").Buy();
		Assert.True(Store.purchasingMessage.activeSelf);
		Assert.False(Store.yesNoPopup.gameObject.activeSelf);
		EngineHost.Step();
		Assert.False(Store.purchasingMessage.activeSelf);
		Assert.True(Store.popup.activeSelf);
		Assert.Equal("Oops, the purchase failed! Check your Internet connection and try again.", Store.popupLabel.text);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("watts"));

		// The purchase is over: the next one goes to billing again.
		Device.Press(Store, "OnOkayPressed");
		BuyWatts();
		Assert.True(Store.popup.activeSelf);
		NoErrors();
	}

	[Fact]
	public void UnavailableStoreShowsItsPopup()
	{
		OpenStoreFromMenu(0);
		PropertyInfo available = typeof(IapManager).GetProperty("StoreIsAvailable");
		// StoreIsAvailable is static, so it is set through reflection and restored in finally;
		// otherwise the value would carry into later tests.
		available.SetValue(null, false);
		try
		{
			BuyWatts();
			Assert.False(Store.purchasingMessage.activeSelf);
			Assert.Equal("The store is unavailable. Check your Internet connection and try again.", Store.popupLabel.text);
		}
		finally
		{
			available.SetValue(null, true);
		}
	}

	[Fact]
	public void PaidPurchaseAddsTheRewardWatts()
	{
		OpenStoreFromMenu(100);
		// Payments are accepted only inside try and turned off again in finally, for the same
		// reason. 100 plus the 5000 reward gives 5100.
		GoogleIAB.SetPaymentsAcceptedForTests(true);
		try
		{
			BuyWatts();
			EngineHost.Run(0.1f);
		}
		finally
		{
			GoogleIAB.SetPaymentsAcceptedForTests(false);
		}
		Assert.Equal(5100, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.Equal("5100", Content.transform.Find("TotalWatts").GetComponent<UILabel>().text);
		Assert.Equal("Purchase succeeded.\nThank you!", Store.popupLabel.text);
		Assert.False(Store.purchasingMessage.activeSelf);
		NoErrors();
	}
}

public class StoreInventoryTests : StorePlay
{
	[Fact]
	public void RowsCountItemsAndExpandAndCollapse()
	{
		// Two shields are saved before the store opens, and one extra life is bought with all 300
		// watts, so the counts read 2 and 1.
		EncryptedPlayerPrefs.SetInt("numShields", 2);
		OpenStoreFromMenu(300);
		Buy("Row2ExtraLife");
		Device.Press(Tabs, "GoToTab2");
		InventoryItemRow shields = Row<InventoryItemRow>("Row1Shields"), lives = Row<InventoryItemRow>("Row2ExtraLives");
		Assert.Equal("2", shields.countLabel.text);
		Assert.Equal("1", lives.countLabel.text);
		EngineHost.Step();
		Assert.Equal(-80f, lives.transform.localPosition.y);

		Device.Press(shields, "Toggle");
		EngineHost.Run(0.6f);
		Assert.True(Open(shields));
		Assert.Equal(1f, Alpha(shields));
		Device.Press(lives, "Toggle");
		// As with store rows, the open row is still fading 0.1 s after the other tap, and 0.8 s
		// later the swap is done.
		EngineHost.Run(0.1f);
		Assert.True(shields.hiddenContents.activeSelf && Alpha(shields) < 1);
		EngineHost.Run(0.8f);
		Assert.True(Closed(shields));
		Assert.True(Open(lives));
		// The open tab chosen again changes nothing.
		Device.Press(Tabs, "GoToTab2");
		Assert.True(Open(lives));

		// Switching tabs collapses it at once.
		Device.Press(Tabs, "GoToTab0");
		Assert.True(Closed(lives));
		Assert.Null(InventoryItemRow.CurrentSelection);
		NoErrors();
	}
}

public class StoreLevelTests : StorePlay
{
	static void Level(int watts)
	{
		EncryptedPlayerPrefs.SetInt("watts", watts);
		Load("1b_musicbox");
		EngineHost.Run(1.1f);
	}

	/// <summary>A hazard on the player's spot that hits at once and then again while touched.</summary>
	static DamageTrigger Hazard(int damage)
	{
		DamageTrigger hazard = null;
		EngineHost.BuildScene(() =>
		{
			GameObject go = Scenes.Obj("Hazard", null, 0, 2);
			Scenes.Add<SphereCollider>(go).radius = 0.2f;
			hazard = Scenes.Add<DamageTrigger>(go);
			hazard.damageAmount = damage;
			hazard.stayActivates = true;
			hazard.startSound = Scenes.Clip("hit");
			hazard.endSound = Scenes.Clip("end");
		});
		return hazard;
	}

	[Fact]
	public void AShieldBoughtInALevelAbsorbsThreePointsThenBreaks()
	{
		Level(500);
		HealthIndicator hud = HealthIndicator.Instance;
		// Escape pauses the level, and the pause screen's store button opens the store. There the
		// 500 shield uses the whole balance and shows the HUD's shield icon at once.
		Device.Key(KeyCode.Escape);
		Device.Press(PauseScreen.Instance, "OnStoreButtonClicked");
		EngineHost.Run(0.6f);
		Buy("Row1Shield");
		Assert.True(hud.shieldIcon.gameObject.activeSelf);
		Device.Press(Store, "OnBackButtonPressed");
		Device.Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);

		// Using the shield spends the saved one, hides the icon and shows the shielded sprite at
		// full strength, shield3.
		Device.Press(hud, "UseShield");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("numShields"));
		Assert.False(hud.shieldIcon.gameObject.activeSelf);
		Assert.True(hud.shieldedHealthIndicatorSprite.gameObject.activeSelf);
		Assert.Equal("shield3", hud.shieldedHealthIndicatorSprite.spriteName);

		// The hazard hits for one point each time while touched. The first hit turns shield3 into
		// shield2. By 2.4 s the shield is gone and the health sprite still reads health3. A later
		// hit brings health to 2.
		Hazard(1);
		EngineHost.Run(0.2f);
		Assert.Equal("shield2", hud.shieldedHealthIndicatorSprite.spriteName);
		EngineHost.Run(2.2f);
		Assert.False(hud.shieldedHealthIndicatorSprite.gameObject.activeSelf);
		Assert.Equal("health3", hud.healthIndicatorSprite.spriteName);
		EngineHost.Run(1.1f);
		Assert.Equal(2, Player.Instance.getHealth());
		NoErrors();
	}

	[Fact]
	public void OutOfLivesBuyingALifeClosesTheMoreLivesScreenAndRespawns()
	{
		EncryptedPlayerPrefs.SetInt("numLives", 1);
		Level(300);
		// With one life a 3-point hit kills, and the hazard is destroyed after 0.2 s so it cannot
		// hit again. 3.2 s later the out-of-lives screen is up and the game is paused.
		DamageTrigger hazard = Hazard(3);
		EngineHost.Run(0.2f);
		UnityEngine.Object.Destroy(hazard.gameObject);
		EngineHost.Run(3.2f);
		WantMoreLivesScreen screen = WantMoreLivesScreen.Instance;
		Assert.True(screen.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);

		// Buying a life with all 300 watts leaves the screen up. Only Back closes it, respawns the
		// player, resumes time and shows one life.
		Device.Press(screen, "OnStoreButtonClicked");
		Buy("Row2ExtraLife");
		EngineHost.Step();
		Assert.True(screen.gameObject.activeSelf);
		Device.Press(Store, "OnBackButtonPressed");
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(Player.Instance.Alive);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("x 1", HealthIndicator.Instance.numLivesLabel.text);

		// The game goes on: Escape pauses again.
		Device.Key(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void ExtraLivesAreSpentFirstAndOneShieldIsUsedAtATime()
	{
		EncryptedPlayerPrefs.SetInt("numLives", 2);
		EncryptedPlayerPrefs.SetInt("numExtraLives", 1);
		EncryptedPlayerPrefs.SetInt("numShields", 2);
		Level(0);
		// The label counts lives and extra lives together, 2 + 1 = 3; two UseShield presses then
		// use only one shield, leaving 1.
		Assert.Equal("x 3", HealthIndicator.Instance.numLivesLabel.text);
		Device.Press(HealthIndicator.Instance, "UseShield");
		Device.Press(HealthIndicator.Instance, "UseShield");
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("numShields"));

		// A 3-point hit breaks the shield whole; the next kills, spending the extra life.
		DamageTrigger hazard = Hazard(3);
		EngineHost.Run(0.2f);
		Assert.Equal(3, Player.Instance.getHealth());
		EngineHost.Run(1.1f);
		UnityEngine.Object.Destroy(hazard.gameObject);
		// The death spends the extra life first, so numLives stays 2 and the player later respawns
		// with no out-of-lives screen.
		Assert.False(Player.Instance.Alive);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("numExtraLives"));
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("numLives"));
		EngineHost.Run(3.2f);
		Assert.True(Player.Instance.Alive);
		Assert.False(WantMoreLivesScreen.Instance.gameObject.activeSelf);
		Assert.Equal("x 2", HealthIndicator.Instance.numLivesLabel.text);
		NoErrors();
	}
}
