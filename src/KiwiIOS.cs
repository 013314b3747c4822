/*
 * Declares an empty MonoBehaviour component that has no fields, methods or behavior of its own.
 */
using UnityEngine;

public class KiwiIOS : MonoBehaviour
{
}
