/*
 * An int range check that also checks a range value by its two bounds and a list value item by
 * item, against the same bounds.
 */
namespace Helper.Config
{
    public class ConfigItemCheck_intRange : ConfigItemCheck_Range<int>
    {
        public ConfigItemCheck_intRange()
            : this(0, 0)
        {
        }

        public ConfigItemCheck_intRange(int minValue, int maxValue)
            : base(minValue, maxValue)
        {
        }

        public override void CheckSetOk(object value)
        {
            if (value is CfgType_IntRange range)
            {
                // A Min outside the bounds throws before Max is checked.
                base.CheckSetOk(range.Min);
                base.CheckSetOk(range.Max);
            }
            else if (value is CfgType_IntList list)
            {
                foreach (int item in list)
                    base.CheckSetOk(item);
            }
            else
            {
                base.CheckSetOk(value);
            }
        }
    }
}
