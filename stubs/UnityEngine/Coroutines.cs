// Stand-in for UnityEngine's MonoBehaviour, coroutines and yield instructions (Unity is not
// available here): StartCoroutine with null, WaitForSeconds (scaled time), WaitForFixedUpdate,
// WaitForEndOfFrame, AsyncOperation, WWW and nested coroutines; Invoke/InvokeRepeating by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Engine.Wait wait;
        internal int frame, fixedStep;
        internal double until;
        internal Coroutine child;
        internal AsyncOperation op;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone => done;
        public float progress => progressValue;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awakened, enabledState, started, pendingWake;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.name == methodName);
    }

    public static partial class Engine
    {
        internal enum Wait { Frame, Fixed, EndOfFrame }
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int fixedSteps;

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.destroyed || mb.owner.isAsset || !mb.owner.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
            coroutines.RemoveAll(c => c.owner == mb);
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
            object y = c.routine.Current;
            c.wait = Wait.Frame; c.frame = frameCount; c.fixedStep = fixedSteps;
            c.until = double.MinValue; c.child = null; c.op = null;
            switch (y)
            {
                case WaitForSeconds w: c.until = scaledTime + w.seconds; break;
                case WaitForFixedUpdate _: c.wait = Wait.Fixed; break;
                case WaitForEndOfFrame _: c.wait = Wait.EndOfFrame; break;
                case AsyncOperation a: c.op = a; break;
                case Coroutine co: c.child = co; break;
                case IEnumerator e: c.child = StartCoroutine(c.owner, e); break;
            }
        }

        static bool Ready(Coroutine c, Wait phase)
        {
            if (c.done || c.wait != phase) return false;
            switch (phase)
            {
                case Wait.Fixed: return fixedSteps > c.fixedStep;
                case Wait.EndOfFrame: return true;
            }
            if (frameCount <= c.frame) return false;
            if (c.child != null) return c.child.done;
            if (c.op != null) return c.op.isDone;
            return scaledTime + Eps >= c.until;
        }

        static void ResumeCoroutines(Wait phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (Ready(c, phase)) Advance(c);
        }

        // ---- Invoke / InvokeRepeating ----
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double due, repeat;
        }
        internal static readonly List<Invocation> invokes = new List<Invocation>();

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{name} couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = mb, name = name, method = m, due = scaledTime + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                for (int n = 0; n < 100 && invokes.Contains(i) && scaledTime + Eps >= i.due; n++)
                {
                    if (i.owner.destroyed) { invokes.Remove(i); break; }
                    // InvokeRepeating with a repeat rate of 0 or less runs once here, like Invoke,
                    // because the invocation is removed instead of rescheduled. Unity instead
                    // throws a UnityException when the repeat rate is not larger than 0.00001.
                    if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                    Call(i.owner, i.method, null);
                }
            }
        }
    }
}
