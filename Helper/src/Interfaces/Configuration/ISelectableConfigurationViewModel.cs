/*
 * A configuration view model that also carries a settable selection flag.
 */
namespace Helper.Interfaces.Configuration;

public interface ISelectableConfigurationViewModel : IConfigurationViewModel, IConfirmSettings
{
    bool IsSelected { get; set; }
}
