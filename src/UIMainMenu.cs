/*
 * Main menu screen that shows the remove-ads button only while ads are enabled.
 */
using UnityEngine;

public class UIMainMenu : UIScreen {
	
	public GameObject removeAdsButton;
	
	void Start()
	{
		removeAdsButton.SetActive(DataManager.Data.showAds);
	}
	
	public override void Show (bool anim)
	{
		base.Show(anim);
	}
	
	public override void Hide (bool anim)
	{
		base.Hide (anim);
	}
}
