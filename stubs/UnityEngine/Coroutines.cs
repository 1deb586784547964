// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
// A coroutine yields null (next frame), WaitForSeconds, WaitForEndOfFrame, a nested IEnumerator or
// a Coroutine (it waits for the inner one); EngineHost.Frame resumes them in Unity's order.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Inner }

        internal readonly MonoBehaviour owner;
        private readonly IEnumerator _routine;
        private Coroutine _waiter;
        internal Wait wait;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; _routine = routine; }

        internal void Stop() { done = true; }

        // Runs the routine up to its next yield; a finished inner coroutine resumes its waiter.
        internal void Resume()
        {
            while (!done)
            {
                if (owner == null) { done = true; return; }
                object y;
                try
                {
                    if (!_routine.MoveNext()) { Finish(); return; }
                    y = _routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                yieldFrame = Time.frameCount;
                var inner = y as Coroutine;
                if (y is IEnumerator e2)
                {
                    inner = new Coroutine(owner, e2);
                    EngineHost.coroutines.Add(inner);
                    inner.Resume();
                }
                if (inner != null)
                {
                    if (inner.done) continue;
                    inner._waiter = this;
                    wait = Wait.Inner;
                    return;
                }
                if (y is WaitForSeconds w) { wait = Wait.Seconds; resumeAt = Time.timeExact + w.seconds; }
                else wait = y is WaitForEndOfFrame ? Wait.EndOfFrame : Wait.NextFrame;
                return;
            }
        }

        private void Finish()
        {
            done = true;
            if (_waiter != null && !_waiter.done) _waiter.Resume();
        }
    }
}
