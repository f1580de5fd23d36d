/*
 * Checks tween timing and callbacks, manual tween controllers, the fader, how several UI
 * components hand back what they are given, the level selector's last day, the tutorial arrow,
 * clearing preferences on start, and the new-item screen's saves. Fresh resets the engine loop and
 * points preferences at an empty temp file. Tween builds a 0.1 s TweenFloat that calls the action
 * it is given. The host-based tests use HostFixture.Start instead.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tween rules the callback chains rest on, the level selector and its reset, the new-item screen (issue 4),
// the UI components of issue 16.
public class UiTests {

	/// <summary>
	/// Each frame is 1/30 s, so a 0.1 s tween needs about 3 frames and Run(10) always lets it
	/// finish.
	/// </summary>
	static void Run(int frames) { for(int i = 0; i < frames; i++) EngineLoop.Frame(1 / 30f); }

	static void Fresh() {
		EngineLoop.Reset();
		Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", Path.GetTempFileName());
	}

	static TweenFloat Tween(Action onFinish) {
		TweenFloat t = new GameObject("t").AddComponent<TweenFloat>();
		t.duration = 0.1f;
		t.onFinish += () => onFinish();
		return t;
	}

	static bool Shown(string name) { return HostSession.Find(name) != null; }

	[Fact]
	public void RunRaisesOnFinishOnceEachWayAndSetToRaisesNothing() {
		Fresh();
		int finishes = 0, finishedId = -1;
		TweenFloat t = Tween(() => finishes++);
		t.id = 4;
		t.onFinishId += id => finishedId = id;
		// A full forward run raises onFinish and onFinishId once each, with id 4, and ends at
		// value 1 and no longer running.
		t.playForward();
		Run(10);
		Assert.Equal(1, finishes);
		Assert.Equal(4, finishedId);
		Assert.Equal(1f, t.value);
		Assert.False(t.isRunning());

		// A replay from the end it goes to is a full run.
		t.playForward();
		// One frame into the replay the value is below 0.5, so the replay restarted from 0 instead
		// of staying at the end.
		Run(1);
		Assert.True(t.value < 0.5f);
		Run(10);
		Assert.Equal(2, finishes);

		// Jumping to the start or the end raises no finish.
		t.setToStart();
		t.setToEnd();
		Run(3);
		Assert.Equal(2, finishes);
		t.playBackward();
		Run(1);
		// One frame back from the end, the value is between 0.5 and 0.9.
		Assert.InRange(t.value, 0.5f, 0.9f);
		Run(10);
		Assert.Equal(3, finishes);
		Assert.Equal(0f, t.value);
	}

	[Fact]
	public void DelayPauseResumeAndStop() {
		Fresh();
		int finishes = 0;
		TweenFloat t = Tween(() => finishes++);
		t.resume(); // an idle tween stays idle
		Run(1);
		Assert.False(t.isRunning());

		// A 0.2 s delay is 6 frames, so after 5 frames the value has not moved.
		t.delay = 0.2f;
		t.playForward();
		Run(5);
		Assert.Equal(0f, t.value);
		// A paused tween still reports running, and its value holds through 20 frames.
		t.pause();
		Run(20);
		Assert.True(t.isRunning());
		Assert.Equal(0f, t.value);
		// Ten frames, about 0.33 s, cover the 1/30 s of delay left and the 0.1 s run.
		t.resume();
		Run(10);
		Assert.Equal(1f, t.value);
		Assert.Equal(1, finishes);

		t.delay = 0;
		t.playBackward();
		Run(1);
		// Stop freezes the value where it is and raises no finish.
		t.stop();
		float stopped = t.value;
		Run(10);
		Assert.Equal(stopped, t.value);
		Assert.Equal(1, finishes);
	}

	// A manual controller sets and reports each of its groups; a fader runs for the duration it is given.
	[Fact]
	public void ManualControllerActsOnEveryGroup_FaderRunsForTheGivenDuration() {
		Fresh();
		TweenFloat a = Tween(() => { }), b = Tween(() => { });
		GameObject go = new GameObject("c");
		go.SetActive(false);
		// The controller is added on an inactive object, so its groups are assigned before its
		// wake-up code runs.
		TweenControllerUI c = go.AddComponent<TweenControllerUI>();
		c.automaticController = false;
		c.animations = new[] { new TweenGroup { name = "a", tweens = new TweenUI[] { a } }, new TweenGroup { name = "b", tweens = new TweenUI[] { b } } };
		go.SetActive(true);
		// setToEnd and setToStart apply to every group: b reaches 1 and a returns to 0.
		c.setToEnd();
		Assert.Equal(1f, b.value);
		c.setToStart();
		Assert.Equal(0f, a.value);
		// Only group b is played, and the controller reports running until it finishes.
		c.playForward("b");
		Assert.True(c.isRunning());
		Run(10);
		Assert.False(c.isRunning());

		GameObject f = new GameObject("fader");
		f.SetActive(false);
		f.AddComponent<TextureUI>();
		Fader fader = f.AddComponent<Fader>();
		f.SetActive(true);
		// Thirty frames are 1 s of the 2 s fade from 0 to 1, so the factor is about halfway.
		fader.fade(0, 1, 2);
		Run(30);
		Assert.InRange(fader.factor, 0.45f, 0.55f);
	}

	// What a component is given it gives back, and a resized grid fills its new size.
	[Fact]
	public void ComponentsGiveBackWhatTheyAreGiven_AResizedGridFillsItsSize() {
		Fresh();
		TransformUI t = new GameObject("t").AddComponent<TransformUI>();
		t.rotation = 90;
		// The rotation comes back equal to the value given, to 3 decimals.
		Assert.Equal(90f, t.rotation, 3);

		RawImage2D raw = new GameObject("raw").AddComponent<RawImage2D>();
		raw.color = Color.black;
		// A black color set on the RawImage2D reaches the RawImage on the same object.
		Assert.Equal(0f, raw.GetComponent<UnityEngine.UI.RawImage>().color.r);

		GameObject go = new GameObject("tiles");
		go.SetActive(false);
		TileGridUI tiles = go.AddComponent<TileGridUI>();
		TextureUI texture = go.AddComponent<TextureUI>();
		// Alpha is set before activation, and after activation it shows in each component's color.
		tiles._alpha = texture._alpha = 0.5f;
		go.SetActive(true);
		Assert.Equal(0.5f, tiles.color.a);
		Assert.Equal(0.5f, texture.color.a);

		GridUI grid = new GameObject("grid").AddComponent<GridUI>();
		grid.cell[5].uvRect = new Vector4(0.1f, 0.2f, 0.3f, 0.4f);
		Vector4 uv = grid.cell[5].uvRect;
		Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.4f }, new[] { uv.x, uv.y, uv.z, uv.w });
		// Resizing to 512 by 256 rebuilds the mesh. Its last vertex lands at half the size, (256,
		// 128).
		grid.size = new Vector2(512, 256);
		Vector3[] v = grid.GetComponent<MeshFilter>().sharedMesh.vertices;
		// The last cell's top-right corner, at the grid's top-right.
		Assert.Equal(new[] { 256f, 128f }, new[] { v[v.Length - 1].x, v[v.Length - 1].y });
	}

	[Fact]
	public void SelectorListsNoDayPastTheLast() {
		HostSession host = HostFixture.Start("topDayPlayed=9\n");
		// dayMax is lowered after Start and before Play is tapped. With topDayPlayed 9, Day#3 is
		// listed and Day#4 is not.
		GameManager.Instance.dayMax = 4;
		host.Play("wait 3;tap Play;wait 2.5");
		Assert.True(Shown("Day#3"));
		Assert.False(Shown("Day#4"));
	}

	[Fact]
	public void ArrowShownWhileFadingOutStaysShown() {
		Fresh();
		GameObject go = new GameObject("arrow");
		go.AddComponent<UnityEngine.UI.Image>();
		TutoArrow a = go.AddComponent<TutoArrow>();
		a.tweenAlpha = go.AddComponent<TweenAlphaUI>();
		// The arrow is shown, hidden, and shown again 10 frames into its fade-out, and it is still
		// visible after 60 more frames.
		a.show();
		Run(40);
		a.hide();
		Run(10);
		a.show();
		Run(60);
		Assert.True(a.visible);
	}

	[Fact]
	public void ClearDatasOnStartResetsInAwake() {
		Fresh();
		// topDayPlayed is saved as 5 before any PrefManager exists.
		new PlayerPreference { key = "topDayPlayed" }.val = 5;
		new GameObject("gm").AddComponent<GameManager>();
		GameObject go = new GameObject("pm");
		go.SetActive(false);
		// The PrefManager is kept inactive, so clearDatasOnStart and its preference fields are set
		// before its wake-up code runs.
		PrefManager pm = go.AddComponent<PrefManager>();
		pm.clearDatasOnStart = true;
		// Each public PlayerPreferenceRoot field gets a new instance of its own field type, keyed
		// by the field's name.
		foreach(var f in typeof(PrefManager).GetFields().Where(f => typeof(PlayerPreferenceRoot).IsAssignableFrom(f.FieldType))) {
			PlayerPreferenceRoot p = (PlayerPreferenceRoot)Activator.CreateInstance(f.FieldType);
			p.key = f.Name;
			f.SetValue(pm, p);
		}
		// Activation runs the wake-up code, which clears the data, so maxPlayedDay reads 0 despite
		// the saved 5.
		go.SetActive(true);
		Assert.Equal(0, pm.maxPlayedDay);
	}

	[Fact]
	public void NewItemScreenSavesAnUnownedItemAtLevelZeroAndKeepsAnOwnedOne() {
		HostSession host = HostFixture.Start("itemsLevel.12=3\n");
		GameManager.currentDay = 1;
		EngineLoop.LoadScene("Game");
		// One frame lets the Game scene's objects start before the new-item screen is used.
		host.Frames(1);
		PrefManager pm = PrefManager.Instance;
		// The screen is shown once for day 2 and once for day 5.
		foreach(int day in new[] { 2, 5 }) {
			GameManager.currentDay = day;
			NewItemUI.Instance.show(false);
		}
		// The unowned Cream01 is saved at level 0, and Flakes01 keeps its saved level of 3.
		Assert.Equal(0, pm.getItemLevel(Item.Type.Cream01));
		Assert.Equal(3, pm.getItemLevel(Item.Type.Flakes01));
	}
}
