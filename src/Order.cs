/*
 * Runs one customer order card through a chain of tween callbacks. setOrder stores the requested
 * item types, and showOrder plays the background in. onBackgroundShowFinish then fills the card
 * and starts the timer and smiley, and onContentShowFinish activates the card and raises
 * onShowFinish. validate and outOfTime show a result that leads to onResultHideFinish, while close
 * jumps straight there. The content and background then play backward until onBackgroundHideFinish
 * hides the card, sends the buddy at orderId out and raises onHideFinish. Each handler
 * unsubscribes itself before the next step subscribes, so every step runs once per cycle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Order : InteractiveUI
{
	/// <summary>
	/// Kinds chosen by fillOrder from the requested count: zero types gives FREE, one gives
	/// CONSTRAINED, two or more gives FIXED.
	/// </summary>
	public const int ORDER_FIXED = 0;
	public const int ORDER_FREE = 1;
	public const int ORDER_CONSTRAINED = 2;

	public delegate void onChangeDelegate();

	public int orderId = 0;
	public TweenControllerUI background;
	public Cupcake cupcake;
	public OrderTimer timer;
	public OrderItems items;
	public GameObject joker;
	public GameObject question;
	public TweenScaleUI content;
	public OrderSmiley smiley;
	public OrderResult result;

	public onChangeDelegate onShowFinish;
	public onChangeDelegate onValidate;
	public onChangeDelegate onHideFinish;

	public int length { get; private set; }

	/// <summary>
	/// Setting also toggles the background object; getting reads only the card's own active state.
	/// </summary>
	public override bool visible
	{
		set { background.gameObject.SetActive(value); gameObject.SetActive(value); }
		get { return gameObject.activeSelf; }
	}

	private int _type;
	private float _time;
	private List<Item.Type> _itemsType;
	private Rect _rect;

	public int type { get { return _type; } }
	/// <summary>
	/// Constrained orders answer with the items panel's list; other kinds answer with the card's
	/// cupcake, which fillOrder clears before filling.
	/// </summary>
	public List<Item.Type> types { get { return _type == ORDER_CONSTRAINED ? items.types : cupcake.types; } }
	/// <summary>
	/// Ratio of timer.time to timer.totalTime, e.g. 15 over 60 gives 0.25.
	/// </summary>
	public float restTimeFactor { get { return timer.time / timer.totalTime; } }
	public Rect rect 
	{ 
		get 
		{
			// _rect keeps the collider size from Awake; each read moves its centre to the card's
			// current world position, for overlap tests.
			_rect.center = transform.position;
			return _rect;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		timer.onTimerOut += new OrderTimer.onTimerOutDelegate(outOfTime);
		_rect.size = _collider.size;
		_rect.center = new Vector2(_collider.offset.x, _collider.offset.y);
		visible = false;
	}
	
	private void Update ()
	{
		if( timer.isRunning() && !GameUI.paused )
			smiley.updateSatisfaction( timer.factor ); 
	}

	/// <summary>
	/// Activating first lets Unity run Awake, which hooks the timer, before visible hides the card
	/// again; the card is filled later, in onBackgroundShowFinish.
	/// </summary>
	public void setOrder(List<Item.Type> types)
	{
		gameObject.SetActive(true);
		_itemsType = types;
		visible = false;
		length = types.Count;
	}

	public void showOrder()
	{
		_activated = false;

		// Read now but handed to the timer only once the background has finished showing.
		_time = GameManager.Instance.getOrderTime();

		background.gameObject.SetActive(true);

      	// Both background tweens are reset: id 0 is the show animation listened for here, id 1 is
      	// the flash played by badFlash.
      	background.onAnimationIdFinish += new TweenControllerUI.onAnimIdFinishDelegate(onBackgroundShowFinish);
      	background.setToStart(0);
		background.setToStart(1);
		background.playForward(0);

		SoundManager.Instance.PlaySound(SoundManager.Instance.orderIn, 0f);

		// In training mode there is no timer or smiley, so the content sits at -20 instead of -26.
		if(!GameUI.trainingMode)
		{
			timer.gameObject.SetActive(true);
			smiley.gameObject.SetActive(true);
			content.transform.localPosition = new Vector3(-26.0f, 0.0f, 0.0f);
		}
		else
		{
			timer.gameObject.SetActive(false);
			smiley.gameObject.SetActive(false);
			content.transform.localPosition = new Vector3(-20.0f, 0.0f, 0.0f);
		}
	}

	/// <summary>
	/// Example: three requested types give ORDER_FIXED, and the cupcake shows them, centred and
	/// raised by 12.
	/// </summary>
	private void fillOrder()
	{
		cupcake.clear();

		if( _itemsType.Count == 0 )
		{
			_type = ORDER_FREE;
			joker.SetActive(true);
			question.SetActive(true);
			items.gameObject.SetActive(false);
		}
		else if(_itemsType.Count < 2)
		{
			_type = ORDER_CONSTRAINED;
			joker.SetActive(true);
			question.SetActive(false);
			items.setTypes(_itemsType);
		}
		else
		{ 
			_type = ORDER_FIXED;
			joker.SetActive(false);
			question.SetActive(false);
			items.gameObject.SetActive(false);
			cupcake.setItems(_itemsType);
			cupcake.center(false);
			cupcake.y += 12;
		}
	}

	/// <summary>
	/// Called with true before fillOrder, which then hides whichever of joker, question and items
	/// panel the order kind does not use.
	/// </summary>
	private void setVisible(bool b)
	{
		gameObject.SetActive(b);
		background.gameObject.SetActive(b);
		cupcake.gameObject.SetActive(b);
		timer.gameObject.SetActive(b && !GameUI.trainingMode);
		items.gameObject.SetActive(b);
		joker.SetActive(b);
		question.SetActive(b);
		items.gameObject.SetActive(b);
	}

	/// <summary>
	/// onValidate fires at once, before the result animation ends; onResultShowFinish continues the
	/// hide chain afterwards.
	/// </summary>
	public void validate()
	{
		timer.stop();
		_activated = false;

		result.anim.onAnimationIdFinish += new TweenControllerUI.onAnimIdFinishDelegate(onResultShowFinish);
		result.showValidate();
		
		if(onValidate != null)
			onValidate();
	}

	/// <summary>
	/// Unlike validate, this also reports orderId to OrderManager and plays the wrong-order sound.
	/// </summary>
	public void outOfTime()
	{
		stop();
		
		_activated = false;
		
		result.anim.onAnimationIdFinish += new TweenControllerUI.onAnimIdFinishDelegate(onResultShowFinish);
		result.showUnvalidate();
		
		OrderManager.Instance.outOfTime(orderId);

		SoundManager.Instance.PlaySound(SoundManager.Instance.orderWrong, 0f);
	}

	public void stop()
	{
		timer.stop();
	}

	public void pause()
	{
		timer.stop();
		content.pause();
		if(!GameUI.trainingMode)
			smiley.anim.pause();
		result.anim.pause();
	}
	
	/// <summary>
	/// The timer and smiley are resumed only outside training mode, where showOrder left them
	/// active.
	/// </summary>
	public void resume()
	{
		if(!GameUI.trainingMode) 
		{
			timer.resume();
			smiley.anim.resume();
		}
		
		content.resume();
		result.anim.resume();
	}

	/// <summary>
	/// Skips the result animation and starts the content hide directly; the id argument is not
	/// read.
	/// </summary>
	public void close()
	{
		_activated = false;

		stop();
		onResultHideFinish(0);
	}

	public override void hide()
	{
		_activated = false;
		base.hide();
		background.gameObject.SetActive(false);
	}

	/// <summary>
	/// Flashes only while the card is active, i.e. between onContentShowFinish and any ending call.
	/// </summary>
	public void badFlash()
	{
        if (!_activated) return; 

		background.playForward(1);
	}

	private void onBackgroundShowFinish(int id)
	{
		// The event fires for every animation id, so a finished bad flash (id 1) is ignored here.
		if(id != 0) return;

		background.onAnimationIdFinish -= new TweenControllerUI.onAnimIdFinishDelegate(onBackgroundShowFinish);

		setVisible(true);

		timer.totalTime = _time;
		if(!GameUI.trainingMode)
		{
			timer.show();
			smiley.init();
			smiley.show();
		}

		fillOrder();
		content.setToStart();
		content.playForward();
		content.onFinish += new TweenUI.onFinishDelegate(onContentShowFinish);

		// The result stays hidden until validate or outOfTime shows it.
		result.visible = false;
	}

	private void onContentShowFinish()
	{
		content.onFinish -= new TweenUI.onFinishDelegate(onContentShowFinish);

		_activated = true;
		if(onShowFinish != null)
			onShowFinish();
	}

	/// <summary>
	/// Swaps handlers so the next finish on result.anim, the hide started here, continues to
	/// onResultHideFinish.
	/// </summary>
	private void onResultShowFinish(int id)
	{
		result.anim.onAnimationIdFinish -= new TweenControllerUI.onAnimIdFinishDelegate(onResultShowFinish);
		result.anim.onAnimationIdFinish += new TweenControllerUI.onAnimIdFinishDelegate(onResultHideFinish);
		result.hide();
	}

	private void onResultHideFinish(int id)
	{
		result.anim.onAnimationIdFinish -= new TweenControllerUI.onAnimIdFinishDelegate(onResultHideFinish);

		content.onFinish += new TweenUI.onFinishDelegate(onContentHideFinish);
		content.setToEnd();
		content.playBackward();

		if(!GameUI.trainingMode)
		{
			timer.anim.playBackward();
			smiley.hide();
		}

		SoundManager.Instance.PlaySound(SoundManager.Instance.orderOut, 0f);
	}

	private void onContentHideFinish()
	{
		content.onFinish -= new TweenUI.onFinishDelegate(onContentHideFinish);

		background.onAnimationIdFinish += new TweenControllerUI.onAnimIdFinishDelegate(onBackgroundHideFinish);
		background.setToEnd(0);
		background.playBackward(0);
	}

	private void onBackgroundHideFinish(int id)
	{
		// Final step of the hide chain; it reacts only to the background show animation played
		// backward.
		if(id != 0) return;

		background.onAnimationIdFinish -= new TweenControllerUI.onAnimIdFinishDelegate(onBackgroundHideFinish);

		visible = false;

		BuddyManager.Instance.buddies[orderId].goOut();

		if(onHideFinish != null)
			onHideFinish();
	}
}
