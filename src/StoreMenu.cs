/*
 * Controls the single store screen, which other code reaches through the static Instance. It moves
 * the NGUI camera between store screens and shows status popups. Awake keeps the first instance.
 * Start caches the camera's TweenPosition, which GoToCategorySelection and chooseSelection both
 * use, so neither should run before Start. ItemPurchased refreshes the watt indicators and raises
 * OnItemPurchased for listeners. The back, okay and popup methods show or hide their game objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreMenu : MonoBehaviour {

	public static StoreMenu Instance;

	public UIPanel storeUI;
	public UICamera nguiCamera;
	public UIPanel itemSelectionPanel;

	public GameObject purchasingMessage;
	public GameObject popup;
	public UILabel popupLabel;
    public YesNoPopup yesNoPopup;

    public string defaultBuyButton;
    public string pressedBuyButton;
    public string disabledBuyButton;

    public AudioClip buttonSound;

	public event ItemPurchase OnItemPurchased;

	List<GameObject> selections;

	TweenPosition cameraPositionTweener;
	
	void Awake() {

		// A second StoreMenu removes only this component, and Instance keeps pointing at the first
		// one.
		if (Instance != null) {
			Debug.LogError("Started the level with more than one StoreMenu. Destroying one.");
			GameObject.Destroy(this);
			return;
		}

		Instance = this;
	}

	// Use this for initialization
	void Start () {

		cameraPositionTweener = nguiCamera.GetComponent<TweenPosition>();	
	}

	void OnEnable()
	{
		// Refreshes the indicators each time the store is enabled, so the values shown are
		// current.
		WattManager.Instance.UpdateIndicators ();
	}

	public void GoToCategorySelection() {

		Vector3 pos = nguiCamera.transform.localPosition;

		// Maps this object's world position into the camera's local space and adds the camera's
		// current local position, so the tween moves the camera toward this object.
		Vector3 goTo = nguiCamera.transform.InverseTransformPoint(transform.position) + pos;
		cameraPositionTweener.from = pos;
		cameraPositionTweener.to = goTo;
		// Rewinds the tween so that it plays from the new from value.
		cameraPositionTweener.Reset();
		
		cameraPositionTweener.Play(true);
	}

	void chooseSelection(GameObject selection) {

		// Leaves only the chosen selection active; the selections list must be filled before this
		// is called.
		foreach (GameObject g in selections) {
			NGUITools.SetActive(g, g == selection);
		}

		Vector3 pos = nguiCamera.transform.localPosition;
		
		Vector3 goTo = nguiCamera.transform.InverseTransformPoint(itemSelectionPanel.transform.position) + pos;
		cameraPositionTweener.from = pos;
		cameraPositionTweener.to = goTo;
		cameraPositionTweener.Reset();
		
		cameraPositionTweener.Play(true);
	}

	public void ItemPurchased() {
		
		WattManager.Instance.UpdateIndicators ();
		// The indicators are updated before listeners run, so handlers see the new values.
		OnItemPurchased();
		
	}

	public void GoBack() {
    	Application.LoadLevel("Menu");
	}

    public void OnBackButtonPressed()
    {
        SoundPlayer.Instance.Play(Instance.buttonSound);
        // Closes the whole store UI after playing the click sound.
        NGUITools.SetActive(storeUI.gameObject, false);
    }

    public void OnOkayPressed()
    {
        SoundPlayer.Instance.Play(Instance.buttonSound);
        NGUITools.SetActive(popup.gameObject, false);
    }

	public void ShowPurchasingMessage(bool show) {
		purchasingMessage.SetActive(show);
	}

	public void ShowPopup(string message) {
		popupLabel.text = message;
		popup.SetActive(true);
	}

    public void ShowYesNoPopup(string message, System.Action callback)
    {
        yesNoPopup.Show(message, callback);
    }

}
