/*
 * Makes the attached Button buy the product whose id is set in the inspector, by registering Buy
 * as its click listener in Start.
 */
using UnityEngine;
using WordCross.Model;
using UnityEngine.UI;

namespace WordCross.Dialog{
	public class ProductButton : MonoBehaviour
	{
		public string id;

		public virtual void Start()
		{
		    GetComponent<Button>().onClick.AddListener(Buy);
		}

		private void Buy(){
			PurchaseController.instance.Buy(id);
		}
	}
    
}
