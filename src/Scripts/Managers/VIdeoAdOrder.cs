/*
 * Pairs a video advertiser SDK value with an integer order position.
 */
using UnityEngine;

public class VIdeoAdOrder {

	public int order;
	public SuportedVIdeoAdsSKDs advertiser;
}
