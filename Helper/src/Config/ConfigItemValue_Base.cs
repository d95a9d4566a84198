using System;
using System.ComponentModel;

namespace Helper.Config
{
    /// <summary>
    /// Base of the composite values a configuration item holds (ranges, lists, selections, curves).
    /// </summary>
    [Serializable]
    public abstract class ConfigItemValue_Base : INotifyPropertyChanged, ICloneable
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected ConfigItemValue_Base()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
