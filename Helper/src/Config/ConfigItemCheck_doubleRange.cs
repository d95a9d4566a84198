/*
 * Range check over doubles, mapped to `FLOAT` columns for database storage. `CheckSetOk` also
 * accepts range and list values and checks each contained number against the same bounds.
 */
using System.Data.Linq.Mapping;

namespace Helper.Config
{
    public class ConfigItemCheck_doubleRange : ConfigItemCheck_Range<double>
    {
        //  key for config item check database upload for get non parameters instance; shall have same name
        public ConfigItemCheck_doubleRange()
            : this(0, 0)
        {
        }

        public ConfigItemCheck_doubleRange(double minValue, double maxValue)
            : base(minValue, maxValue)
        {
        }

        /// <summary>
        /// The override exists only to attach the column mapping; the value is still kept by the
        /// base class.
        /// </summary>
        [Column(Storage = "minValue", DbType = "FLOAT")]
        public override double Min { get => base.Min; set => base.Min = value; }

        [Column(Storage = "maxValue", DbType = "FLOAT")]
        public override double Max { get => base.Max; set => base.Max = value; }

        /// <summary>
        /// Both ends of a range value must pass. For example, with bounds 0 to 3, a range from 1 to
        /// 5 is checked as 1 and then 5, and the check on 5 is what fails.
        /// </summary>
        public override void CheckSetOk(object value)
        {
            if (value is CfgType_DoubleRange)
            {
              base.CheckSetOk(((CfgType_DoubleRange)value).Min);
              base.CheckSetOk(((CfgType_DoubleRange)value).Max);
              return;
            }

            if (value is CfgType_DoubleList) {
              // Each element is checked in order, so the first failing element decides; an empty
              // list checks nothing.
              foreach (double tempItem in (CfgType_DoubleList)value)
              {
                base.CheckSetOk(tempItem);
              }
            }
            else
            {
              base.CheckSetOk(value);
            }
        }
    }
}
