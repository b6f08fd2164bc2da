// Stand-in for Thread Ninja (CielaSpike): StartCoroutineAsync runs the coroutine in the frame loop,
// so the parts between JumpBack and JumpToUnity run on the main thread too; each jump waits a frame.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    public static class Ninja
    {
        public static readonly object JumpToUnity = new object();
        public static readonly object JumpBack = new object();
    }

    public static class ThreadNinjaMonoBehaviourExtensions
    {
        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            return behaviour.StartCoroutine(routine);
        }
    }
}
