/*
 * Runs an expandable inventory row whose label shows the stored count for itemId, read again on
 * Awake and on each enable. The static CurrentSelection holds the single selected row. Selecting
 * plays the scale tween forward, and OnScaleTweenFinished then shows the hidden contents and fades
 * the colours in. Deselecting fades the colours back, and OnColorTweenFinished then hides the
 * contents and shrinks the row. Both finish handlers check CurrentSelection, so a row whose
 * selection changed mid-animation does not continue the stale sequence.
 */
using UnityEngine;


public class InventoryItemRow : MonoBehaviour
{
	/// <summary>
	/// This field is shared by all rows, so at most one row is selected at a time; it is null when
	/// none is.
	/// </summary>
	public static InventoryItemRow CurrentSelection;
	
	public GameObject hiddenContents;
	public string itemId;
	public UILabel countLabel;
	public TweenScale scaleTweener;
	public UISprite backgroundSprite;
	public string deselectedSpriteName;
	public string selectedSpriteName;
	
	
	public bool isHeathRow;
	
	private TweenColor[] colorTweeners;
	
	private void Awake()
	{
		// The true argument includes inactive children, so the tweens are found even while
		// hiddenContents is hidden.
		colorTweeners = hiddenContents.GetComponentsInChildren<TweenColor>( true );
		
		PopulateCount();
	}
	
	private void OnEnable()
	{
		PopulateCount();
	}
	private void PopulateCount()
	{
		countLabel.text = EncryptedPlayerPrefs.GetInt( itemId ).ToString();
	}
	
	
	public static void Deselect()
	{	
		// This is an instant reset with no animation: the scale snaps back to the tween's start
		// and the background becomes transparent.
		if( CurrentSelection )
		{
			CurrentSelection.OnDeselected(true);
			CurrentSelection = null;
		}
	}
	
	public void Toggle()
	{
		// Toggling the row that is already selected leaves it selected.
		if( CurrentSelection != this )
		{
			if( CurrentSelection )
			{
				CurrentSelection.OnDeselected( false );
			}

			CurrentSelection = this;
			OnSelected();
		}
	}
	
	public void OnSelected()
	{
		//call select tween (grows)
		scaleTweener.Play( true );
	}
	
	public void OnDeselected(bool instant)
	{
		if( instant )
		{
			hiddenContents.SetActive( false );
			scaleTweener.scale = scaleTweener.from;
			scaleTweener.UpdateTable();
			
			// Change color to make it disappear instantly.
			TweenColor.Begin( backgroundSprite.gameObject, 0f, new Color( 255f, 255f, 255f, 0f ) );
		}
		else
		{
			// The contents stay visible so the colour tweens can play backward;
			// OnColorTweenFinished hides them afterward.
			hiddenContents.SetActive( true );
			tweenColors( false );
		}
		
	}
	
	public void OnScaleTweenFinished()
	{
		if( InventoryItemRow.CurrentSelection == this )
		{
			TweenColor.Begin( backgroundSprite.gameObject, 0f, new Color( 255f, 255f, 255f, 255f ) );
			
			hiddenContents.SetActive( true );
			tweenColors( true );
		}
	}
	
	public void OnColorTweenFinished()
	{
		if( InventoryItemRow.CurrentSelection != this )
		{
			TweenColor.Begin( backgroundSprite.gameObject, 0f, new Color( 255f, 255f, 255f, 0f ) );
			
			hiddenContents.SetActive( false );
			scaleTweener.Play( false );
		}
	}
	
	private void tweenColors( bool forward )
	{
		foreach( TweenColor colorTweener in colorTweeners )
		{
			colorTweener.Play( forward );
		}
	}
}
