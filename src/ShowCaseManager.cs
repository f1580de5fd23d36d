/*
 * Owns the showcase slots and raises onChange whenever one is filled or cleared. Its activation
 * rule lets empty slots take drops and filled cakes be dragged. Drop mode instead makes every slot
 * a target and no cake draggable. The stock achievement is submitted when all slots are full while
 * its flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowCaseManager : MonoBehaviour
{
	public delegate void onChangeDelegate();

	private static ShowCaseManager _instance = null;

	public static ShowCaseManager Instance
	{
		get 
		{
			if (_instance == null) 
				_instance = FindObjectOfType<ShowCaseManager>();
			return _instance; 
		}
	}

	public ShowCase[] showcases;

	public int lastShowCaseAdded { get; private set; }

	public onChangeDelegate onChange;

	private void Awake()
	{
		if (_instance == null) 
			_instance = this;
	}
	
	public void activate()
	{
		setActivated(true);
	}
	
	public void deactivate()
	{
		setActivated(false);
	}
	
	/// <summary>
	/// Switches the slots and their cakes together; switched on, empty slots take drops and only
	/// filled cakes can be dragged, as when leaving drop mode.
	/// </summary>
	public void setActivated(bool active)
	{
		foreach(ShowCase showcase in showcases)
		{
			showcase.setActivated(active && showcase.cupcake.isEmpty());
			showcase.cupcake.setActivated(active && !showcase.cupcake.isEmpty());
		}
	}

	public void setCupcake(int id, List<Item.Type> types)
	{
		showcases[id].setCupcake(types);
		lastShowCaseAdded = id;
		if(onChange != null) onChange();

		// Clearing the flag means the achievement is submitted once.
		if( AchievementsManager._stock && Instance.isFull() )
		{
			AchievementsManager._stock = false;
			AchievementsManager.submitAchievement(AchievementsManager.Instance.stock);
		}
	}

	/// <summary>
	/// onChange fires once per slot inside clearSlot, then once more.
	/// </summary>
	public void clear()
	{
		for(int a=0; a< showcases.Length; a++)
			clearSlot(a);

		if(onChange != null) onChange();
	}

	public void clearSlot(int id)
	{
		showcases[id].cupcake.clear();
		// A cleared slot becomes a drop target again.
		showcases[id].activate();
		if(onChange != null) onChange();
	}

	public bool isEmpty()
	{
		for(int a=0; a< showcases.Length; a++)
			if(!isEmptySlot(a))
				return false;

		return true;
	}

	public bool isFull()
	{
		for(int a=0; a< showcases.Length; a++)
			if(isEmptySlot(a))
				return false;
		
		return true;
	}

	public bool isEmptySlot(int id)
	{
		return showcases[id].cupcake.isEmpty();
	}

	public void setDropMode(bool active)
	{
		foreach(ShowCase showcase in showcases)
		{
			if(active)
			{
				showcase.activate();
				showcase.cupcake.deactivate();
			}
			else
			{
				showcase.setActivated(showcase.cupcake.isEmpty());
				showcase.cupcake.setActivated(!showcase.cupcake.isEmpty());
			}
		}
	}

	public int getNextFreeSlot()
	{
		// Scans only the first four slots and returns -1 when none of them is empty.
		for(int a=0; a<4; a++)
		{
			if(showcases[a].cupcake.isEmpty())
				return a;
		}
		return -1;
	}

	/// <summary>
	/// Makes up to 129 random draws and returns a copy of a filled slot's types, or null if no draw
	/// hit a filled slot.
	/// </summary>
	public List<Item.Type> getRandomSlot()
	{
		int loop = 0; 
		do
		{
			int id = Random.Range(0, showcases.Length);
			if(!showcases[id].cupcake.isEmpty())
				return new List<Item.Type>(showcases[id].cupcake.types);

			loop++;
		}
		while(loop <= 128);

		return null;
	}
}
