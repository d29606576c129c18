// Stand-in for UnityEngine's coroutine types (Unity does not run here): Coroutine, YieldInstruction, WaitForSeconds and the other yield instructions, run by EngineHost's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Routine, Async }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Wait wait;
        internal int readyFrame;
        internal int readyFixedStep;
        internal double resumeTime;
        object waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            waiters.Clear();
        }

        void Finish()
        {
            done = true;
            foreach (Coroutine w in waiters.ToArray())
            {
                if (!w.done && w.waitingOn == this && !w.owner.destroyed && w.owner.m_gameObject.IsLive)
                {
                    w.Advance();
                }
            }
            waiters.Clear();
        }

        internal bool Ready(int phase)
        {
            if (done)
            {
                return false;
            }
            if (owner.destroyed || !owner.m_gameObject.IsLive)
            {
                Stop();
                return false;
            }
            switch (wait)
            {
                case Wait.Fixed:
                    return phase == 0 && EngineHost.fixedStepCount >= readyFixedStep;
                case Wait.EndOfFrame:
                    return phase == 2 && Time.frames >= readyFrame;
                case Wait.Routine:
                    return false;
            }
            if (phase != 1 || Time.frames < readyFrame)
            {
                return false;
            }
            switch (wait)
            {
                case Wait.Seconds:
                    return Time.now >= resumeTime - 1e-5;
                case Wait.Async:
                    return ((AsyncOperation)waitingOn).isDone;
            }
            return true;
        }

        internal void Advance()
        {
            waitingOn = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineHost.LogException(e);
                    Stop();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                readyFrame = Time.frames + 1;
                if (yielded is IEnumerator)
                {
                    stack.Push((IEnumerator)yielded);
                    continue;
                }
                if (yielded is WaitForSeconds)
                {
                    wait = Wait.Seconds;
                    resumeTime = Time.now + ((WaitForSeconds)yielded).seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                    readyFrame = EngineHost.phase == 2 ? Time.frames + 1 : Time.frames;
                }
                else if (yielded is WaitForFixedUpdate)
                {
                    wait = Wait.Fixed;
                    readyFixedStep = EngineHost.fixedStepCount + 1;
                }
                else if (yielded is Coroutine && !((Coroutine)yielded).done)
                {
                    wait = Wait.Routine;
                    waitingOn = yielded;
                    ((Coroutine)yielded).waiters.Add(this);
                }
                else if (yielded is AsyncOperation)
                {
                    wait = Wait.Async;
                    waitingOn = yielded;
                }
                else
                {
                    wait = Wait.Frame;
                }
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        double until = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = Time.unscaledNow + waitTime;
                }
                if (Time.unscaledNow >= until - 1e-5)
                {
                    until = -1;
                    return false;
                }
                return true;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_isDone;
        bool activation = true;

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_progress; }
        }

        public bool allowSceneActivation
        {
            get { return activation; }
            set { activation = value; }
        }

        /// <summary>
        /// This is a plain event, so a handler added after Complete has run is never called. Unity
        /// calls such a handler at once if the operation has already finished.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_progress = 1f;
            m_isDone = true;
            if (completed != null)
            {
                completed(this);
            }
        }
    }
}
