/*
 * Holds the zone colours and zone length that are set in the Inspector.
 */
using UnityEngine;

public class GROUND_zones : MonoBehaviour {

	public Color[] zone_color;
	public int zone_length = 5;
}
