using System;

namespace Helper
{
    /// <summary>
    /// This class contains a variable of type T. 
    /// </summary>
    /// <typeparam name="T">Type of message to log</typeparam>
    public class TypedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Save the type T 
        /// </summary>
        T m_arg;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="arg">Type T variable</param>
        public TypedEventArgs(T arg)
        {
            // The argument is stored as given; null is allowed.
            m_arg = arg;
        }

        /// <summary>
        /// Get type T variable
        /// </summary>
        public T Argument
        {
            get { return m_arg; }
        }
    }
}
