namespace Helper
{
    /// <summary>
    /// Progress state with label and range
    /// </summary>
    public class ProgressData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="label">Progress label</param>
        /// <param name="min">Minimum and start value</param>
        /// <param name="max">Maximum value</param>
        public ProgressData(string label, int min, int max)
        {
            // Value starts at min; no check keeps it between Min and Max.
            Label = label;
            Value = min;
            Min = min;
            Max = max;
        }

        public string Label { get; set; }

        public int Value { get; set; }

        public int Min { get; set; }

        public int Max { get; set; }
    }
}
