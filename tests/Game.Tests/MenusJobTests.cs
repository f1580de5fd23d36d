/*
 * Plays the Menus scene's flows from a fresh host start, sometimes with saved preferences given as
 * key=value lines. Each test sends timed waits, taps and key presses through Play. It then checks
 * screen visibility, whether a MenuButton2D is activated, the saved preference text, the engine
 * log and the sound loops. Active looks a button up by object name, so the named object must exist
 * at that moment.
 */
using UnityEngine;
using Xunit;
using static HostFixture;

// The Menus scene's jobs (issue 6, jobs 1-5 and 7), played through the host from a fresh start.
public class MenusJobTests
{
	static bool Active(string button) { return Get<MenuButton2D>(button).activated; }

	/// <summary>
	/// Play is not active 0.5 s in, while the intro runs, and becomes active after 3 s more. A tap
	/// on HomeUI at 0.3 s makes it active at once.
	/// </summary>
	[Fact]
	public void Launch_PlaysTheIntro_ThenHome_ATapSkipsIt()
	{
		HostSession s = Start();
		s.Play("wait 0.5");
		Assert.True(Get<HomeUI>("HomeUI").visible);
		Assert.False(Active("Play"));
		s.Play("wait 3");
		Assert.True(Active("Play") && Active("MoreGames") && Active("Newsletter"));
		Assert.Contains(SoundManager.Instance.musicMenus, SoundEventManager.I.loops);
		// The first launch saves firstSignIn=0.
		Assert.Contains("firstSignIn=0", Saved());

		s = Start();
		s.Play("wait 0.3;tap HomeUI");
		Assert.True(Logged("track home/shortcut_intro"));
		Assert.True(Active("Play"));
	}

	[Fact]
	public void Settings_TogglesMusicAndSound_Policy_Back()
	{
		HostSession s = Start();
		// The settings screen needs 2.5 s to open before its Music button can be tapped.
		s.Play("wait 3;tap Settings;wait 2.5;tap Music");
		SettingsUI settings = SettingsUI.Instance;
		Assert.True(settings.visible);
		// Turning music off saves musicEnabled=0, shows the second music sprite and removes every
		// loop, the menu music included.
		Assert.Contains("musicEnabled=0", Saved());
		Assert.Same(settings.musicSprites[1], settings.musicIcon.sprite);
		Assert.Empty(SoundEventManager.I.loops);
		// A second Music tap saves musicEnabled=1 and starts the menu music again.
		s.Play("tap Music;tap Sound;tap Policy");
		Assert.Contains("musicEnabled=1", Saved());
		Assert.Contains("soundEnabled=0", Saved());
		Assert.Contains(SoundManager.Instance.musicMenus, SoundEventManager.I.loops);
		// Tapping Policy logs an OpenURL call for the privacy page.
		Assert.True(Logged("OpenURL http://www.studio.example/privacypolicy/"));
		// Back plus 2.5 s closes settings and activates Play on the home screen again.
		s.Play("tap Back;wait 2.5");
		Assert.False(settings.visible);
		Assert.True(Active("Play"));
	}

	[Fact]
	public void BackOnHome_OpensQuit_NoReturns_OtherGames_YesEnds()
	{
		HostSession s = Start();
		// Escape on the home screen opens the quit screen once 2.5 s have passed.
		s.Play("wait 3;key escape;wait 2.5");
		Assert.True(QuitUI.Instance.visible);
		s.Play("tap OtherGames;wait 1");
		Assert.True(Logged("showOtherGames"));
		s.Play("tap No;wait 2.5");
		Assert.True(Active("Play"));
		// No returns home, and Yes ends the host session within 3 s.
		s.Play("key escape;wait 2.5;tap Yes;wait 3");
		Assert.True(s.ended);
	}

	[Fact]
	public void SocialPopup_SignsOutAndIn_Achievements_Leaderboard_Close()
	{
		HostSession s = Start();
		s.Play("wait 3;tap Social;wait 1");
		HomeUI home = HomeUI.Instance;
		Assert.True(home.socialPopup.visible && !Active("Play"));
		// Sprite 0 shows signed in and sprite 1 signed out, so the first Connect tap signs out and
		// deactivates Achievements.
		Assert.Same(home.socialSprites[0], home.socialIcon.sprite);
		s.Play("tap Connect");
		Assert.Same(home.socialSprites[1], home.socialIcon.sprite);
		Assert.Equal("Sign in", home.socialPopup.connectLabel.text);
		Assert.False(Active("Achievements"));
		// The second Connect tap signs in again before Achievements and Leaderboard are tapped.
		s.Play("tap Connect;tap Achievements;tap Leaderboard;wait 1");
		Assert.Same(home.socialSprites[0], home.socialIcon.sprite);
		Assert.True(Logged("showAchievements") && Logged("Leaderboards.show leaderboard_days"));
		s.Play("tap Close;wait 1");
		Assert.False(home.socialPopup.visible);
		Assert.True(Active("Play"));

		// Signed out, the scene loaded again, signed in there: the first home hears nothing of it.
		s.Play("tap Social;wait 1;tap Connect;tap Close;wait 1");
		// Reloading Menus creates a new HomeUI.Instance, and the old one is still held in home.
		EngineLoop.LoadScene("Menus");
		s.Play("wait 3;tap Social;wait 1;tap Connect");
		// The new home shows signed in after its Connect tap, while the old home keeps the
		// signed-out sprite it showed when the scene was left.
		Assert.Same(HomeUI.Instance.socialSprites[0], HomeUI.Instance.socialIcon.sprite);
		Assert.Same(home.socialSprites[1], home.socialIcon.sprite);
	}

	[Fact]
	public void MoreGames_AppOfTheDay_Facebook_Share_Newsletter()
	{
		HostSession s = Start();
		// The five buttons are tapped back to back, and only one wait of 1.5 s follows before the
		// log is read.
		s.Play("wait 3;tap MoreGames;tap AppOfTheDay;tap Facebook;tap Share;tap Newsletter;wait 1.5");
		Assert.True(Logged("showMoreGames") && Logged("submitAchievement moreGames"));
		Assert.True(Logged("Clicked"));
		Assert.True(Logged("showFacebook FACEBOOK_PAGE_ID"));
		Assert.Contains(EngineLoop.log, l => l.StartsWith("share I'm baking cupcakes in the cupcake game!"));
		Assert.True(Logged("OpenURL http://m.newsletter.example/redir.aspx?quid=nl&os=Android&source=Cupcakes"));
	}

	[Fact]
	public void PlayAfterAWonDay_LevelSelector_Shop_Reset_Back_StartADay()
	{
		// Saved as top day 2 with three stars on day 1, so Day#1's label shows three stars and a
		// Day#2 button exists.
		HostSession s = Start("topDayPlayed=2\ndaysMaxStars.1=3\nshopTutoPassed=1\n");
		s.Play("wait 3;tap Play;wait 2.5");
		Assert.True(LevelSelectorTest.Instance.visible);
		Assert.Equal("Day 1 ***", Get<MenuButton2D>("Day#1").label.text);
		Assert.NotNull(Get<MenuButton2D>("Day#2"));
		// Answering no to the reset keeps topDayPlayed=2 in the saved preferences.
		s.Play("tap ResetGame;wait 1;tap ResetNo;wait 1");
		Assert.Contains("topDayPlayed=2", Saved());
		s.Play("tap LevelShop;wait 2.5");
		Assert.True(ShopUI.Instance.visible);
		s.Play("tap ShopBack;wait 2.5");
		Assert.True(LevelSelectorTest.Instance.visible && Active("LevelBack"));
		// Tapping a day sets currentDay to that day and loads the game UI.
		s.Play("tap Day#2;wait 2.5");
		Assert.Equal(2, GameManager.currentDay);
		Assert.NotNull(GameUI.Instance);

		s = Start("topDayPlayed=2\ncurrentMoney=500\ndaysMaxStars.1=2\nitemsLevel.9=2\nshopTutoPassed=1\ncupcakesBaked=7\n");
		// The in-memory item level is set to match the saved one, so the check after the reset
		// shows whether the reset clears memory as well as the saved preferences.
		ItemsManager.itemsLevel[(int)Item.Type.Cream01] = 2;
		s.Play("wait 3;tap Play;wait 2.5;tap ResetGame;wait 1;tap ResetYes;wait 1");
		PrefManager pm = PrefManager.Instance;
		// After the reset, money, top day, day 1 stars and cupcakes baked are 0, Cream01's level
		// is -1, and the shop tutorial is marked not passed.
		Assert.Equal(new[] { 0, 0, 0, -1, 0 }, new[] { pm.totalMoney, pm.maxPlayedDay, pm.getDayStars(1), pm.getItemLevel(Item.Type.Cream01), pm.cupcakesBaked.val });
		Assert.False(pm.shopTutoPassed.val);
		// The shop reads the in-memory levels too.
		Assert.Equal(-1, ItemsManager.itemsLevel[(int)Item.Type.Cream01]);
		// Base02 reads 0 while Cream01 reads -1, so the reset does not give every item the same
		// level.
		Assert.Equal(0, ItemsManager.itemsLevel[(int)Item.Type.Base02]);
		// With no day played, the selector lists no Day#1 button.
		Assert.Null(Get<MenuButton2D>("Day#1"));
		s.Play("tap LevelBack;wait 2.5");
		Assert.True(Get<HomeUI>("HomeUI").visible && Active("Play"));
	}
}
