/*
 * Tests that drive the example scene frame by frame through Frames.Step and check what the game
 * shows and saves: the title, starting by key or touch, movement, sections built at markers,
 * scoring, losing, reloading and the camera. The three lookups search the scene by name on every
 * use, because a reload replaces every object. Fresh gives each test a new scene without saved
 * scores, Steps runs idle or key-holding frames, and FlyTo steers the character through the hands.
 * The tests share static state, so Setup turns off parallel runs.
 */
using System.Linq;
using LibRENRABEX;
using UnityEngine;
using Xunit;

public class GameTests {
	static GameManager Manager { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
	static Jugador Player { get { return GameObject.Find("Jugador").GetComponent<Jugador>(); } }
	static Transform Camera { get { return GameObject.Find("Camera").transform; } }

	/// <summary>The example's scene with no saved scores; the game's own R clears what a test before left.</summary>
	static void Fresh() {
		Frames.Load(Host.BuildScene);
		Frames.Step(0, KeyCode.R);
		// Deleted after the R frame so that the game starts this test with no saved score or best.
		DTF.DeleteFile("data/score.TBM");
		DTF.DeleteFile("data/best.TBM");
	}

	static void Steps(int n, params KeyCode[] keys) {
		for (int i = 0; i < n; i++)
			Frames.Step(0, keys);
	}

	/// <summary>Plays until the character reaches x, jumping to keep to the middle of the next gap.</summary>
	static void FlyTo(float x) {
		while (Player.transform.position.x < x) {
			Vector3 p = Player.transform.position;
			// Hands whose x plus 8 is still ahead of the character, so a pair counts until the
			// character is 8 past it.
			GameObject[] ahead = Frames.scene.Where(g => g.name == "ManoD(Clone)" && g.transform.position.x + 8 > p.x).ToArray();
			float gap = 0;
			if (ahead.Length > 0) {
				float next = ahead.Min(g => g.transform.position.x);
				// The mean y of the nearest pair is the middle of its gap.
				gap = ahead.Where(g => g.transform.position.x == next).Average(g => g.transform.position.y);
			}
			// Jumps only when more than 3 below that middle; with a gap at 10, y of 6 jumps and y
			// of 8 waits.
			Frames.Step(0, p.y < gap - 3 ? new[] { KeyCode.Space } : new KeyCode[0]);
		}
	}

	[Fact]
	public void TheTitleInvitesToPlayBobsAndShowsTheSavedScores() {
		Fresh();
		// 30 frames is half a second at a deltaTime of 1/60.
		Steps(30);
		Assert.Equal("Tap to play!", Manager.NumerosNM.text);
		float y = Player.transform.position.y;
		Steps(20);
		Assert.InRange(Player.transform.position.y, 1, 2);
		Assert.NotEqual(y, Player.transform.position.y);
		Assert.Equal(-20, Player.transform.position.x);
		Assert.Single(Frames.scene, g => g.name == "Suelo(Clone)");
		Assert.DoesNotContain(Frames.scene, g => g.name == "ManoD(Clone)");
		// No scores yet: both marks show, and best is created as 0, which keeps its mark.
		Assert.True(Manager.SO[1].active && Manager.SO[2].active);
		Assert.Equal("0", DTF.LoadSingle64("data/best.TBM"));

		DTF.SaveSingle64("data/score.TBM", "4");
		DTF.SaveSingle64("data/best.TBM", "7");
		// Reloading without Fresh keeps the two files just saved, so the new scene must show 4 and
		// 7.
		Frames.Load(Host.BuildScene);
		// Awake and Start of the new behaviours only run inside a Step.
		Frames.Step(0);
		Assert.Equal(new[] { "4", "7" }, Manager.ScoreC.Select(t => t.text));
		Assert.False(Manager.SO[1].active || Manager.SO[2].active);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SpaceOrATouchStartsTheRun(bool touch) {
		Fresh();
		Steps(5);
		Transform title = Manager.SO[0].transform, hint = Manager.SO[3].transform;
		// Taken before the start, so later positions are measured against the title screen.
		float titleY = title.position.y, hintX = hint.position.x;
		Assert.False(GM.Jugar);
		if (touch)
			Frames.Step(1);
		else
			Frames.Step(0, KeyCode.Space);
		Assert.True(GM.Jugar);
		Steps(40);
		Assert.True(title.position.y < titleY - 50);
		Assert.Null(hint.parent);
		// With its parent cleared, the camera's moves no longer carry the hint, so it stays where
		// it was.
		Assert.Equal(hintX, hint.position.x);
		Assert.True(Camera.position.x > hintX + 15);
	}

	[Fact]
	public void TheCharacterMovesFallsJumpsTiltsAndStopsAtTheTop() {
		Fresh();
		Frames.Step(0, KeyCode.Space);
		Transform t = Player.transform;
		float x = t.position.x;
		Steps(30);
		// 30 frames give 15 units, that is 0.5 per frame or 30 per second.
		Assert.Equal(x + 15, t.position.x);
		float y = t.position.y;
		Steps(1);
		Assert.True(t.position.y < y);
		// The tilt follows G as it was before this frame's gravity.
		Assert.Equal(-90 * (Player.G - 20 * Time.deltaTime) / 17, t.eulerAngles.z, 3);
		Frames.Step(0, KeyCode.Space);
		y = t.position.y;
		Steps(1);
		Assert.True(t.position.y > y);
		// At the top, y goes back to 64 before each frame's move.
		Steps(120, KeyCode.Space);
		y = t.position.y;
		Steps(10, KeyCode.Space);
		Assert.Equal(y, t.position.y);
		Assert.InRange(y, 64, 65);
	}

	[Fact]
	public void CrossingAMarkerBuildsTheNextSectionWithThreePairsOfHands() {
		Fresh();
		Frames.Step(0, KeyCode.Space);
		// Flying past x = 1 crosses the first marker.
		FlyTo(1);
		Assert.Equal(2, Frames.scene.Count(g => g.name == "Suelo(Clone)"));
		GameObject[] hands = Frames.scene.Where(g => g.name == "ManoD(Clone)").ToArray();
		// Two hands at each of 164, 224 and 274.
		Assert.Equal(new float[] { 164, 164, 224, 224, 274, 274 }, hands.Select(g => g.transform.position.x));
		Assert.Equal(3, hands.Count(g => g.transform.eulerAngles.z == -180));
	}

	[Fact]
	public void CrossingADetectorScoresOne() {
		Fresh();
		Frames.Step(0, KeyCode.Space);
		string output = Setup.Output(() => FlyTo(1));
		Frames.Step(0);
		Assert.Equal(1, GM.Manos);
		Assert.Equal("1", Manager.NumerosNM.text);
		Assert.Contains("PlayOneShot: Mano", output);
	}

	[Fact]
	public void LosingOnTheGroundFlashesSavesKeepsAHigherBestAndReloadsAfterOneAndAHalfSeconds() {
		Fresh();
		// A best of 5 stays above the score of 1 this run reaches, so it must not be overwritten.
		DTF.SaveSingle64("data/best.TBM", "5");
		Frames.Step(0, KeyCode.Space);
		GameManager manager = Manager;
		while (!manager.Perdio1)
			Frames.Step(0);
		Assert.True(Player.PerdioSuelo);
		Assert.Equal(1, manager.FondoBlanco.color.a);
		Assert.False(manager.SO[3].active);
		Assert.True(manager.SO[4].active);
		Assert.Equal("1", DTF.LoadSingle64("data/score.TBM"));
		Assert.Equal("5", DTF.LoadSingle64("data/best.TBM"));
		// 89 frames after the losing frame, plus 2 more, bring the reload to about 90 frames,
		// which is 1.5 seconds at 1/60.
		Steps(89);
		Assert.Same(manager, Manager);
		Steps(2);
		Assert.NotSame(manager, Manager);
		// One frame so the rebuilt scene's behaviours wake.
		Frames.Step(0);
		Assert.Equal(new[] { "1", "5" }, Manager.ScoreC.Select(t => t.text));
		Assert.Equal("Tap to play!", Manager.NumerosNM.text);

		// With no ground in the way, a fall to -45 loses the same way.
		Frames.Step(0, KeyCode.Space);
		// Destroy only takes effect at the end of the next Step.
		Object.Destroy(GameObject.Find("Suelo(Clone)"));
		string output = Setup.Output(() => Steps(100));
		Assert.True(Manager.Perdio1);
		Assert.Contains("PlayOneShot: Golpe", output);
	}

	[Fact]
	public void LosingOnAHandKnocksBackSpinsAndSavesANewBest() {
		Fresh();
		// Holding Space climbs until the character hits a hand.
		while (!Manager.Perdio1)
			Frames.Step(0, KeyCode.Space);
		Assert.True(Player.PerdioMano);
		Transform t = Player.transform;
		float x = t.position.x, z = t.eulerAngles.z;
		Steps(10);
		// A knock back of 0.5 per frame, and a spin of 500 degrees per second, over 10 frames.
		Assert.Equal(x - 5, t.position.x);
		Assert.Equal(z + 10 * 500 * Time.deltaTime, t.eulerAngles.z, 2);
		// Fresh deleted the best, so the score of 3 is also saved as the new best.
		Assert.Equal("3", DTF.LoadSingle64("data/score.TBM"));
		Assert.Equal("3", DTF.LoadSingle64("data/best.TBM"));
	}

	[Fact]
	public void RRestartsInTheMiddleOfARun() {
		Fresh();
		Frames.Step(0, KeyCode.Space);
		FlyTo(1);
		Frames.Step(0, KeyCode.R);
		// The R reload happens at the end of the first frame, and the new scene wakes in this one.
		Frames.Step(0);
		Assert.Equal(0, GM.Manos);
		Assert.False(GM.Jugar);
		// 164 is the x where the first section's hands stand.
		Assert.Equal(164, Generador.x);
		Assert.Equal("Tap to play!", Manager.NumerosNM.text);
		Assert.Equal(-20, Player.transform.position.x);
	}

	[Fact]
	public void TheCameraFollowsUntilTheLossAndWhatIsFarBehindIsRemoved() {
		Fresh();
		Frames.Step(0, KeyCode.Space);
		FlyTo(210);
		// The camera's Update runs before the character's, so it is a frame behind.
		Assert.Equal(Player.transform.position.x - 0.5f, Camera.position.x);
		// Clones more than 200 behind the character are expected to be gone.
		Assert.DoesNotContain(Frames.scene, g => g.name.EndsWith("(Clone)") && g.transform.position.x < Player.transform.position.x - 200);
		Assert.Contains(Frames.scene, g => g.name == "Suelo(Clone)" && g.transform.position.x == 164);
		while (!Manager.Perdio1)
			Frames.Step(0, KeyCode.Space);
		float x = Camera.position.x;
		Steps(20);
		// After the loss the camera stays still while the knocked-back character moves behind it.
		Assert.Equal(x, Camera.position.x);
		Assert.True(Player.transform.position.x < x - 5);
	}
}
