/*
 * Wraps an in-app purchase init status code as a result that is successful only when the code is
 * 0. Both product properties read the manager's current list.
 */
using UnityEngine;
using System.Collections.Generic;


public class WP8_InAppsInitResult : WP8_Result {

	public WP8_InAppsInitResult(int statusCode):base(statusCode == 0) {
	}

	[System.Obsolete("This property is deprecated. Use 'Products' property instead")]
	public List<WP8ProductTemplate> products {
		get  {
			return Products;
		}
	}	

	public List<WP8ProductTemplate> Products {
		get  {
			return WP8InAppPurchasesManager.Instance.Products;
		}
	}	
}
