/*
 * Spawns the level in chunks along x. Awake copies the inspector prefabs into the static array and
 * builds the first chunk; Jugador builds each later one on touching a trigger tagged GenerarMapa.
 * Each call places pieces from obj[1], obj[3] and obj[4] at the current x. Paired obstacles from
 * obj[2] are added only once play has started, so the first chunk built in Awake has none. x then
 * moves forward for the next call.
 */
using UnityEngine;

public class Generador : MonoBehaviour {
	[System.NonSerialized]
	public static Transform[] obj;
	[System.NonSerialized]
	public static int x;
	[System.NonSerialized]
	public static int ManosY;
	public Transform[] Objetos;
	[System.NonSerialized]
	public static int NM;


	public static void GenerarMapa(int time){
		if(time == 0){
			Transform objX = (Transform)Instantiate(obj[1],new Vector2(x,-45.5f), obj[1].rotation);
			if(GM.Jugar){
			// Each column (x, x+60, x+110) draws a fresh ManosY, truncated to 24 to 50. The lower
			// piece sits near -ManosY and a flipped upper piece sits 114, 116 or 120 units above
			// it; for example, ManosY 30 gives -38 and 76 in the first column.
			ManosY = (int)Random.Range(24.8f,50);
			Transform o1 = (Transform)Instantiate(obj[2],new Vector2(x,-ManosY - 8),obj[2].rotation);
			Transform o2 = (Transform)Instantiate(obj[2],new Vector2(x,-ManosY + 106),obj[2].rotation);
			ManosY = (int)Random.Range(24.8f,50);
			Transform o3 = (Transform)Instantiate(obj[2],new Vector2(x + 60,-ManosY),obj[2].rotation);
			Transform o4 = (Transform)Instantiate(obj[2],new Vector2(x + 60,-ManosY + 116),obj[2].rotation);
			ManosY = (int)Random.Range(24.8f,50);
			Transform o5 = (Transform)Instantiate(obj[2],new Vector2(x + 110,-ManosY + 8),obj[2].rotation);
			Transform o6 = (Transform)Instantiate(obj[2],new Vector2(x + 110,-ManosY + 128),obj[2].rotation);

			o2.eulerAngles=new Vector3(o2.eulerAngles.x,o2.eulerAngles.y,-180);
			o4.eulerAngles=new Vector3(o4.eulerAngles.x,o4.eulerAngles.y,-180);
			o6.eulerAngles=new Vector3(o6.eulerAngles.x,o6.eulerAngles.y,-180);
			}
			Transform o7 = (Transform)Instantiate(obj[3],new Vector2(x,0),obj[3].rotation);
			Transform o8 = (Transform)Instantiate(obj[4],new Vector2(x,0),obj[3].rotation);
			Transform o9 = (Transform)Instantiate(obj[4],new Vector2(x + 60,0),obj[3].rotation);
			Transform o10 = (Transform)Instantiate(obj[4],new Vector2(x + 110,0),obj[3].rotation);
		}else if(time == 1){}
		NM = NM + 1;
		// The sum is truncated each call, so chunks start at 0, 164, 328 rather than every 164.6.
		x = (int)(x + 164.6f);
	}

	void Awake () {
		// obj must be set before any GenerarMapa call, since both this first build and later
		// trigger calls read it.
		obj = Objetos;
		GenerarMapa(0);
	}

	void Update () {
	}
}
