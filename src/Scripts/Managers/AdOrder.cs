/*
 * Pairs an advertiser SDK value with an integer order position.
 */
using UnityEngine;

public class AdOrder
{
	public int order;
	public SuportedAdsSKDs advertiser;
}
