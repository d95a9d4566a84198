/*
 * Event signature that pairs a sender with generically typed event arguments.
 */
using System;

namespace Helper
{
    public delegate void TypedEventDelegate<T>(Object sender, TypedEventArgs<T> e);
}
