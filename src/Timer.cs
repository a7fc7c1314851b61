using System;
using System.Collections;
using UnityEngine;

public static class Timer
{
    /// <summary>
    /// Runs the action after delay seconds, as a coroutine of owner: it is dropped if owner is
    /// disabled first.
    /// </summary>
    public static void Schedule(MonoBehaviour owner, float delay, Action action)
    {
        owner.StartCoroutine(Run(delay, action));
    }

    private static IEnumerator Run(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
