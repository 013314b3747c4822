/*
 * Declares an empty MonoBehaviour component that has no fields or behavior.
 */
using UnityEngine;


public class KiwiIOS_Purchase : MonoBehaviour
{
}
