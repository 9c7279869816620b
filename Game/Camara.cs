/*
 * Makes the camera follow the registered transform along x only, keeping its own height and depth,
 * until the game manager records a loss.
 */
using UnityEngine;

public class Camara : MonoBehaviour {
	[System.NonSerialized]
	public static Transform Objeto;
	
	public static void setObject(Transform t){
		Objeto = t;
	}

	void Update () {
		if(Objeto!= null && GameObject.Find("GameManager").GetComponent<GameManager>().Perdio1 == false)
		transform.position = new Vector3(Objeto.position.x, transform.position.y, transform.position.z);
	}
}
