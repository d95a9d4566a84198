namespace Helper.Interfaces.Diag
{
    /// <summary>
    /// Views can use IsBusy to block new input while an operation is running.
    /// </summary>
    public interface IBusy
    {
        /// <summary>
        /// Determines if control is busy doing something.  
        /// </summary>
        bool IsBusy { get; set; }
    }
}
