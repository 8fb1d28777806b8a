/*
 * Keeps one lazily created, shared list of listeners and calls GetNotification on each of them
 * whenever OpenBooster is invoked; CardDeckController invokes it after a card upgrade.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenBoosterEventDispacher
{
    static OpenBoosterEventDispacher instance;

    public static OpenBoosterEventDispacher Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new OpenBoosterEventDispacher();
            }
            return instance;
        }
    }

    /// <summary>
    /// Stays null until the first Subscribe; duplicates are not filtered, so a listener subscribed
    /// twice is notified twice.
    /// </summary>
    List<OpenBoosterListener> listeners;
    public void Subscribe(OpenBoosterListener listener)
    {
        if (listeners == null)
            listeners = new List<OpenBoosterListener>();

        listeners.Add(listener);
    }

    public void Unsubscribe(OpenBoosterListener listener)
    {
        // List.Remove drops only the first matching entry.
        if (listener != null && listeners != null)
            if (listeners.Contains(listener))
                listeners.Remove(listener);

    }

    public void OpenBooster()
    {
        if (listeners != null)
            foreach (var item in listeners)
            {
                item.GetNotification();
            }
    }

}
