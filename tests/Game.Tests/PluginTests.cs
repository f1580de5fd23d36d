using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PluginTests {

	static void Fresh() {
		EngineLoop.Reset();
		Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", Path.GetTempFileName());
	}

	[Fact]
	public void SavedPreferenceSurvivesRestartAndUnsavedReadsDefault() {
		Fresh();
		new PlayerPreferenceTransaction { key = "currentMoney" }.val = 250;
		new PlayerPreferenceArrayInt { key = "itemsLevel", defaultValue = -1 }[2] = 0;
		PrefManager.musicEnabled = false;
		PlayerPreferenceRoot.Reload();
		PlayerPreferenceArrayInt levels = new PlayerPreferenceArrayInt { key = "itemsLevel", defaultValue = -1 };
		Assert.Equal(250, new PlayerPreferenceTransaction { key = "currentMoney" }.val);
		Assert.Equal(0, levels[2]);
		Assert.False(PrefManager.musicEnabled);
		Assert.Equal(-1, levels[3]);
		Assert.True(PrefManager.soundEnabled);
		Assert.False(new PlayerPreferenceBool { key = "shopTutoPassed" }.val);
	}

	[Fact]
	public void SoundFinishRunsOnceAfterItsDelayAndLength() {
		Fresh();
		new GameObject("Sounds").AddComponent<SoundEventManager>();
		int finished = 0;
		SoundEventManager.I.Play(new RefAudioClip { name = "click", length = 0.3f }, () => finished++, 0.2f);
		for(int i = 0; i < 14; i++) EngineLoop.Frame(1 / 30f);
		Assert.Equal(0, finished);
		for(int i = 0; i < 10; i++) EngineLoop.Frame(1 / 30f);
		Assert.Equal(1, finished);
	}
}
