/*
 * Runs the game without a window: an optional first argument picks the platform, Frames.Load
 * builds the scene through BuildScene, and then each line of standard input drives one
 * Frames.Step. In each line, every "Touch" word counts as one began touch and every other word is
 * parsed as a KeyCode. After each frame the manager's number text and its last and best score
 * texts are printed with the character's position, but only when that text differs from the
 * previous frame's.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine host's part: builds the game's scene in code and runs one frame for each line of
/// standard input, whose words are the keys pressed in it (Space, R, Touch).
/// </summary>
public static class Host {
	static void Main(string[] args) {
		// Enum.Parse throws on any name that is not a RuntimePlatform member.
		if (args.Length > 0)
			Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
		Frames.Load(BuildScene);
		string shown = null, line;
		for (int frame = 1; (line = Console.ReadLine()) != null; frame++) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Any word other than Touch, Space or R makes Enum.Parse throw and ends the run.
			Frames.Step(words.Count(w => w == "Touch"), words.Where(w => w != "Touch").Select(Enum.Parse<KeyCode>).ToArray());
			// Looked up again on every frame because Application.LoadLevel rebuilds the scene with
			// new objects, so a reference kept from an earlier frame would belong to the discarded
			// scene.
			GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
			string texts = "\"" + gm.NumerosNM.text + "\" last: " + gm.ScoreC[0].text + " best: " + gm.ScoreC[1].text;
			// shown starts as null, so the first frame always prints.
			if (texts != shown) {
				Vector3 p = GameObject.Find("Jugador").transform.position;
				Console.WriteLine("frame " + frame + ": " + texts + " at (" + p.x + ", " + p.y + ")");
			}
			shown = texts;
		}
	}

	/// <summary>The game's scene, which Application.LoadLevel builds again.</summary>
	public static void BuildScene() {
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camara>();

		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.NumerosNM = Text("Numeros");
		gm.FondoBlanco = new GameObject("FondoBlanco").AddComponent<SpriteRenderer>();
		gm.FondoBlanco.color = new Color(1, 1, 1, 0);
		gm.ScoreC = new TextMesh[] { Text("Score"), Text("Best") };
		gm.SO = new GameObject[] { new GameObject("Title"), new GameObject("NoScore"), new GameObject("NoBest"), new GameObject("Hint"), new GameObject("Lost") };
		// While parented to the camera, the hint is moved by as much as the camera each time the
		// camera's position is set.
		gm.SO[3].transform.parent = camera.transform;
		// GameObject.Find skips inactive objects, and SendTriggers ignores their colliders.
		gm.SO[4].active = false;

		// Slot 0 is left null.
		new GameObject("Generador").AddComponent<Generador>().Objetos = new Transform[] {
			null, Prefab("Suelo", "Perdio", 170, 2), Prefab("ManoD", "Perdio", 10, 80), Prefab("Marcador", "GenerarMapa", 1, 300), Prefab("Detector", "ManoDetectora", 1, 300)
		};

		GameObject jugador = new GameObject("Jugador");
		jugador.transform.position = new Vector3(-20, 1, 0);
		Jugador j = jugador.AddComponent<Jugador>();
		j.Sprites = new Sprite[] { new Sprite { name = "Jugador" } };
		j.Sonidos = new AudioClip[] { new AudioClip { name = "Mano" }, new AudioClip { name = "Golpe" } };
		jugador.AddComponent<SpriteRenderer>();
		jugador.AddComponent<AudioSource>();
		// Boxes overlap when the distance between centres, doubled, is under the sum of sizes on
		// both axes; against the 170 by 2 ground, the y gap must be under 4.
		jugador.AddComponent<Collider2D>().size = new Vector2(6, 6);
	}

	static TextMesh Text(string name) {
		return new GameObject(name).AddComponent<TextMesh>();
	}

	/// <summary>
	/// Frames.Prefab takes the object back out of the scene, so Step drops its pending Eliminador
	/// without waking it. Only Instantiate clones, which re-add their behaviours, run and collide.
	/// </summary>
	static Transform Prefab(string name, string tag, float width, float height) {
		GameObject g = new GameObject(name) { tag = tag };
		g.AddComponent<Collider2D>().size = new Vector2(width, height);
		g.AddComponent<Eliminador>();
		Frames.Prefab(g);
		return g.transform;
	}
}
