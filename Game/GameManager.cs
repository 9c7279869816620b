/*
 * Runs the round: it shows the stored last and best scores, waits for a first tap or Space to set
 * the shared started flag, shows the count while playing, and on a loss flashes a white overlay,
 * saves the scores and reloads the scene after 1.5 seconds. Scores are kept as text in files
 * through LibRENRABEX.DTF. That library is initialized in Awake so it is ready before Start reads
 * the files.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public TextMesh NumerosNM;
	public SpriteRenderer FondoBlanco;
	public TextMesh[] ScoreC;
	public GameObject[] SO;
	public bool Perdio1;
	void Awake () {
    	LibRENRABEX.Program.Init();
	}

	void Start () {
		if(LibRENRABEX.DTF.FileExist("data/score.TBM")==true){
			ScoreC[0].text = LibRENRABEX.DTF.LoadSingle64("data/score.TBM");
			SO[1].active = false;
		}
		// A best of zero leaves SO[2] shown; a missing file is seeded with "0" so the comparison
		// in SaveScore can parse it.
		if(LibRENRABEX.DTF.FileExist("data/best.TBM")==true){
			if(int.Parse(LibRENRABEX.DTF.LoadSingle64("data/best.TBM")) > 0){
				ScoreC[1].text = LibRENRABEX.DTF.LoadSingle64("data/best.TBM");
				SO[2].active = false;
			}
		}else{
			LibRENRABEX.DTF.SaveSingle64("data/best.TBM","0");
		}
	}

	public void SaveScore(){
			LibRENRABEX.DTF.SaveSingle64("data/score.TBM",string.Empty + GM.Manos);
			// Best is rewritten only when the new count is strictly higher, so a tie keeps the old
			// file.
			if(LibRENRABEX.DTF.FileExist("data/best.TBM") && GM.Manos>int.Parse(LibRENRABEX.DTF.LoadSingle64("data/best.TBM")))
			LibRENRABEX.DTF.SaveSingle64("data/best.TBM",string.Empty + GM.Manos);
	}

	public void Reset(){
		Generador.x = 0;
		Generador.NM = 0;
		GM.Manos = 0;
		GM.Jugar = false;
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Perdio1 makes this run once per round, since Jugador can report a loss from both the height
	/// check and a trigger.
	/// </summary>
	public void Perdio(){
        if (!Perdio1) {
            FondoBlanco.color = new Color(FondoBlanco.color.r, FondoBlanco.color.g, FondoBlanco.color.b, 1);
            SO[3].gameObject.active = false;
            StartCoroutine(R());
            SaveScore();
            Perdio1 = true;
        }
	}

	IEnumerator R(){
		SO[4].active = true;
		yield return new WaitForSeconds(1.5f);
		Reset();
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.R)){
			Reset();
		}
		// Alpha decays toward 0 at 4 per second, so the full flash set in Perdio fades out in
		// about 0.25 s.
		FondoBlanco.color = new Color(FondoBlanco.color.r, FondoBlanco.color.g, FondoBlanco.color.b, Mathf.MoveTowards(FondoBlanco.color.a,0,4 * Time.deltaTime));
		// Only the first touch or Space starts play; after that GM.Jugar stays true until Reset
		// reloads the scene.
		if(GM.Jugar== false){
		for(int i = 0; i< Input.touchCount; i++){
			if(Input.GetTouch(i).phase == TouchPhase.Began){
				Generador.NM = 1;
				SO[3].transform.parent=null;
			    GM.Jugar = true;
			}	       
		}

		if(Input.GetKeyDown(KeyCode.Space)){
				Generador.NM = 1;
				SO[3].transform.parent=null;
		    		GM.Jugar = true;
		}

		}

		if(GM.Manos>0){
		NumerosNM.text = string.Empty + GM.Manos;
		}else if(GM.Jugar==true && Perdio1==false){
		NumerosNM.text = string.Empty;
			SO[0].transform.position = new Vector3(SO[0].transform.position.x,Mathf.Lerp(SO[0].transform.position.y,-100,2*Time.deltaTime),SO[0].transform.position.z);
		}else if(Perdio1==false){
			NumerosNM.text = "Tap to play!";
		}

	}
}
