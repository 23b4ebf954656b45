// Stand-in for the Unity engine (UnityEngine): coroutines and their yield instructions, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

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

public sealed class WaitForEndOfFrame : YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    internal int resumeFrame;
    internal double resumeTime;
    internal bool endOfFrame;
    internal Coroutine waitingFor;
}

internal static class Coroutines
{
    internal static readonly List<Coroutine> all = new List<Coroutine>();

    // Runs to the first yield at once, as Unity does.
    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
    {
        var c = new Coroutine { owner = owner, routine = routine };
        all.Add(c);
        Step(c);
        return c;
    }

    internal static void Stop(MonoBehaviour owner, Coroutine only)
    {
        foreach (Coroutine c in all.ToArray())
        {
            if (c.owner == (object)owner && (only == null || c == only))
            {
                c.done = true;
                all.Remove(c);
            }
        }
    }

    private static void Step(Coroutine c)
    {
        bool more;
        try
        {
            more = c.routine.MoveNext();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            more = false;
        }
        if (c.done)
        {
            return;
        }
        if (!more)
        {
            Finish(c);
            return;
        }
        object y = c.routine.Current;
        c.resumeFrame = World.frame + 1;
        c.resumeTime = y is WaitForSeconds w ? Time.now + w.seconds : 0;
        c.endOfFrame = y is WaitForEndOfFrame;
        c.waitingFor = null;
        if (c.endOfFrame)
        {
            c.resumeFrame = World.frame;
        }
        if (y is IEnumerator nested)
        {
            y = Start(c.owner, nested);
        }
        if (y is Coroutine inner && !inner.done)
        {
            c.waitingFor = inner;
        }
    }

    // A coroutine waiting on this one goes on at once.
    private static void Finish(Coroutine c)
    {
        c.done = true;
        all.Remove(c);
        foreach (Coroutine parent in all.ToArray())
        {
            if (parent.waitingFor == c && !parent.done)
            {
                parent.waitingFor = null;
                Step(parent);
            }
        }
    }

    internal static void Run(bool endOfFrame)
    {
        foreach (Coroutine c in all.ToArray())
        {
            if (c.done || c.waitingFor != null || c.endOfFrame != endOfFrame || World.frame < c.resumeFrame || c.resumeTime > Time.now + 1e-6)
            {
                continue;
            }
            Step(c);
        }
    }
}
