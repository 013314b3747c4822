/*
 * Offers static preloader show and hide calls whose bodies take no action.
 */
using UnityEngine;


public class WP8NativeUtils {

	public static void ShowPreloader() {}


	public static void HidePreloader() {}

}
