/*
 * Destroys its object once it lies over 200 units behind the followed transform on x.
 */
using UnityEngine;

public class Eliminador : MonoBehaviour {
	
	void Update () {
		if(Camara.Objeto!=null){
		if(Camara.Objeto.position.x-200 > transform.position.x)
			Destroy(gameObject);

		}

	}

}
