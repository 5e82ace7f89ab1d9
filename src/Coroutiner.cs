/*
 * Starts a coroutine without a MonoBehaviour by creating a fresh holder GameObject with a
 * CoroutinerInstance on each call.
 */
using UnityEngine;
using System.Collections;

public class Coroutiner
{
    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        GameObject holder = new GameObject("Coroutiner");
        CoroutinerInstance instance = holder.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
        return instance.ProcessWork(iterationResult);
    }
}
