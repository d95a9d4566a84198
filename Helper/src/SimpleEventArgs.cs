using System;

namespace Helper
{
    /// <summary>
    /// Simple event args that are able to carry an object for events.
    /// The <see cref="Val"/> holds the value.
    /// </summary>
    public class SimpleEventArgs : EventArgs
    {
        /// <summary>
        /// Carries one value of any type for an event.
        /// </summary>
        public SimpleEventArgs(object val)
        {
            Val = val;
        }

        public object Val { get; }
    }

    /// <summary>
    /// <see cref="SimpleEventArgs"/>
    /// </summary>
    /// <typeparam name="T">Generic value the event args should use</typeparam>
    public class SimpleEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Typed version that avoids casting Val.
        /// </summary>
        public SimpleEventArgs(T val)
        {
            Val = val;
        }

        public T Val { get; }
    }
}
