// A plain stand-in for the Unity engine (see README.md): behaviours, coroutines and yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)Engine.Call(this, methodName), methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public void StopCoroutine(string methodName) => Stop(c => c.name == methodName);

        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);

        public void StopAllCoroutines() => Stop(c => true);

        /// <summary>
        /// A coroutine starts even when the object is inactive, unlike Unity, which refuses a
        /// coroutine on an inactive object and logs an error.
        /// </summary>
        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { owner = this, name = methodName, routine = routine };
            Engine.coroutines.Add(coroutine);
            // Runs to its first yield at once.
            coroutine.Step();
            return coroutine;
        }

        private void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in Engine.coroutines)
            {
                if (coroutine.owner == this && match(coroutine))
                {
                    coroutine.done = true;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal bool done;
        private int frame;
        private double until;

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
                return;
            }
            frame = Engine.frame;
            if (routine.Current is WaitForSeconds scaled)
            {
                until = Time.now + scaled.seconds;
            }
            else if (routine.Current is WaitForSecondsRealtime real)
            {
                until = Engine.realtime + real.seconds;
            }
        }

        /// <summary>A yield made in this frame waits for a later one.</summary>
        internal bool Ready()
        {
            if (done || frame == Engine.frame)
            {
                return false;
            }
            switch (routine.Current)
            {
                case WaitForSeconds _: return Time.now >= until - 1e-6;
                case WaitForSecondsRealtime _: return Engine.realtime >= until - 1e-6;
                case Coroutine other: return other.done;
                default: return true;
            }
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}
