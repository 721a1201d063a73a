// Stand-in for the Unity engine's coroutines (Coroutine, YieldInstruction, WaitForSeconds in UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A running routine: a stack of enumerators (nested IEnumerators run inside it) and what it waits on.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int yieldFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (Time.frameCount <= yieldFrame)
                return false;
            // Unity also waits on other instructions, such as WaitForEndOfFrame; here any other
            // yielded object resumes on the next frame, as null does.
            if (waitFor is WaitForSeconds)
                return Time.time >= resumeAt;
            if (waitFor is WWW www)
                return www.isDone;
            if (waitFor is Coroutine other)
                return other.done;
            return true;
        }

        // Runs until the next yield that has to wait, or to the end.
        internal void Advance()
        {
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e, RoutineName(top));
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                    resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }

        // "<Name>d__3" nested in the declaring class -> "Class.Name".
        static string RoutineName(IEnumerator routine)
        {
            Type t = routine.GetType();
            string n = t.Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            string method = a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
            return (t.DeclaringType != null ? t.DeclaringType.Name : t.Name) + "." + method;
        }
    }
}
