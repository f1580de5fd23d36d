using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Builds customer orders only from item types that are currently unlocked.
/// </summary>
public static class OrderGenerator {

	private static Item.Rank[][][] _structures;

	private static int _showCaseLook = 25; // probabilité de déclenche une commande copiée de la vitrine
	/// <summary>
	/// These are cumulative bounds: 0-75 fixed, 75-90 free, above 90 strict. setOrderTypes must
	/// keep free &gt;= fixe.
	/// </summary>
	private	static Vector2 _orderTypes = new Vector2(75f, 90f); // %age des types de commandes sur 100

	private static List<Item.Type> _bases = new List<Item.Type>();
	private static List<Item.Type> _cakes = new List<Item.Type>();
	private static List<Item.Type> _frostings = new List<Item.Type>();
	private static List<Item.Type> _creams = new List<Item.Type>();
	private static List<Item.Type> _flakes = new List<Item.Type>();
	private static List<Item.Type> _toppings = new List<Item.Type>();

	// Initialise le générateur pour mettre les types d'items actifs en vitrine
	public static void init () {
		
		// remplissage des types d'item par rang pour construire les commandes
		_bases = ItemsManager.Instance.getRankItems(Item.Rank.Bases);
		_cakes = ItemsManager.Instance.getRankItems(Item.Rank.Cakes);
		_frostings = ItemsManager.Instance.getRankItems(Item.Rank.Frostings);
		_creams = ItemsManager.Instance.getRankItems(Item.Rank.Creams);
		_flakes = ItemsManager.Instance.getRankItems(Item.Rank.Flakes);
		_toppings = ItemsManager.Instance.getRankItems(Item.Rank.Toppings);

		// remplissage des structures valides (dépendant des items actifs)
		_structures = getStructure();

		for(int t=0; t<_structures.Length; t++) {
			for(int s=0; s<_structures[t].Length; s++) {

				bool remove = false;
				foreach(Item.Rank rank in _structures[t][s]) {
					switch(rank) {
					case Item.Rank.Frostings:
						if(_frostings.Count == 0) remove = true;
						break;
					case Item.Rank.Creams:
						if(_creams.Count == 0) remove = true;
						break;
					case Item.Rank.Flakes:
						if(_flakes.Count == 0) remove = true;
						break;
					case Item.Rank.Toppings:
						if(_toppings.Count == 0) remove = true;
						break;
					}
				}

				// Entries are nulled rather than removed so the other indices stay valid.
				// getRandomRank skips the nulls.
				if(remove) _structures[t][s] = null;
			}
		}
	}


	// Génère une commande selon les types actifs, le look de la vitrine & une structure de commande
	public static List<Item.Type> generate () {

		int type = getOrderType();

		switch(type) {
		default:
		case 0: // fixed

			// chance d'avoir pioché sur la vitrine
			if(Random.Range(0, 101) < _showCaseLook && !ShowCaseManager.Instance.isEmpty()) {
				List<Item.Type> item = ShowCaseManager.Instance.getRandomSlot();
				if(item != null) return item;
			}

			return getFixedOrder();

		case 1: // free
			// A free order carries no required items.
			return new List<Item.Type>();

		case 2: // strict
			return getConstrainedOrder();
		}
	}


	public static void setOrderTypes(int fixe, int free) {
		_orderTypes.Set(fixe, free);
	}


	// renvoi le type de commande à générer selon la ponderation
	private static int getOrderType() {
		float rand = Random.Range(0f, 100f);

		if(rand <= _orderTypes[0]) return 0;
		if(rand <= _orderTypes[1]) return 1;
		return 2;
	}


	// renvoi un item à piocher dans le type d'item à traiter
	private static T pick<T>(List<T> li, T def) {
		if(li.Count == 0) return def;
		return li[Random.Range(0, li.Count)];
	}


	// retoune une commande fixe pour le rang selectionné
	private static List<Item.Type> getFixedOrder() {

		List<Item.Rank> rank = getRandomRank ();
		List<Item.Type> order = new List<Item.Type>();

		foreach(Item.Rank r in rank) {
			List<Item.Type> li;
			switch(r) {
			default:
			case Item.Rank.Bases: 	 li = _bases;break;
			case Item.Rank.Cakes: 	 li = _cakes;break;
			case Item.Rank.Frostings:li = _frostings;break;
			case Item.Rank.Creams: 	 li = _creams;break;
			case Item.Rank.Flakes: 	 li = _flakes;break;
			case Item.Rank.Toppings: li = _toppings;break;
			}

			// Candidates are filtered against items already picked, so rank order in a structure
			// matters. If nothing fits, the whole order restarts with a new structure.
			Item.Type type = pick(li.FindAll(x => !isDisallowedItem(x, order)), Item.Type.None);
			if(type == Item.Type.None) return getFixedOrder();

			order.Add(type);
		}

		return order;
	}


	// retourne un rang aléatoire parmi les rangs valides (basé sur les items actifs)
	private static List<Item.Rank> getRandomRank () {
		int t;
		int s;
		// Ends because the Bases-Cakes structure is never nulled; init only checks the four upper
		// ranks.
		do {
			t = Random.Range(0, _structures.Length);
			s = Random.Range(0, _structures[t].Length);
		} while(_structures[t][s] == null);

		return _structures[t][s].ToList();
	}


	// retourne une commande avec un contrainte (pour le moment limitée à un item)
	private static List<Item.Type> getConstrainedOrder () {

		List<Item.Type> order = new List<Item.Type>();

		// select one active item
		Item.Type type = Item.Type.None;
		do {
			// Indices 0..17 of enabledItems. This loops until it hits an enabled one, so at least
			// one of them must be enabled.
			int rand = Random.Range(0, 18);
			if(ItemsManager.enabledItems[rand]) type = (Item.Type)rand;
		} while(type == Item.Type.None);

		order.Add(type);

		return order;
	}


	// renvoi true si l'item n'est pas compatible avec la commande en préparation
	private static bool isDisallowedItem (Item.Type type, List<Item.Type> cupcake) {
		// Frosting03 is excluded with Cake03, and Flakes01 with Cream02.
		switch (type) {
		case Item.Type.Frosting03:
			return cupcake.Contains (Item.Type.Cake03);

		case Item.Type.Flakes01:
			return cupcake.Contains (Item.Type.Cream02);

		default:
			return false;
		}
	}


	// tableau des compositions automatisables pour construire les commandes (base items sur rajouté automatiquement)
	private static Item.Rank[][][] getStructure () {
	// Every structure starts with Bases then Cakes, and each inner array is tried in this order.
	return new Item.Rank[][][] {

		new Item.Rank[][] {																 	// niveau 1 (1/1)
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes}									// ==> 1 config
		},

		new Item.Rank[][] {																	// niveau 2 (3/4)
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Frostings},				// ==> 3 configs valides
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Creams},
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Toppings}
		},

		new Item.Rank[][] {																	// niveau 3 (5/6) 
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Frostings, Item.Rank.Creams},
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Frostings, Item.Rank.Flakes},
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Frostings, Item.Rank.Toppings},
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Creams, Item.Rank.Flakes},
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Creams, Item.Rank.Toppings}
		},

		new Item.Rank[][] {																	// niveau 4 (6/4)
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Frostings, Item.Rank.Creams, Item.Rank.Flakes},
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Frostings, Item.Rank.Flakes, Item.Rank.Toppings},
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Creams, Item.Rank.Flakes, Item.Rank.Toppings}
		},

		new Item.Rank[][] {																	// niveau 5 (1/1)
			new Item.Rank[]{Item.Rank.Bases, Item.Rank.Cakes, Item.Rank.Frostings, Item.Rank.Creams, Item.Rank.Flakes, Item.Rank.Toppings}
		}

	};
	}
}
