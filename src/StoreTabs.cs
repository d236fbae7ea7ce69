/*
 * Switches between store sections as tabs, showing one section at a time and setting each tab
 * button's sprite to its active or inactive name. Start and the three GoToTab methods all go
 * through chooseSection. It skips the tab that is already open, clears the item row selections and
 * toggles the first row of the new section. Both sprite arrays need an entry for each tab.
 */
using UnityEngine;

public class StoreTabs : MonoBehaviour {

	[System.Serializable]
	public class Tab
	{
		public GameObject section; 
		public UISprite buttonSprite;
	}

	public Tab[] tabs;
	public string[] activeTabSpriteNames;
	public string[] inactiveTabSpriteNames;
	public UIDraggablePanel draggablePanel;

	/// <summary>
	/// -1 means no tab is chosen yet, so the call from Start always goes through.
	/// </summary>
	int currentSelection = -1;

	public void GoToTab0()
	{
		chooseSection (0);
	}

	public void GoToTab1()
	{
		chooseSection (1);
	}

	public void GoToTab2()
	{
		chooseSection (2);
	}

	// Use this for initialization
	void Start () {

		GoToTab0 ();
	}

	void chooseSection(int index)
	{
		if (currentSelection == index) {
			return;
		}
		SoundPlayer.Instance.Play (StoreMenu.Instance.buttonSound);

		currentSelection = index;

		StoreItemRow.Deselect ();
        InventoryItemRow.Deselect();
		
		for (int i = 0; i < tabs.Length; i++) {
			
			NGUITools.SetActive(tabs[i].section, i == index);
            if (i == index)
            {
                foreach (Transform child in tabs[i].section.transform)
                {
                    // Toggles the first child whose name contains "1". A child with no
                    // StoreItemRow is skipped by the empty catch, and the loop stops at the first
                    // match either way.
                    if (child.name.Contains("1"))
                    {
						try
						{
							child.GetComponent<StoreItemRow>().Toggle();
						}
						catch (System.Exception)
						{}
                        break;
                    }
                }
            }

			string spriteName = i == index ? activeTabSpriteNames[i] : inactiveTabSpriteNames[i];
			tabs[i].buttonSprite.spriteName = spriteName;
		}

		// Scrolls back to the start once the section content has changed.
		draggablePanel.ResetPosition ();
	}
}
