/*
 * Runs one in-game day as a stage. Start sends the player to the shop or a new-item screen, or
 * calls startGame, which resets the managers and shows the day message. From there, fader and
 * tween finish callbacks move control in a fixed order: showDayMessage, openGameFader,
 * hideDayMessage, beginGame. When the timer or the tutorial ends, endGame runs, followed by
 * closeGameFader, hideEndMessage and quitGame, which chooses win or loss. Pausing fades in PauseUI
 * through onFaderFinish, and that same callback resumes play or restarts after ads. The static
 * trainingMode and paused flags are shared with other managers.
 */
using UnityEngine;

public class GameUI : GameStage
{
    private static GameUI _instance = null;
    /// <summary>
    /// Returns the cached instance, searching the scene only while Awake has not yet stored one.
    /// </summary>
    public static GameUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameUI)) as GameUI;
            }
            return _instance;
        }
    }

    [Header("Game UI")]
    public DayMessage dayMessage;

    // describes if the actual day is the tuto or not
    public static bool trainingMode = false;

    /// <summary>
    /// Set by pauseGame and cleared by resumeGame, beginGame and reinit.
    /// </summary>
    public static bool paused = false;

    /// <summary>
    /// Stays true until startGame runs. While true, show() starts a new day; otherwise show() falls
    /// back to the base stage show, for example when returning from pause.
    /// </summary>
    private bool _launchFromStart = true;
    /// <summary>
    /// Stops startGame from running twice. Set in beginGame and resumeGameAfterAds, cleared in
    /// endGame and reinit. OnApplicationPause pauses only while this is true.
    /// </summary>
    private bool _running = false;
    /// <summary>
    /// Set by addTimeAfterAds. When ToonFader becomes transparent, onFaderFinish then resumes the
    /// current day instead of starting a new one.
    /// </summary>
    private bool _resumeAfterRetryAds = false;
    /// <summary>
    /// The part of GameManager.gameGain already added to totalMoney this day. If a day ends at 120,
    /// endGame adds 120 and banks 120; if an ad extension then ends at 150, only 30 more is added.
    /// </summary>
    private int _gainBanked = 0;

    private int _fastServedOrder = 0;
    public int fastServedOrder { get { return _fastServedOrder; }
        // Each achievement fires only when the count reaches exactly 1 or exactly 10, and only
        // once, because its static flag is cleared before submitting. beginGame resets the count
        // to 0, which triggers neither.
        set {
            _fastServedOrder = value;
            if (value == 1 && AchievementsManager._fast) {
                AchievementsManager._fast = false;
                AchievementsManager.submitAchievement(AchievementsManager.Instance.fast);
            } else if (value == 10 && AchievementsManager._fastService) {
                AchievementsManager._fastService = false;
                AchievementsManager.submitAchievement(AchievementsManager.Instance.fastService);
            }
        } }

    // false if at least one item has been trashed
    public bool nothingTrashed { get; set; }

    /// <summary>
    /// Set true in beginGame and read when the timer ends to decide the happy achievement.
    /// </summary>
    public bool noCustomerOut { get; set; }

	protected override void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        // The scene starts fully covered; openGameFader later reveals it.
        ToonFader.Instance.setOpaque();
        ToonFader.Instance.visible = true;
    }
    protected override void Update()
    {
        base.Update();
    }

    private void Start()
    {
        // Buddies must already exist here, because each indicator pair is placed at its buddy's
        // end position.
        GainIndicators.Instance.init();
        if (LevelSelectorTest.gotoShop)
        {
            // The level selector is set as the stage to return to from the shop.
            ShopUI.Instance.stageFrom = LevelSelectorTest.Instance;
            ShopUI.Instance.show(true);
            this.visible = false;
        }
        else
        {
            if (GameManager.currentDay > 0)
            {
                // On any day after the tutorial, the first item that unlocks today and still has a
                // negative saved level gets level 0 and the new-item screen. For example, on day 2
                // this is index 9, whose unlock day is 2.
                for (int i = 0; i < ItemsManager.itemUnlockingDay.Length; i++)
                {
                    if (ItemsManager.itemUnlockingDay[i] == GameManager.currentDay)
                    {
                        if (PrefManager.Instance.getItemLevel(i) < 0)
                        {
                            PrefManager.Instance.setItemLevel(i, 0);

                            NewItemUI.Instance.show(true);
                            this.visible = false;
                            // Returning here leaves _launchFromStart true, so a later call to
                            // show() starts the day.
                            return;
                        }
                    }
                }
            }

            startGame();
        }
    }

    private void OnEnable()
    {
        Background.Instance.hide();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused && _running)
        {
            // The forced path shows PauseUI at once and stops the music with no fade.
            pauseGame(true);
        }
    }

    public override void show(bool toFront = true)
    {
        Background.Instance.hide();
        TitleBar.Instance.visible = false;

        // The first show of a day starts it; later shows, such as coming back from pause, only
        // bring the stage forward.
        if (_launchFromStart)
        {
            visible = true;
            startGame();
        }
        else
        {
            base.show(toFront);
        }
    }
    public override void hide(bool toFront = true)
    {
    }
    protected override void setActivated(bool active)
    {
        // The item buttons follow this stage's active state.
        base.setActivated(active);

        ItemsManager.Instance.setActivated(active);
    }

    public override void onResize()
    {
    }
    public override void nextStage()
    {
    }
    public override void back()
    {
        PluginScript.Instance.track("game/back");
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack, 0);
        // Back acts as a pause with a fade, not as leaving the game.
        pauseGame();
    }
    public override void buttonsHandler(MenuButton2D button)
    {
        switch (button.type)
        {
            case MenuButton2D.Types.Pause:
                PluginScript.Instance.track("game/pause");
                pauseGame();
                break;
        }
    }

    public override void onFaderFinish()
    {
        // The handler is removed from both faders first so it does not fire again on a later fade
        // of either one.
        Fader.Instance.onFinish -= onFaderFinish;
        ToonFader.Instance.onFinish -= onFaderFinish;

        if (Fader.Instance.visible)
        {
            // An opaque Fader means the pause fade-in has finished; a transparent one means the
            // fade-out started by showFromPause has finished.
            if (Fader.Instance.isOpaque())
            {
                this.visible = false;
                PauseUI.Instance.show(true);
            }
            else if (Fader.Instance.isTransparent())
            {
                resumeGame();
            }
        }
        else
        {
            // A transparent ToonFader either continues after an ad extension or starts a fresh
            // day.
            if (ToonFader.Instance.isTransparent())
            {
                if (_resumeAfterRetryAds)
                {
                    resumeGameAfterAds();
                }
                else
                {
                    startGame();
                }
            }
        }
    }

    public void reinit()
    {
        // Clears the day state and the managers so that the next show() starts a fresh day through
        // startGame.
        _running = false;
        _resumeAfterRetryAds = false;
        _launchFromStart = true;
        paused = false;

        CraftingCake.Instance.clear();
        ShowCaseManager.Instance.clear();
        OrderManager.Instance.clear();
        BuddyManager.Instance.clear();
        GameManager.adsViewedToReplay = 0;
        GameTimer.Instance.stop();
    }
    public void showFromPause()
    {
        this.visible = true;

        // Clearing _nextStage and fading Fader out makes onFaderFinish take the transparent branch
        // and call resumeGame.
        _nextStage = null;
        Fader.Instance.onFinish += new Fader.onFinishDelegate(onFaderFinish);
        Fader.Instance.fadeOut();
    }
    public void addTimeAfterAds(float timeAdded)
    {
        // Counts this ad view and extends the timer. onTimerEnds is subscribed again because it
        // removed itself when it fired.
        GameManager.adsViewedToReplay++;

        GameTimer.Instance.addTime(timeAdded);
        GameTimer.Instance.onTimerEnds += new GameTimer.onTimerEndsDelegate(onTimerEnds);

        _resumeAfterRetryAds = true;
    }
    public bool isRunning()
    {
        return _running;
    }

    #region Start Day
    private void showDayMessage()
    {
        dayMessage.show();
        // Chain step one: openGameFader runs once the day message has tweened in.
        dayMessage.tweenIn.onFinish += openGameFader;
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuIn);
        SoundManager.Instance.PlayMusic(SoundManager.Instance.musicGame);
        SoundManager.Instance.PlayMusic(SoundManager.Instance.gameAmbiance, 0);
    }
    private void openGameFader()
    {
        // Each step removes itself before adding the next handler, so a callback never runs twice.
        dayMessage.tweenIn.onFinish -= openGameFader;
        ToonFader.Instance.fade(1, 0, 0.5F, 1, false);
        ToonFader.Instance.onFinish += hideDayMessage;
    }
    private void closeGameFader()
    {
        // Removes itself from tweenIn, where onTimerEnds or onTutoEnd added it. The last fade
        // argument depends on whether the goal was met.
        dayMessage.tweenIn.onFinish -= closeGameFader;
        ToonFader.Instance.visible = true;
        ToonFader.Instance.fade(0, 1, 0.5F, 1, !GoalCounter.Instance.isGoalLeft());
        ToonFader.Instance.onFinish += hideEndMessage;
    }

    private void hideDayMessage()
    {
        ToonFader.Instance.onFinish -= hideDayMessage;
        // beginGame runs after the message has tweened out.
        dayMessage.tweenOut.onFinish += beginGame;
        dayMessage.tweenOut.playForward();
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuOut, 0.5F);
    }
    private void hideEndMessage()
    {
        ToonFader.Instance.onFinish -= hideEndMessage;
        // Same as hideDayMessage, but quitGame follows instead of beginGame.
        dayMessage.tweenOut.onFinish += quitGame;
        dayMessage.tweenOut.playForward();
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuOut, 0.5F);
    }

    private void startGame()
    {
        // A day that is already running is never restarted.
        if (_running)
        {
            return;
        }

        // The day is padded to three digits, so day 7 is tracked as "game/start/007".
        PluginScript.Instance.track("game/start/" + GameManager.currentDay.ToString("D3"));

        deactivate();
        
        // Day 0 is the tutorial day, which takes its items from TutoManager rather than from saved
        // levels.
        trainingMode = (GameManager.currentDay == 0);
        GameManager.adsViewedToReplay = 0;
        _gainBanked = 0;

        TutoManager.Instance.reinit();
        GameManager.Instance.initDay();
        if (!trainingMode)
        {
            ItemsManager.initItemsForGame();
            ItemsManager.Instance.unlockBaseItems();
        }
        else
        {
            TutoManager.Instance.initItems();
        }
        OrderGenerator.init();

        OrderManager.Instance.refresh();
        if (GameManager.Instance.gameTimed)
        {
            // Removing the handler before adding it keeps exactly one subscription, even across
            // several days in one scene.
            GameTimer.Instance.onTimerEnds -= onTimerEnds;
            GameTimer.Instance.onTimerEnds += new GameTimer.onTimerEndsDelegate(onTimerEnds);
            GameTimer.Instance.setTimer(GameManager.Instance.getGameTime());
        }
        else
        {
            // Untimed days get a zero timer and no end-of-timer handler.
            GameTimer.Instance.setTimer(0);
        }
        GoalCounter.Instance.init();
        MoneyCounter.Instance.init();
        BuddyManager.Instance.clear();

        ToonFader.Instance.setOpaque();
        ToonFader.Instance.visible = true;

        // Leaves ToonFader opaque and starts the callback chain. _launchFromStart is then cleared
        // so show() will not start the day again.
        showDayMessage();

        _launchFromStart = false;
    }
    private void beginGame()
    {
        dayMessage.tweenOut.onFinish -= beginGame;

        // Resets the per-day achievement trackers that onTimerEnds checks at the end of the day.
        _running = true;
        paused = false;
        fastServedOrder = 0;
        nothingTrashed = true;
        noCustomerOut = true;
        activate();

        if (GameManager.Instance.gameTimed)
        {
            GameTimer.Instance.start(GameManager.Instance.getGameTime());
        }
        if (!trainingMode)
        {
            // Normal days open with a first order; the tutorial drives its own sequence.
            OrderManager.Instance.launchOrder(false, false);
        }
        else
        {
            TutoManager.Instance.startTuto();
        }
    }
    #endregion

    #region Pause
    private void pauseGame(bool force = false)
    {
        // Input, dragging, buddies and orders are all frozen before PauseUI appears.
        CraftingCake.Instance.setActivated(false);
        DragSystemUI.Instance.cancelDrag();
        deactivate();
        ShowCaseManager.Instance.setActivated(false);
        paused = true;
        BuddyManager.Instance.pauseBuddies();
        OrderManager.Instance.pauseOrders();

        if (!force)
        {
            // onFaderFinish shows PauseUI once Fader is opaque.
            _nextStage = PauseUI.Instance;
            Fader.Instance.onFinish += new Fader.onFinishDelegate(onFaderFinish);
            Fader.Instance.fadeIn();
            SoundManager.Instance.StopMusic(SoundManager.Instance.musicGame);
            SoundManager.Instance.StopMusic(SoundManager.Instance.gameAmbiance);
        }
        else
        {
            this.visible = false;
            PauseUI.Instance.instantShow();
            SoundManager.Instance.StopMusic(SoundManager.Instance.musicGame, 0);
            SoundManager.Instance.StopMusic(SoundManager.Instance.gameAmbiance, 0);
        }
    }
    /// <summary>
    /// Reverses pauseGame but does not touch _running or the timer.
    /// </summary>
    private void resumeGame()
    {
        paused = false;
        activate();
        CraftingCake.Instance.setActivated(true);
        ShowCaseManager.Instance.setActivated(true);
        BuddyManager.Instance.resumeBuddies();
        OrderManager.Instance.resumeOrders();

        SoundManager.Instance.PlayMusic(SoundManager.Instance.musicGame, 0);
        SoundManager.Instance.PlayMusic(SoundManager.Instance.gameAmbiance, 0);
    }
    private void resumeGameAfterAds()
    {
        GameTimer.Instance.resume();
        TitleBar.Instance.visible = false;
        // The timer extended by addTimeAfterAds restarts. A new order is launched when
        // isAllAvailableOrders reports true, because endGame sent every order out.
        _running = true;

        if (OrderManager.Instance.isAllAvailableOrders())
        {
            OrderManager.Instance.launchOrder(false, false);
        }
        resumeGame();
    }
    #endregion

    #region End Day
    private void endGame()
    {
        _running = false;
        deactivate();
        CraftingCake.Instance.setActivated(false);
        ShowCaseManager.Instance.setActivated(false);
        DragSystemUI.Instance.cancelDrag();
        // Every remaining order leaves when the day ends.
        OrderManager.Instance.goAllOut();

        // The tutorial day adds no money. Only the gain not yet banked is added, so ending again
        // after an ad extension does not count money twice.
        if (GameManager.currentDay > 0)
        {
            PrefManager.Instance.totalMoney += GameManager.gameGain - _gainBanked;
            _gainBanked = GameManager.gameGain;
        }
    }
    private void quitGame()
    {
        dayMessage.tweenOut.onFinish -= quitGame;

        // Runs after the end message has tweened out; any goal left unmet means a loss.
        if (GoalCounter.Instance.isGoalLeft())
        {
            looseGame();
        }
        else
        {
            winGame();
        }
    }
    private void winGame()
    {
        PluginScript.Instance.track("game/win/" + GameManager.currentDay.ToString("D3") + "/" + GameManager.gameStars);

        // Sets the highest playable day to the one after the current day.
        PrefManager.Instance.maxPlayedDay = GameManager.currentDay + 1;

        // set number of stars won at the game
        int starsWon = MoneyCounter.Instance.getStars();
        // A won day always stores at least one star, even when the money counter gives 0.
        PrefManager.Instance.setDayStars(GameManager.currentDay, starsWon == 0 ? 1 : starsWon);
        
        this.visible = false;
        GoodJobUI.Instance.show(false);
    }
    private void looseGame()
    {
        PluginScript.Instance.track("game/loose/" + GameManager.currentDay.ToString("D3"));

        this.visible = false;
        BadJobUI.Instance.show(true);
    }

    private void onTimerEnds()
    {
        // Removes itself, so a further end needs addTimeAfterAds to subscribe again.
        GameTimer.Instance.onTimerEnds -= onTimerEnds;
        endGame();
        dayMessage.show(false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuIn);
        dayMessage.tweenIn.onFinish += closeGameFader;
        SoundManager.Instance.PlaySound(SoundManager.Instance.timerEnd, 0);

        if (SoundManager.Instance.gameMusicIsPlaying)
        {
            SoundManager.Instance.StopMusic(SoundManager.Instance.musicGame);
            SoundManager.Instance.StopMusic(SoundManager.Instance.gameAmbiance);
        }

        // Achievements and super stars are updated only when the goal was met, and achievements
        // never on the tutorial day.
        if (!GoalCounter.Instance.isGoalLeft())
        {
            if (nothingTrashed && AchievementsManager._green && GameManager.currentDay > 0)
            {
                AchievementsManager._green = false;
                AchievementsManager.submitAchievement(AchievementsManager.Instance.green);
            }
            if (noCustomerOut && AchievementsManager._happy && GameManager.currentDay > 0)
            {
                AchievementsManager._happy = false;
                AchievementsManager.submitAchievement(AchievementsManager.Instance.happy);
            }
            if (MoneyCounter.Instance.getStars() == 3 && AchievementsManager._threeStars && GameManager.currentDay > 0)
            {
                AchievementsManager._threeStars = false;
                AchievementsManager.submitAchievement(AchievementsManager.Instance.threeStars);
            }

            // update super stars
            int superStars = 0;
            // Counts the days with 3 stars. The current day counts if it scored 3 now, because
            // winGame saves its stars later. With saved maxima [3, 2, 3] and day 1 scoring 3 now,
            // the count is 3.
            for (int i = 0; i < GameManager.Instance.dayMax; i++)
            {
                if (PrefManager.Instance.daysMaxStars[i] == 3 || (i == GameManager.currentDay && MoneyCounter.Instance.getStars() == 3))
                {
                    superStars++;
                }
            }
            PrefManager.Instance.superStars.val = superStars;
        }
    }
    
    public void onTutoEnd()
    {
        // Runs the same end sequence as a timer end, but only the noob achievement is checked.
        endGame();
        dayMessage.show(false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuIn);
        dayMessage.tweenIn.onFinish += closeGameFader;
        SoundManager.Instance.PlaySound(SoundManager.Instance.timerEnd, 0);

        if (SoundManager.Instance.gameMusicIsPlaying)
        {
            SoundManager.Instance.StopMusic(SoundManager.Instance.musicGame);
            SoundManager.Instance.StopMusic(SoundManager.Instance.gameAmbiance);
        }

        if (AchievementsManager._noob)
        {
            AchievementsManager._noob = false;
            AchievementsManager.submitAchievement(AchievementsManager.Instance.noob);
        }
    }
    #endregion

    #region Order handling
    public void onValidateOrder(int orderId)
    {
    }
    public void onBadOrder(int orderId, bool fromCrafting)
    {
        OrderManager.Instance.orders[orderId].badFlash();
        // The trash tutorial appears only for bad items dropped from crafting during training.
        if (trainingMode && TutoManager.showTrash && fromCrafting)
        {
            TutoManager.Instance.showTutoTrash();
        }
    }
    public void onUnvalidateOrder(int orderId)
    {
    }
    #endregion
}
