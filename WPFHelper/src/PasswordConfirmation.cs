using Prism.Interactivity.InteractionRequest;

namespace WPFHelper
{
    /// <summary>
    /// Current <see cref="Prism"/> version at 8.1.97 uses old obsolete interaction system.
    /// Ideally Prism prevents checking and handling interactions without XAML, which is fairly useless in a majority of circumstances.
    /// </summary>
    [System.Obsolete("PRISM interactions are deprecated. Use MvvMDialogs / IDialogServiceEx instead.")]
    public class PasswordConfirmation : Confirmation
    {
        public PasswordConfirmation(string expectedPassword)
        {
            // Starts false, so a dialog closed before any check reads as unconfirmed.
            PasswordIsValid = false;
            ExpectedPassword = expectedPassword;
        }

        /// <summary>
        /// Stored as passed in; the constructor accepts null.
        /// </summary>
        public string ExpectedPassword { get; }

        /// <summary>
        /// Set by <see cref="PasswordConfirmationView"/>
        /// </summary>
        public bool PasswordIsValid { get; set; }
    }
}
