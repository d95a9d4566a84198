using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Helper.Config;
using Helper;

namespace Helper
{
    /// <summary>
    /// provides a filtering base item to filter out different values
    /// depending on the actual implementation
    /// </summary>
    public abstract class ValueRangeFilterItem<T> : BaseFilterItem, IConfigurationObject
    {

        public const string ITEM_RANGE = "Range";
        public const string ITEM_SELECTED = "Selected";
        protected ConfigItem m_cfgItem_Range;
        protected ConfigItem m_cfgItem_Selected;

        /// <summary>
        /// gets the default value for type T
        /// </summary>
        /// <returns></returns>
        protected abstract T GetDefault();

        /// <summary>
        /// This stays VALID_TYPES_COUNT unless T is double or int.
        /// </summary>
        private  ConfigItem.CfgItemType m_type = ConfigItem.CfgItemType.VALID_TYPES_COUNT;

       
        /// <summary>
        /// constructor
        /// </summary>
        public ValueRangeFilterItem(Configuration fileCfg) : base(fileCfg.Name)
        {
            // fileCfg.Name is already read in the base call, so fileCfg must not be null.
            // LoadConfig is virtual, so an override runs before the derived constructor body.
            this.LoadConfig(fileCfg);
        }

        protected override void LoadConfig(Configuration fileCfg)
        {
            base.LoadConfig(fileCfg);
            if (fileCfg != null)
            {

                Helper.Config.ConfigItem itemRange = fileCfg.GetItemByName(ITEM_RANGE, false);
                Helper.Config.ConfigItem itemSelected = fileCfg.GetItemByName(ITEM_SELECTED, false);

                // Both items must exist. If either is missing, the range and the selection both
                // default to GetDefault()..GetDefault(), for example 0..0.
                if (itemRange != null && itemSelected!=null)
                {
                    // The stored values must be CfgType_List<T>. Otherwise `as` yields null and
                    // reading First throws.
                    Helper.Config.CfgType_List<T> lstRange = itemRange.Value as Helper.Config.CfgType_List<T>;
                    Helper.Config.CfgType_List<T> lstSelected = itemSelected.Value as Helper.Config.CfgType_List<T>;
                    // This must precede SelMin/SelMax, because those setters write into the items
                    // created here. The selection starts equal to the range and is then
                    // overwritten by the stored values.
                    InitMinMaxValues(lstRange.First, lstRange.Last);
              
                    this.SelMin = lstSelected.First;
                    this.SelMax = lstSelected.Last;
                }
                else //set defaults
                {
                    InitMinMaxValues(GetDefault(), GetDefault());
                }
            }
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name">name of the filter</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        public ValueRangeFilterItem(String name, T min, T max) : base(name)
        {
            InitMinMaxValues(min, max);
        }


        
        private void InitMinMaxValues(T min, T max)
        {
            // The item type comes from the runtime type of min, so min must not be null.
            if (min.GetType() == typeof(double))
            {
                m_type = ConfigItem.CfgItemType.cfgDoubleList;
            }
            else if (min.GetType() == typeof(int))
            {
                m_type = ConfigItem.CfgItemType.cfgIntList;
            }

            m_cfgItem_Range = base.NewItem(ITEM_RANGE, m_type, "");
            m_cfgItem_Selected = base.NewItem(ITEM_SELECTED, m_type, ""); 

            CfgType_List<T> list = m_cfgItem_Range.Value as CfgType_List<T>;
            // The values are both added to the list and mirrored in First/Last. For example, min 0
            // and max 100 give the range [0, 100] and the selection [0, 100].
            list.Add(min);
            list.Add(max);
            list.First = min;
            list.Last = max;
            CfgType_List<T> listSelected = m_cfgItem_Selected.Value as CfgType_List<T>;

            listSelected.Add(min);
            listSelected.Add(max);
            listSelected.First = min;
            listSelected.Last = max;
        }

        /// <summary>
        /// gets/sets the absolute minimum of this filter item.
        /// </summary>
        public T AbsMin
        {
            get
            {
                return (m_cfgItem_Range.Value as Helper.Config.CfgType_List<T>).First;
            }
            set
            {
                (m_cfgItem_Range.Value as Helper.Config.CfgType_List<T>).First = value;
                OnPropertyChanged("AbsMin");
            }
        }

        /// <summary>
        /// gets/sets the absolute maxmimum of this filter item
        /// </summary>
        public T AbsMax
        {
            get
            {
                return (m_cfgItem_Range.Value as Helper.Config.CfgType_List<T>).Last;
            }
            set
            {
                (m_cfgItem_Range.Value as Helper.Config.CfgType_List<T>).Last = value;
                OnPropertyChanged("AbsMax");
            }
        }

        /// <summary>
        /// gets/sets the selected min-value of this filter item
        /// </summary>
        public virtual T SelMin
        {
            get
            {
                return (m_cfgItem_Selected.Value as Helper.Config.CfgType_List<T>).First;
            }
            set
            {
                (m_cfgItem_Selected.Value as Helper.Config.CfgType_List<T>).First = value;
                OnPropertyChanged("SelMin");
            }
        }

        /// <summary>
        /// gets/sets the selected maximum-value of this filter item
        /// </summary>
        public virtual T SelMax
        {
            get
            {
                return (m_cfgItem_Selected.Value as Helper.Config.CfgType_List<T>).Last;
            }
            set
            {
                (m_cfgItem_Selected.Value as Helper.Config.CfgType_List<T>).Last = value;
                OnPropertyChanged("SelMax");
            }
        }

        /// <summary>
        /// resets the item to its min/max values
        /// </summary>
        public override void ResetItem()
        {
            // Both setters run, so SelMin and SelMax change notifications are raised.
            this.SelMin = this.AbsMin;
            this.SelMax = this.AbsMax;
        }
    }

    /// <summary>
    /// provides a filtering item that is using a minimum and a maximum value
    /// defined as floating number
    /// </summary>
    public class DoubleFilterItem : ValueRangeFilterItem<Double>
    {
        /// <summary>
        /// ctor for serializing db structures
        /// </summary>
        /// <param name="fileCfg"></param>
        public DoubleFilterItem(Configuration fileCfg) : base(fileCfg)
        {
        }

        /// <summary>
        /// overridden ctor
        /// </summary>
        public DoubleFilterItem(String name, Double min, Double max) : base(name, min, max)
        {
        }

        /// <summary>
        /// gets the default value for type T (double)
        /// </summary>
        protected override double GetDefault()
        {
            return 0.0;
        }

        /// <summary>
        /// base implementation not designed to be overridden, can be overriden by subclasses
        /// </summary>
        /// <param name="item">item to match agains the min/max values</param>
        /// <returns>true if the given filter item</returns>
        public override Boolean Matches(ConfigItem item)
        {
            Boolean retVal = true;
            // Only cfgDouble items are range-checked. Items of other types pass this check and
            // depend on base.Matches alone.
            if (item != null && item.Type == ConfigItem.CfgItemType.cfgDouble)
            {
                // Bounds are inclusive. With 1.0..5.0, a value of 5.0 matches and 5.1 does not.
                // NaN fails both comparisons and therefore matches.
                if (item.ValueAsDouble< this.SelMin || item.ValueAsDouble > this.SelMax)
                {
                    retVal = false;
                }
            }
            // base.Matches is still evaluated, so its own rules apply in addition to the range.
            return base.Matches(item) && retVal;
        }

        public override double SelMin { get => base.SelMin; set => base.SelMin = value; }
        public override double SelMax { get => base.SelMax; set => base.SelMax = value; }
    }

    /// <summary>
    /// provides a filtering item that is using a minimum and a maximum value
    /// defined as an integer number
    /// </summary>
    [DebuggerDisplay("Selected: {SelMin}..{SelMax}")]
    public class IntFilterItem : ValueRangeFilterItem<Int32>
    {

        /// <summary>
        /// ctor for serializing db structures
        /// </summary>
        /// <param name="fileCfg"></param>
        public IntFilterItem(Configuration fileCfg) : base(fileCfg)
        {
        }

        /// <summary>
        /// overridden ctor
        /// </summary>
        public IntFilterItem(String name, Int32 min, Int32 max) : base(name, min, max)
        {
        }

        /// <summary>
        /// gets the default value for type T (int)
        /// </summary>
        protected override int GetDefault()
        {
            return 0;
        }

        /// <summary>
        /// base implementation not designed to be overridden, can be overriden by subclasses
        /// </summary>
        /// <param name="item">item to match agains the min/max values</param>
        /// <returns>true if the given filter item</returns>
        public override Boolean Matches(ConfigItem item)
        {
            Boolean retVal = true;
            if (item != null && item.Type == ConfigItem.CfgItemType.cfgInt)
            {
                // Bounds are inclusive. With 1..5, a value of 5 matches and 6 does not. Non-cfgInt
                // items skip this check.
                if (item.ValueAsInt < this.SelMin || item.ValueAsInt > this.SelMax)
                {
                    retVal = false;
                }
            }
            return base.Matches(item) && retVal;
        }
    }

    /// <summary>
    /// provides a filtering item that is used to determine if a boolean should be used or not
    /// </summary>
    public class BoolFilterItem : BaseFilterItem
    {
        public const string ITEM_SELECTED = "Selected";
        protected ConfigItem m_cfgItem_Selected;

        public BoolFilterItem(String name, Boolean val) : base(name)
        {
            m_cfgItem_Selected = base.NewItem(ITEM_SELECTED, ConfigItem.CfgItemType.cfgBool, "");
            m_cfgItem_Selected.Value = val;
        }

        /// <summary>
        /// Chaining to the other constructor creates the Selected item before LoadConfig writes
        /// into it. If the configuration lacks Selected, the value stays true.
        /// </summary>
        public BoolFilterItem(Configuration fileCfg) : this(fileCfg.Name,true)
        {
            this.LoadConfig(fileCfg);
        }

        protected override void LoadConfig(Configuration fileCfg)
        {
            base.LoadConfig(fileCfg);
            if (fileCfg != null)
            {
                Helper.Config.ConfigItem cfgItem = fileCfg.GetItemByName(ITEM_SELECTED, false);
                if (cfgItem != null)
                {
                    // The stored value must be a boxed Boolean, or this cast throws
                    // InvalidCastException.
                    this.SelVal = (Boolean)cfgItem.Value;
                }
            }
        }

        /// <summary>
        /// gets/sets the selected value
        /// </summary>
        public Boolean SelVal
        {
            get
            {
                return (Boolean)m_cfgItem_Selected.Value;
            }
            set
            {
                m_cfgItem_Selected.Value = value;
                OnPropertyChanged("SelVal");
            }
        }

        /// <summary>
        /// base implementation not designed to be overridden, can be overriden by subclasses
        /// </summary>
        /// <param name="item">item to match agains the selected value</param>
        /// <returns>true if the given filter item</returns>
        public override Boolean Matches(ConfigItem item)
        {
            
            Boolean retVal = true;
            if (item != null && item.Type == ConfigItem.CfgItemType.cfgBool)
            {
                // Only cfgBool items are compared. Items of other types pass this check.
                retVal = ((Boolean)item.Value == this.SelVal);
            }
            return base.Matches(item) && retVal;
        }

        /// <summary>
        /// resets the item
        /// </summary>
        public override void ResetItem()
        {
        }
    }

    /// <summary>
    /// Generic Class to store XY-pairs of any standard type
    /// </summary>
    /// <typeparam name="X">Chart-Scale</typeparam>
    /// <typeparam name="Y">Y-Value</typeparam>
    public class GenericPointCollection<X, Y> : System.Collections.ObjectModel.ObservableCollection<Helper.GenericPoint<X, Y>>
    {
        public GenericPointCollection() : base()
        { }

        public GenericPointCollection(IEnumerable<Helper.GenericPoint<X, Y>> points) : base(points)
        { }

        /// <summary>
        /// Sorts the given point collection by the X-axis value
        /// </summary>
        /// <returns>a list of GenericPoints, that are sorted by the X-Value</returns>
        public GenericPointCollection<X, Y> SortX()
        {
            // This returns a new collection and leaves this one unchanged. The ordering is stable,
            // so points with equal X keep their relative order. X must have a default ordering, or
            // sorting throws.
            return new GenericPointCollection<X, Y>((from point in this orderby point.X select point).ToList());
        }
    }

    public class GenericPoint<tX, tY>
    {

        public GenericPoint() { }
        public GenericPoint(tX x, tY y)
        {
            X = x;
            Y = y;
        }
        public tX X { get; set; }
        public tY Y { get; set; }
    }
}
