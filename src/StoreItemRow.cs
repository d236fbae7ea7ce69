/*
 * Represents one row in the store list. Non-IAP items cost Watts, an int under the watts key, and
 * are bought after a yes/no popup. IAP items go through IapManager and grant wattReward on
 * success. Every row subscribes to StoreMenu.OnItemPurchased so it rechecks affordability after
 * any purchase, and LateUpdate swaps the buy button sprites to match. A static CurrentSelection
 * lets one row be expanded at a time. Selecting plays a scale tween then color tweens, and
 * deselecting plays them back in reverse through the tween-finished callbacks.
 */
using UnityEngine;

public class StoreItemRow : MonoBehaviour {
	/// <summary>
	/// Shared by all rows. Toggle and Deselect keep it pointing at the expanded row or at null.
	/// </summary>
	public static StoreItemRow CurrentSelection;
	
	public GameObject hiddenContents;
	public float price;
	public bool isIap;
	public int wattReward;
	public bool oneTimePurchase;
	public string itemId;
	
	public UILabel priceLabel;
	public TweenScale scaleTweener;
	public UISprite backgroundSprite;
	public string deselectedSpriteName;
	public string selectedSpriteName;
	public bool isLevelUnlock;
	public GameObject buyButton;
	
	private UIImageButton buyButtonSprite;
	private TweenColor[] colorTweeners;
	
	private bool buyButtonEnabled = true;
	
	 void Awake() {
	 	// Passing true includes inactive children, which matters because hiddenContents is hidden
	 	// while the row is collapsed.
	 	colorTweeners = hiddenContents.GetComponentsInChildren<TweenColor>( true );
	 	
		// Only priced rows get a label and a cached buy button sprite. IAP prices get a dollar
		// sign, so 0.99 shows as $0.99 while a 500-Watt item shows 500.
		if( price > 0.0f ) {
		 	if( isIap ) {
		 		priceLabel.text = "$" + price.ToString();
		 	} else {
		 		priceLabel.text = price.ToString();
		 	}
		 	
		 	buyButtonSprite = buyButton.GetComponent<UIImageButton>();
		}
		
		// One-time items are removed once any value is stored under their itemId. ConfirmPurchase
		// increments that key, so a bought one-time item is removed again on later loads.
		if( oneTimePurchase && HasBeenPurchased() ) {
			DestroySelf();
		}
	 }
	
	private void Start() {
		// Subscribing in Start and unsubscribing in OnDestroy stops destroyed rows from receiving
		// purchase events.
		StoreMenu.Instance.OnItemPurchased += UpdateBuyButton;
	}
	
	private void OnDestroy() {
		StoreMenu.Instance.OnItemPurchased -= UpdateBuyButton;
	}
	
	private void LateUpdate() {
		buyButtonSprite.pressedSprite = buyButtonEnabled? StoreMenu.Instance.pressedBuyButton : StoreMenu.Instance.disabledBuyButton;
		buyButtonSprite.normalSprite = buyButtonEnabled? StoreMenu.Instance.defaultBuyButton : StoreMenu.Instance.disabledBuyButton;
		buyButtonSprite.hoverSprite = buyButtonEnabled? StoreMenu.Instance.defaultBuyButton : StoreMenu.Instance.disabledBuyButton;
	}
	
	// make sure watts are correct
	void OnEnable() {
		UpdateBuyButton();
	}
	
	public void Buy() {
		SoundPlayer.Instance.Play( StoreMenu.Instance.buttonSound );
		
		if( isIap ) {
			IapManager.Instance.PurchaseProduct( itemId,  OnIapSucceeded );
		} else {
			StoreMenu.Instance.ShowYesNoPopup( "Are you sure you want to spend " + price  + " Watts?", ConfirmPurchase);
		}
	}
	
	private void ConfirmPurchase() {
		// Watts are read as an int into a float so the float price can be subtracted, then
		// truncated back. For example, 1000 Watts minus a price of 250 stores 750.
		float numWatts = EncryptedPlayerPrefs.GetInt( "watts" );
		if( isLevelUnlock ) {
			// A level unlock adds no item. It only sets levelunlocked to next, which
			// StageSelect.HandleUnlocks uses to open the next locked level.
			EncryptedPlayerPrefs.SetString( "levelunlocked", "next" );
			StoreMenu.Instance.ShowPopup( "Your purchase was successful. Thank you!" );
			numWatts -= price;
			EncryptedPlayerPrefs.SetInt( "watts", (int) numWatts );
			StoreMenu.Instance.ItemPurchased();
			
			if( MainMenu.Instance ) {
				MainMenu.Instance.setupStageScreen();
			}
		} else {
			// add item
			EncryptedPlayerPrefs.SetInt( itemId, EncryptedPlayerPrefs.GetInt( itemId ) + 1 );
			
			numWatts -= price;
			EncryptedPlayerPrefs.SetInt( "watts", (int) numWatts );
			StoreMenu.Instance.ItemPurchased();
			
			// Skipped when no Player instance exists.
			if( Player.Instance ) {
				Player.Instance.updateHealthIndicator();
			}
			
			if( oneTimePurchase ) {
				DestroySelf();
			}
			
			StoreMenu.Instance.ShowPopup( "Your purchase was successful. Thank you!" );
		}
	}
	
	private void OnIapSucceeded() {
		// Only a positive wattReward changes the balance, after which the Watt indicators are
		// refreshed.
		if( wattReward > 0 ) {
			float numWatts = EncryptedPlayerPrefs.GetInt( "watts" );
			numWatts += wattReward;
			EncryptedPlayerPrefs.SetInt( "watts", (int) numWatts );
			WattManager.Instance.UpdateIndicators();
		}
	}
	
	public static void Deselect() {
		if( CurrentSelection ) {
			CurrentSelection.OnDeselected( true );
			CurrentSelection = null;
		}
	}
	
	/// <summary>
	/// Picking a different row collapses the old one with tweens (instant false) and starts this
	/// row's scale tween. Picking the current row again does nothing.
	/// </summary>
	public void Toggle() {
		if( CurrentSelection != this ) {
			if( CurrentSelection ) {
				CurrentSelection.OnDeselected( false );
			}

			CurrentSelection = this;
			OnSelected();
		}
	}
	
	public void OnSelected() {
		scaleTweener.Play( true );
	}
	
	public void OnDeselected( bool instant ) {
		// Instant deselection hides the contents and resets the scale at once. The animated path
		// re-shows the contents and plays the color tweens backwards, and OnColorTweenFinished
		// then hides them and reverses the scale.
		if( instant ) {
			hiddenContents.SetActive( false );
			scaleTweener.scale = scaleTweener.from;
			scaleTweener.UpdateTable();
			TweenColor.Begin( backgroundSprite.gameObject, 0.0f, new Color( 255, 255, 255, 0 ) );
			SoundPlayer.Instance.Play( StoreMenu.Instance.buttonSound );
		} else {
			hiddenContents.SetActive( true );
			tweenColors( false );
		}
	}
	
	/// <summary>
	/// Ignored if another row became selected while the tween ran.
	/// </summary>
	public void OnScaleTweenFinished() {
		if( CurrentSelection == this ) {
			SoundPlayer.Instance.Play( StoreMenu.Instance.buttonSound );
			TweenColor.Begin( backgroundSprite.gameObject, 0.0f, new Color( 255, 255, 255, 255 ) );
			hiddenContents.SetActive( true );
			tweenColors( true );
		}
	}
	
	public void OnColorTweenFinished() {
		if( CurrentSelection != this ) {
			SoundPlayer.Instance.Play( StoreMenu.Instance.buttonSound );
			TweenColor.Begin( backgroundSprite.gameObject, 0.0f, new Color( 255, 255, 255, 0 ) );
			hiddenContents.SetActive( false );
			scaleTweener.Play( false );
		}
	}
	
	private void tweenColors( bool forward ) {
		foreach( TweenColor tc in colorTweeners ) {
			tc.Play( forward );
		}
	}
	
	public void UpdateBuyButton() {
		if( !isIap ) {
			int numWatts = EncryptedPlayerPrefs.GetInt( "watts" );
			
			// The button is enabled when the price is at most the balance. With a price of 300, a
			// balance of 300 enables it and 299 disables it. IAP rows are never changed here.
			buyButtonEnabled = price <= numWatts;
		}
	}
	
	private bool HasBeenPurchased() {
		return EncryptedPlayerPrefs.HasKey( itemId );
	}
	
	private void DestroySelf() {
		// Tells the parent UITable to reposition so the remaining rows close the gap.
		transform.parent.GetComponent<UITable>().repositionNow = true;
		Destroy( gameObject );
	}
} // END: Class
