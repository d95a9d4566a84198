namespace Helper
{


    /// <summary>
    /// Simple exceptions that occour at Image Stack measurements.
    /// The main attribute is that it takes a comment with an addtional message.
    /// When you pass a message that is in brackets you can set inBrackets to true and message will be in the brackets.
    /// </summary>
    public class MelronoImageStackException : MelronoException
    {
        public MelronoImageStackException(string message) : base(message)
        {
        }
        /// <summary>
        /// Adds a blank line and the bracketed text below the message.
        /// </summary>
        public MelronoImageStackException(string message, string inBrackets) : base(message + "\r\n\r\n(" + inBrackets + ")")
        {
        }
    }
}
