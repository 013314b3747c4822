/*
 * Exposes a Kiwi_Common reference in the Inspector, also active in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Kiwi_VersionUpdate : MonoBehaviour {
	public Kiwi_Common kiwi_common;
}
