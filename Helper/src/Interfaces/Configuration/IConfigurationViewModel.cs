/*
 * A named configuration view model whose sub-views are indexed by string, with item lookup by
 * names and saving.
 */
using System.Collections.Generic;

namespace Helper.Interfaces.Configuration
{
    public interface IConfigurationViewModel: IConfirmSettings
    {
        string Name { get; }
        IConfigurationViewModel this[string idx] { get; }
        IEnumerable<IConfigItemValue> GetItems(IEnumerable<string> names);
        void SaveSettings();
    }
}
