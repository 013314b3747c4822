/*
 * An empty class with no members or state.
 */
using UnityEngine;

public class PlayFabTemp {
}
