// Replacement for the Prism interaction classes (Prism is not served by the registry) that
// PasswordConfirmation derives from; PasswordConfirmation calls none of their members.
namespace Prism.Interactivity.InteractionRequest
{
    public class Notification
    {
    }

    public class Confirmation : Notification
    {
    }
}
