/*
 * Keeps a shown flag and raises the completion event only on request.
 */
using UnityEngine;

public class LogoManager : MonoBehaviour, ILogo
{
	public event LogoAnimationComplete onLogoAnimationComplete;
	
	bool showLogo = false;
	public void TriggerLogoAnimationCompleteEvent()
	{
		if (onLogoAnimationComplete != null)
		{
			onLogoAnimationComplete();
		}	
	}
	
	public void ShowLogo()
	{
		DebugMessages.Write("Logo shown");
		showLogo=true;
	}
	
	public void DestroyLogo()
	{
		// Removes only this component, not its GameObject.
		Destroy(this);
	}
	
}
