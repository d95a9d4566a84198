/*
 * Holds a fixed list of texts and the one currently selected; a new instance selects the first
 * entry, or empty text when the list is empty. SelectValue is the only member that changes the
 * selection and refuses anything outside the list. A change is announced with an empty property
 * name, which WPF reads as all properties changed. Clone copies the list, so copies never share
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Helper.Config
{
    /// <summary>
    /// A choice of one entry from a fixed list of texts.
    /// </summary>
    [Serializable]
    public class CfgType_Select : ConfigItemValue_Base
    {
        private List<string> m_items;
        private string m_selected;

        public CfgType_Select()
            : this(new string[0])
        {
        }

        public CfgType_Select(IReadOnlyList<string> selectableItems)
        {
            // The items are copied, so later changes to the caller's list do not alter the
            // choices.
            m_items = selectableItems?.ToList() ?? new List<string>();
            m_selected = m_items.FirstOrDefault() ?? string.Empty;
        }

        public IReadOnlyList<string> Items => m_items;

        /// <summary>
        /// Selects an entry of the list; an entry not in the list is refused (thrown with
        /// throwOnError, else false is returned).
        /// </summary>
        public bool SelectValue(string value, bool throwOnError)
        {
            // The lookup is case-sensitive, so "Auto" does not match an item "auto".
            if (!m_items.Contains(value))
            {
                if (throwOnError)
                    throw new MelronoException(string.Format(HelperMessageResource.ConfigItem_ErrInvalidSelectItem, value, value));
                return false;
            }
            if (m_selected != value)
            {
                m_selected = value;
                // Reselecting the current entry returns true without raising a change.
                OnPropertyChanged(string.Empty);
            }
            return true;
        }

        public override object Clone()
        {
            var copy = (CfgType_Select)MemberwiseClone();
            copy.m_items = new List<string>(m_items);
            return copy;
        }

        public override bool Equals(object obj)
        {
            return obj is CfgType_Select other && other.m_selected == m_selected && other.m_items.SequenceEqual(m_items);
        }

        public override int GetHashCode()
        {
            // Only the selection is hashed, which agrees with Equals because equal values have
            // equal selections.
            return m_selected?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return m_selected;
        }
    }
}
