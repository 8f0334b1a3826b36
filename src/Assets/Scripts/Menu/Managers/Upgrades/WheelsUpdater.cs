/*
 * Each time the object is enabled, plays its animation frozen at the Suspension_Trucks clip's
 * midpoint.
 */
using UnityEngine;

public class WheelsUpdater : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.animation.Play();
        gameObject.animation["Suspension_Trucks"].speed = 0;
        // length / 10 * 5 is half the clip length, e.g. 2 seconds gives 1.
        gameObject.animation["Suspension_Trucks"].time = gameObject.animation["Suspension_Trucks"].length / 10 * 5;
    }
}
