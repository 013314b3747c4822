/*
 * Keeps the most recently opened menu in one shared static field.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour
{
    public static MenuBase currentBase = null;

    public virtual void Open()
    {
        currentBase = this;
    }
}
