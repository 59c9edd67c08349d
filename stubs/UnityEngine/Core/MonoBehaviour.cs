// Stand-in for the Unity engine's MonoBehaviour and its coroutines: StartCoroutine by IEnumerator
// or by method name, StopCoroutine, StopAllCoroutines, and the yield instructions (null,
// WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame, another coroutine or IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _live, _started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            // Whether a fitting method was found is not checked here, so an unknown name makes the
            // next line throw, where Unity logs that the coroutine couldn't be started.
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            return Start((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }

        Coroutine Start(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            EngineHost.Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine) => Stop(c => c._routine == routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Stop(c => c._methodName == methodName);
        public void StopAllCoroutines() => Stop(c => true);

        void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in EngineHost.Coroutines) if (c._owner == this && match(c)) c._done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine. Nested IEnumerators run on a stack inside it; the frame loop resumes it
    // when its wait is over (see EngineHost.ResumeCoroutines).
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal readonly string _methodName;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal Phase _phase;
        internal int _resumeFrame;
        internal float _resumeTime;
        internal Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _routine = routine;
            _methodName = methodName;
            _stack.Push(routine);
        }

        internal bool Ready(Phase phase) =>
            !_done && _phase == phase && Time.frameCount >= _resumeFrame
            && Time.time + 1e-4f >= _resumeTime && (_waitFor == null || _waitFor._done);

        // Stops instead when the owner's object is inactive or destroyed.
        internal void Resume()
        {
            if (_owner._destroyed || !_owner.gameObject.activeInHierarchy) _done = true;
            else Step();
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        internal void Step()
        {
            while (!_done)
            {
                if (_stack.Count == 0)
                {
                    // Finished: a coroutine waiting on this one goes on at once.
                    _done = true;
                    foreach (Coroutine co in EngineHost.Coroutines.ToArray())
                        if (co._waitFor == this && co.Ready(co._phase)) co.Resume();
                    return;
                }
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    _done = true;
                    return;
                }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator inner)
                {
                    _stack.Push(inner);
                    continue;
                }
                _phase = current is WaitForFixedUpdate ? Phase.Fixed : current is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update;
                _resumeFrame = Time.frameCount + (current is WaitForEndOfFrame && !EngineHost.InEndOfFrame ? 0 : 1);
                _resumeTime = current is WaitForSeconds w ? Time.time + w._seconds : 0f;
                _waitFor = current as Coroutine;
                return;
            }
        }
    }
}
