/*
 * Sets itself as the rate-my-app delegate when awakened, answers every request to show the dialog
 * with true, and overwrites the configured message in the pre-show callback.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RateMyAppAdvanced : MonoBehaviour, IRateMyAppDelegate 
{
	#region Unity Methods

	private void Awake ()
	{
		//explicitly set its delegate function
		NPBinding.Utility.RateMyApp.Delegate	= this;
	}
	#endregion

	#region IRateMyAppDelegate implementation

	public bool CanShowRateMyAppDialog ()
	{
		return true;
	}

	public void OnBeforeShowingRateMyAppDialog ()
	{
		NPSettings.Utility.RateMyApp.Message	= "My own localised message";

	}
	#endregion
}
