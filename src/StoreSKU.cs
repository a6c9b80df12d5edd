/*
 * Store product id and consumable flag that a buy button carries.
 */
using UnityEngine;

public class StoreSKU : MonoBehaviour {

	public string sku;
	public bool isConsumable;
}
