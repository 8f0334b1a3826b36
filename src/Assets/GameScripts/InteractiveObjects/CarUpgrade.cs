/*
 * Holds three integer choices for a car: upgrade, colour and skin. Each starts at zero.
 */
using UnityEngine;


public class CarUpgrade
{
	public int currentUpgrade=0;
	public int currentColor=0;
	public int currentSkin=0;
}
