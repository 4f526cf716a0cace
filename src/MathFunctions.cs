using System;

//Project: DevilMonkey
//File: MathFunctions.cs
//Contains custom delegate definitions.

namespace Engine
{
    public delegate bool EventHandlerBool(object sender, EventArgs e);
    /// <summary>
    /// Holds a start and an end with no check that one precedes the other.
    /// </summary>
    public struct Range<T>
    {
        public T start;
        public T end;
    }

}
