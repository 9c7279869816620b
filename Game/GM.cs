/*
 * Holds the shared point count and the started flag as static fields read and written by the other
 * scripts.
 */
using UnityEngine;

public class GM : MonoBehaviour {
	[System.NonSerialized]
	public static int Manos;
	[System.NonSerialized]
	public static bool Jugar;
}
