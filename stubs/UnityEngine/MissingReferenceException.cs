// Stand-in for Unity (UnityEngine.MissingReferenceException), not the real engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity throws it when a destroyed object is used (AudioManager catches it around PlayOneShot).
    /// </summary>
    public class MissingReferenceException : Exception
    {
    }
}
