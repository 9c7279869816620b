/*
 * Controls the player. Once play starts it moves right 0.5 units per frame, jumps on tap or Space
 * and falls under G, which grows toward 30; before that it bobs in place. It registers itself with
 * Camara, so the camera and Eliminador track it. Touching a collider tagged Perdio or dropping to
 * y -45 marks a loss and notifies GameManager once. A GenerarMapa trigger builds the next chunk
 * and a ManoDetectora trigger adds a point.
 */
using UnityEngine;

public class Jugador : MonoBehaviour {

	public float G;
	[System.NonSerialized]
	public static Transform ctransform;
	public bool Perdio;
	public bool PerdioMano;
	public bool PerdioSuelo;
	float n;
	int n2;
	public Sprite[] Sprites;
	public AudioClip[] Sonidos;

	bool saltoPendiente=true;

	public static Transform getTransform(){
		return ctransform;
	}
	void Start () {
		ctransform = transform;
		Camara.setObject(transform);
	}

	void Update () {
		if(Perdio == false && GM.Jugar==true){
		transform.position = new Vector3((transform.position.x + 0.5f),transform.position.y,transform.position.z);

		for(int i = 0; i< Input.touchCount; i++){
			if(Input.GetTouch(i).phase == TouchPhase.Began){
				Jump(9);
			}	       
		}
			if(Input.GetKeyDown(KeyCode.Space)){
				Jump (9);
			}

		// Tilt follows G: z is -90*G/17, so a fresh jump (G -9) gives about +47.6° and G 17 gives
		// -90°.
		transform.eulerAngles= new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,-90 * (G * 1/17));
		}else if(Perdio==false){
                        transform.position = new Vector3((transform.position.x + 0),transform.position.y,transform.position.z);
                        // Before play starts, y ping-pongs between 1 and 2.
                        transform.position = new Vector3(transform.position.x,1 + Mathf.PingPong(Time.time,1f),transform.position.z);			


		}


		if(GM.Jugar==true){
		if(transform.position.y >= 64){
			transform.position = new Vector3(transform.position.x,64,transform.position.z);
		}
		// Reaching y -45 counts as a loss like a collision, and the player is held at that height.
		if(transform.position.y <= -45){
			if(!Perdio){
				GameObject.Find("GameManager").SendMessage("Perdio");
				GetComponent<AudioSource>().PlayOneShot(Sonidos[1]);
			}
			Perdio = true;
			transform.position = new Vector3(transform.position.x,-45,transform.position.z);
		}
		// G rises 20 per second until it passes 30, and y drops by 5*G per second. A jump sets G
		// to -9, an upward speed of 45 that is gone after 0.45 s.
		if(G < 30)
		G += 20 * Time.deltaTime;
		if(PerdioSuelo == false)
		transform.position = new Vector3(transform.position.x,transform.position.y - 5*G * Time.deltaTime,transform.position.z);
		
		}
		if(Perdio==false){
		// The sprite advances once n passes 5, about every 1/30 s at 150 per second, and wraps at
		// Sprites.Length.
		n = n + 150 * Time.deltaTime;
		if(n > 5){
			n2++;
			n = 0;
		}
		if(n2 >= Sprites.Length){
			n2 = 0;
		}
		GetComponent<SpriteRenderer>().sprite = Sprites[n2];
		}else if(PerdioMano == true && PerdioSuelo == false){
			transform.position = new Vector3((transform.position.x - 0.5f),transform.position.y,transform.position.z);
			if(saltoPendiente){
				Jump(9);
				saltoPendiente = false;
			}
			transform.Rotate(0,0,500 * Time.deltaTime);
		}

	}
	
	public void Jump(float f){
		G = -f;
	}

	void OnTriggerEnter2D(Collider2D c) {
		if(c.GetComponent<Collider2D>().tag == "Perdio"){
			if(!Perdio){
				GameObject.Find("GameManager").SendMessage("Perdio");
                GetComponent<AudioSource>().PlayOneShot(Sonidos[1]);

            }
            // Perdio is set on every hit, but the message and sound fire only on the first one.
            Perdio = true;
			// Clone names choose how the loss plays out: obstacle pieces start the spin-off, and
			// the floor stops the fall.
			if(c.GetComponent<Collider2D>().name == "ManoD(Clone)" || c.GetComponent<Collider2D>().name == "ManoU(Clone)"){
				PerdioMano = true;

			}
			if(c.GetComponent<Collider2D>().name == "Suelo(Clone)"){
				PerdioSuelo = true;

			}

		}
		// Triggers reached after a loss build no more chunks and give no points.
		if(c.GetComponent<Collider2D>().tag == "GenerarMapa" && Perdio==false){
			Generador.GenerarMapa(0);

		}
		if(c.GetComponent<Collider2D>().tag == "ManoDetectora" && Perdio==false){
			GM.Manos = GM.Manos + 1;
                GetComponent<AudioSource>().PlayOneShot(Sonidos[0]);
		}

	}

}
