// Part of the host, a stand-in that plays Unity's part for the game (scenes, frames, input); not the game's code.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using H = Build;
using T = MenuButton2D.Types;

// The "Menus" scene as the editor would hold it. Objects are woken in creation order, so parts
// whose Awake others read are created first and parented afterwards.
public static class MenusScene
{
	public static void Build()
	{
		H.Common(false);
		Persistent();

		Home();
		// Both icons exist before SettingsUI, so they wake first and are handed in as parts to be
		// parented under it; the same references are then stored in the stage's icon fields.
		Image2D music = Icon("MusicIcon"), sound = Icon("SoundIcon");
		SettingsUI settings = Stage<SettingsUI>("SettingsUI", Background.BGTypes.Settings, new Component[] { music, sound },
			B("Music", T.Music, "btn_music"), B("Sound", T.Sound, "btn_sound"), B("Policy", T.Policy, "btn_policy"), B("Back", T.Back, "btn_back"));
		settings.musicIcon = music;
		settings.soundIcon = sound;
		settings.musicSprites = H.Named("music on", "music off");
		settings.soundSprites = H.Named("sound on", "sound off");
		// The label is only a part, so it is parented but left out of the stage's buttons; only
		// Yes, No and OtherGames reach QuitUI's handler.
		Stage<QuitUI>("QuitUI", Background.BGTypes.Quit, new Component[] { H.Label("QuitText", null, "Do you really want to quit?") },
			B("Yes", T.Yes, "btn_yes"), B("No", T.No, "btn_no"), B("OtherGames", T.OtherGames, "btn_othergames"));
		LevelSelector();
	}

	// GameManager, PrefManager and the plugins' stand-ins keep themselves across loads.
	static void Persistent()
	{
		GameManager gm = H.Go("GameManager").AddComponent<GameManager>();
		gm.maxCustomers = new[] { 1, 4, 10, 20 };
		PrefManager pm = H.Go("PrefManager").AddComponent<PrefManager>();
		pm.currentMoney = new PlayerPreferenceTransaction { key = "currentMoney" };
		pm.topDayPlayed = new PlayerPreference { key = "topDayPlayed" };
		pm.cupcakesBaked = new PlayerPreference { key = "cupcakesBaked" };
		pm.cupcakeTrashed = new PlayerPreference { key = "cupcakeTrashed" };
		pm.myFirstCupcake = new PlayerPreference { key = "myFirstCupcake" };
		pm.superStars = new PlayerPreference { key = "superStars" };
		pm.shopTutoPassed = new PlayerPreferenceBool { key = "shopTutoPassed" };
		// Only itemsLevel gets a default of -1, so an unset entry reads differently from level 0,
		// which NewItemUI.show writes for a newly unlocked item.
		pm.itemsLevel = new PlayerPreferenceArrayInt { key = "itemsLevel", defaultValue = -1 };
		pm.daysMaxScore = new PlayerPreferenceArrayInt { key = "daysMaxScore" };
		pm.daysMaxStars = new PlayerPreferenceArrayInt { key = "daysMaxStars" };
		H.Go("UnityAdsManager").AddComponent<UnityAdsManager>();
		H.Go("ScriptManager").AddComponent<ScriptManager>();
		H.Go("PluginScript").AddComponent<PluginScript>();
		H.Go("AppOfTheDayU5").AddComponent<AppOfTheDayU5>();
		H.Go("VideoReward").AddComponent<VideoReward>();
		H.Go("SoundEventManager").AddComponent<SoundEventManager>();
		// AchievementsManager keeps its first instance across loads and destroys any later copy in
		// its Awake, so building this scene again leaves a single one.
		H.Go("AchievementsManager").AddComponent<AchievementsManager>();
	}

	static HomeUI Home()
	{
		// Parts first (their Awake runs before HomeUI's), the stage last, then parenting and wiring.
		Image2D front = Icon("FrontBar"), back = Icon("BackBar");
		// The bar is added after both icons so they wake first; SetParent then moves them under
		// it.
		HorizontalBar bar = H.Ui("HorizontalBar").AddComponent<HorizontalBar>();
		bar.frontBar = front;
		bar.backBar = back;
		bar.frontBar.transform.SetParent(bar.transform);
		bar.backBar.transform.SetParent(bar.transform);
		Tween<TweenPositionUI>(bar.gameObject, 0.5f);
		TweenControllerUI barAnim = bar.gameObject.AddComponent<TweenControllerUI>();

		HomeLogo logo = H.Ui("Logo").AddComponent<HomeLogo>();
		logo.gameObject.AddComponent<Image>();
		logo.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
		TweenScaleUI intro = Tween<TweenScaleUI>(logo.gameObject, 1f);
		// From 0 to the tween's own end over 1 second, so the logo grows in from nothing.
		intro.xFrom = intro.yFrom = 0;
		logo.finalScale = Tween<TweenScaleUI>(logo.gameObject, 0.5f);
		logo.finalScale.globalScaling = true;
		logo.finalPosition = Tween<TweenPositionUI>(logo.gameObject, 0.5f);
		TweenControllerUI logoAnim = logo.gameObject.AddComponent<TweenControllerUI>();
		// With automaticController off, two named groups exist: "intro" plays the growing scale,
		// and "final" plays the second scale and the position together; HomeUI receives this
		// controller as its logo.
		logoAnim.automaticController = false;
		logoAnim.animations = new[] { H.Group("intro", intro), H.Group("final", logo.finalScale, logo.finalPosition) };

		HomePinup pinup = H.Ui("Pinup").AddComponent<HomePinup>();
		pinup.gameObject.AddComponent<Image>();
		pinup.finalPosition = Tween<TweenPositionUI>(pinup.gameObject, 0.5f);
		// Only the start is set, at 600 units left; HomeUI receives just this tween, not the
		// HomePinup.
		pinup.finalPosition.from = new Vector2(-600, 0);

		PlayButton play = Animated<PlayButton>("Play", T.Play, "btn_play", new Vector2(0, -40));
		// The extra Image2D is added through the callback, after the tweens and controller but
		// before MoreGamesButton, so it wakes first as well.
		MoreGamesButton more = Animated<MoreGamesButton>("MoreGames", T.MoreGames, "btn_moregames", new Vector2(-130, -150), go => go.AddComponent<Image2D>());
		more.tweenPosition = more.GetComponent<TweenPositionUI>();

		AnimatedButton2D[] opts = {
			Animated<AnimatedButton2D>("Social", T.Social, "btn_social", new Vector2(0, -200)),
			Animated<AnimatedButton2D>("AppOfTheDay", T.AppOfTheDay, "btn_appoftheday", new Vector2(0, -200)),
			Animated<AnimatedButton2D>("Settings", T.Settings, "btn_settings", new Vector2(0, -200)),
			Animated<AnimatedButton2D>("Facebook", T.Facebook, "btn_facebook", new Vector2(0, -200)),
			Animated<AnimatedButton2D>("Share", T.Share, "btn_share", new Vector2(0, -200)),
			Animated<AnimatedButton2D>("Newsletter", T.Newsletter, "btn_newsletter", new Vector2(0, -200)) };
		// Staggered starts: Social at 0 s, AppOfTheDay at 0.1 s, and so on to Newsletter at 0.5 s.
		for (int i = 0; i < opts.Length; i++) opts[i].GetComponent<TweenPositionUI>().delay = 0.1f * i;
		// The icon is made a child of opts[0], the Social button, and is not in the list parented
		// at 118; HomeUI gets it with socialSprites.
		Image socialIcon = H.Ui("SocialIcon", opts[0].transform).AddComponent<Image>();
		// Created after all six buttons, so they wake before it; they are moved under it
		// afterwards.
		OptionButtons options = H.Ui("Options").AddComponent<OptionButtons>();
		options.buttons = opts;
		foreach (AnimatedButton2D b in opts) b.transform.SetParent(options.transform);

		// Built before HomeUI, so the popup has already hidden itself when HomeUI wakes.
		SocialPopup social = SocialPopupPanel();

		HomeUI home = H.Ui("HomeUI").AddComponent<HomeUI>();
		home.background = Background.BGTypes.Home;
		home.horizontalBar = barAnim;
		home.logo = logoAnim;
		home.pinup = pinup.finalPosition;
		home.playBtn = play;
		home.moreGamesBtn = more;
		home.options = options;
		home.halloweenToile = H.Ui("HalloweenToile", home.transform);
		home.socialPopup = social;
		home.socialIcon = socialIcon;
		home.socialSprites = H.Named("signed in", "signed out");
		home.showPinup = true;
		// Eight buttons: Play, MoreGames and the six options; the social popup's buttons are wired
		// to home separately on the next lines but are not in this array.
		home.buttons = new MenuButton2D[] { play, more, opts[0], opts[1], opts[2], opts[3], opts[4], opts[5] };
		foreach (Component c in new Component[] { bar, logo, pinup, play, more, options, social }) c.transform.SetParent(home.transform);
		H.Wire(home, home.buttons);
		H.Wire(home, social.buttons);
		return home;
	}

	static SocialPopup SocialPopupPanel()
	{
		SocialPopup p = Popup<SocialPopup>("SocialPopup", null, B("Connect", T.Connect, "res_signin"),
			B("Achievements", T.Achievements, "btn_achievements"), B("Leaderboard", T.Leaderboard, "btn_leaderboard"), B("Close", T.Close, "btn_close"));
		// OfType keeps the order of the parts, so buttons[0] is Connect, [1] Achievements and [2]
		// Leaderboard.
		p.connectLabel = p.buttons[0].GetComponentInChildren<Text>();
		p.achievements = p.buttons[1];
		p.leaderboard = p.buttons[2];
		return p;
	}

	// Its parts are made first: a popup hides itself in Awake, and its buttons need their Awake before it shows.
	static P Popup<P>(string name, System.Action<GameObject> before, params Component[] parts) where P : PopupPanel
	{
		GameObject go = H.Ui(name);
		go.AddComponent<Image>();
		TweenColorUI fade = go.AddComponent<TweenColorUI>();
		fade.duration = 0.3f;
		// Over 0.3 seconds the backdrop goes from fully transparent black to half-opaque black.
		fade.colorGradient = H.Gradient(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.5f));
		// The callback runs after the Image and fade exist but before P is added; in LevelSelector
		// it adds the slide tween that reset.position later reads with GetComponent.
		if (before != null) before(go);
		P p = go.AddComponent<P>();
		p.hideAtStart = true;
		p.background = go.GetComponent<Image>();
		p.tweenColor = fade;
		// Non-button parts are only parented, so the reset popup gets two buttons out of three
		// parts.
		p.buttons = parts.OfType<MenuButton2D>().ToArray();
		foreach (Component c in parts) c.transform.SetParent(go.transform);
		return p;
	}

	static void LevelSelector()
	{
		// The template's local position is where LevelSelectorTest starts its grid; with 6 columns
		// and spacing (120, 80), day 7 lands at (-180, 70).
		MenuButton2D day = B("DayButton", T.Play, null);
		day.transform.localPosition = new Vector3(-300, 150, 0);
		// Inactive so the template never shows; each clone is activated in
		// LevelSelectorTest.refresh.
		day.gameObject.SetActive(false);
		// The popup slides up from 480 units below over 0.3 seconds.
		ResetPopup reset = Popup<ResetPopup>("ResetPopup", go => Tween<TweenPositionUI>(go, 0.3f).from = new Vector2(0, -480),
			H.Label("ResetText", null, "Reset all your progress?"), B("ResetYes", T.Yes, "btn_yes"), B("ResetNo", T.No, "btn_no"));
		reset.position = reset.GetComponent<TweenPositionUI>();
		LevelSelectorTest s = Stage<LevelSelectorTest>("LevelSelectorTest", Background.BGTypes.Home, new Component[] { day, reset },
			B("LevelShop", T.Shop, "btn_shop"), B("LevelBack", T.Back, "btn_back"), B("ResetGame", T.ResetGame, "btn_reset"));
		s.dayButton = day;
		s.resetPopup = reset;
		// The popup's Yes and No go to the level selector's handler, which clears the data and
		// refreshes on Yes and only hides the popup on No.
		H.Wire(s, reset.buttons);
	}

	// Parts and buttons are made first so they wake before the stage hides itself, then parented and wired.
	static S Stage<S>(string name, Background.BGTypes bg, Component[] parts, params MenuButton2D[] buttons) where S : GameStage
	{
		S s = H.Ui(name).AddComponent<S>();
		s.background = bg;
		s.hideOnAwake = true;
		s.buttons = buttons;
		foreach (Component c in parts) c.transform.SetParent(s.transform);
		// Buttons are parented after the parts, and only the buttons are wired; parts that hold
		// buttons of their own, such as the reset popup, are wired by the caller.
		foreach (Component c in buttons) c.transform.SetParent(s.transform);
		H.Wire(s, buttons);
		return s;
	}

	static MenuButton2D B(string name, T type, string labelRes)
	{
		return H.Button(name, type, null, null, labelRes);
	}

	static Image2D Icon(string name)
	{
		Image2D i = H.Ui(name).AddComponent<Image2D>();
		i.GetComponent<Image>().sprite = H.Sprite();
		return i;
	}

	// The tweens go before the button: MoreGamesButton hides its object in Awake, before later components wake.
	static B2 Animated<B2>(string name, T type, string labelRes, Vector2 end, System.Action<GameObject> before = null) where B2 : AnimatedButton2D
	{
		return H.Button<B2>(name, type, null, null, labelRes, go => {
			TweenPositionUI move = Tween<TweenPositionUI>(go, 0.5f);
			// The button rises 200 units to its end; Play, ending at (0, -40), starts at (0,
			// -240).
			move.from = end - new Vector2(0, 200);
			move.to = end;
			// The controller follows its tween and comes before anything the callback adds.
			go.AddComponent<TweenControllerUI>();
			if (before != null) before(go);
		});
	}

	/// <summary>
	/// Returns the tween so callers can set its start, end or delay after the duration.
	/// </summary>
	static TW Tween<TW>(GameObject go, float duration) where TW : TweenUI
	{
		TW t = go.AddComponent<TW>();
		t.duration = duration;
		return t;
	}
}
