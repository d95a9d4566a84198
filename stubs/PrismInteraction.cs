// Replacement for the Prism interaction classes (Prism is not served by the registry) that
// PasswordConfirmation derives from: a notification with a title and content, and a confirmation
// that also records whether it was confirmed.
namespace Prism.Interactivity.InteractionRequest
{
    public class Notification
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }

    public class Confirmation : Notification
    {
        public bool Confirmed { get; set; }
    }
}
