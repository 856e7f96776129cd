/*
 * Persists per-item shop state in PlayerPrefs and hands out one cached PurchasedItem per key.
 * ShopController, a SingletonBase singleton, builds an empty Hashtable and then fills it lazily in
 * purchasedItem. Each PurchasedItem reads its saved values once, in its constructor. Purchased,
 * selected and id are written to PlayerPrefs as soon as they are set, while quantity only marks
 * the item dirty until SaveQuantity writes it.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

namespace DallaVo {
	public class PurchasedItem{
		
		#region Variables
		private string purchasedItemkey;
		private bool _dirty;
		private float _quantity;
		private bool _purchased;
		private bool _selected;
		private int _id;
		#endregion
		
		public PurchasedItem(string key){
			// Every pref key is built on this prefix, so key "gem" gives
			// "ShopControllerItem_gem_Purchased" and so on. Missing prefs read back as 0, so a new
			// item starts unpurchased and unselected, with id 0 and quantity 0.
			purchasedItemkey = string.Format("ShopControllerItem_{0}",key);
			_quantity = PlayerPrefs.GetFloat(string.Format("{0}_Quantity",purchasedItemkey));
			_purchased = PlayerPrefs.GetInt(string.Format("{0}_Purchased", purchasedItemkey)) > 0;
			_selected = PlayerPrefs.GetInt(string.Format("{0}_Selected", purchasedItemkey)) > 0;
			_id = PlayerPrefs.GetInt(string.Format("{0}_Id", purchasedItemkey));
		}
		
		public bool dirty{
			get{return _dirty;}
			set{}
		}
		
		public float quantity{
			get{return _quantity;}
			set{
				_quantity = value;
				_dirty = true;
			}
		}
		
		public bool purchased{
			get{return _purchased;}
			set{
				_purchased = value;
				int temp = _purchased ? 1 : 0;
				PlayerPrefs.SetInt(string.Format("{0}_Purchased", purchasedItemkey), temp);
			}
		}
		
		public bool selected{
			get{return _selected;}
			set{
				_selected = value;
				int temp = _selected ? 1 : 0;
				PlayerPrefs.SetInt(string.Format("{0}_Selected", purchasedItemkey), temp);
			}
		}
		
		public int id{
			get{return _id;}
			set{
				_id = value;
				PlayerPrefs.SetInt(string.Format("{0}_Id", purchasedItemkey), _id);
			}
		}
		
		/// <summary>
		/// Writes the pending quantity and clears dirty; without this call, a quantity change never
		/// reaches PlayerPrefs.
		/// </summary>
		public void SaveQuantity(){
			PlayerPrefs.SetFloat(string.Format("{0}_Quantity",purchasedItemkey), _quantity);
			_dirty = false;
		}
	}
	
	public sealed class ShopController : SingletonBase<ShopController>{
		bool populated = false;
		private Hashtable items;
		
	    public bool loadItemsOnStartUp = true;
		public int numberOfItems = 10;
		
		/// <summary>
		/// Field initializers run before this body, so the table gets capacity numberOfItems (10).
		/// </summary>
		ShopController(){
			if(loadItemsOnStartUp){
				populate();
			}
		}
	
		private void populate(){
			if(populated == true) return;
			populated = true;
			
			Debug.Log("Calling keychain to get a new hash table");
			items = null;
	
			if(items == null){
				Debug.Log("Creating new hash table");
				items = new Hashtable(numberOfItems);
			}else{
				Debug.Log("We have found a hash table from data access");
			}
		}
		
		/// <summary>
		/// Repeat keys return the same cached instance, so all callers share one object and its
		/// unsaved quantity.
		/// </summary>
		public PurchasedItem purchasedItem(string value){
			if(!loadItemsOnStartUp){
				populate();
			}
			PurchasedItem p = null;
			
			if(!items.ContainsKey(value)){
				p = new PurchasedItem(value);
				items.Add(value, p);
			}else{
				p = (PurchasedItem)items[value];
			}
			
			return p;
		}
	}
}
