using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tween rules the callback chains rest on, the level selector and its reset, the new-item screen (issue 4).
public class UiTests {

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
		t.playForward();
		Run(10);
		Assert.Equal(1, finishes);
		Assert.Equal(4, finishedId);
		Assert.Equal(1f, t.value);
		Assert.False(t.isRunning());

		// A replay from the end it goes to is a full run.
		t.playForward();
		Run(1);
		Assert.True(t.value < 0.5f);
		Run(10);
		Assert.Equal(2, finishes);

		t.setToStart();
		t.setToEnd();
		Run(3);
		Assert.Equal(2, finishes);
		t.playBackward();
		Run(1);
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

		t.delay = 0.2f;
		t.playForward();
		Run(5);
		Assert.Equal(0f, t.value);
		t.pause();
		Run(20);
		Assert.True(t.isRunning());
		Assert.Equal(0f, t.value);
		t.resume();
		Run(10);
		Assert.Equal(1f, t.value);
		Assert.Equal(1, finishes);

		t.delay = 0;
		t.playBackward();
		Run(1);
		t.stop();
		float stopped = t.value;
		Run(10);
		Assert.Equal(stopped, t.value);
		Assert.Equal(1, finishes);
	}

	[Fact]
	public void SelectorListsNoDayPastTheLast() {
		HostSession host = HostFixture.Start("topDayPlayed=9\n");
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
		new PlayerPreference { key = "topDayPlayed" }.val = 5;
		new GameObject("gm").AddComponent<GameManager>();
		GameObject go = new GameObject("pm");
		go.SetActive(false);
		PrefManager pm = go.AddComponent<PrefManager>();
		pm.clearDatasOnStart = true;
		foreach(var f in typeof(PrefManager).GetFields().Where(f => typeof(PlayerPreferenceRoot).IsAssignableFrom(f.FieldType))) {
			PlayerPreferenceRoot p = (PlayerPreferenceRoot)Activator.CreateInstance(f.FieldType);
			p.key = f.Name;
			f.SetValue(pm, p);
		}
		go.SetActive(true);
		Assert.Equal(0, pm.maxPlayedDay);
	}

	[Fact]
	public void NewItemScreenSavesAnUnownedItemAtLevelZeroAndKeepsAnOwnedOne() {
		HostSession host = HostFixture.Start("itemsLevel.12=3\n");
		GameManager.currentDay = 1;
		EngineLoop.LoadScene("Game");
		host.Frames(1);
		PrefManager pm = PrefManager.Instance;
		foreach(int day in new[] { 2, 5 }) {
			GameManager.currentDay = day;
			NewItemUI.Instance.show(false);
		}
		Assert.Equal(0, pm.getItemLevel(Item.Type.Cream01));
		Assert.Equal(3, pm.getItemLevel(Item.Type.Flakes01));
	}
}
