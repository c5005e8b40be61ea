using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work queued from other threads (SDK callbacks) on the main thread, in Update.
/// </summary>
public class Loom : MonoBehaviour
{
    private static readonly List<Action> m_actions = new List<Action>();

    public static void QueueOnMainThread(Action action)
    {
        lock (m_actions)
        {
            m_actions.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (m_actions)
        {
            actions = m_actions.ToArray();
            m_actions.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
