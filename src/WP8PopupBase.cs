/*
 * Holds a popup's title, message and completion callback, which defaults to an empty delegate.
 */
using System;
using UnityEngine;

public class WP8PopupBase : MonoBehaviour
{
    public string title;

    public string message;

    public Action<WP8DialogResult> OnComplete = delegate(WP8DialogResult a)
    {
    };
}
