namespace LorlaRix.Graphics
{
    /// <summary>
    /// Inclusive range of ints whose setters keep Min no greater than Max by clamping the incoming
    /// value to the other bound.
    /// </summary>
    public struct IntRange
    {
        /// <summary>
        /// Shared by every IntRange; while true the setters store values as given so
        /// deserialization can set Min before Max in any order.
        /// </summary>
        public static bool ms_bIgnoreBounds = false;
        
        private int mMin;
        public int Min
        {
            get
            {
                return mMin;
            }
            set
            {
                if( ms_bIgnoreBounds )
                {
                    mMin = value;
                    return;
                }

                // Setting Min above Max pins it to Max, so a new range must raise Max before Min
                // or the Min change is lost.
                if( value <= Max )
                    mMin = value;
                else
                    mMin = Max;
            }
        }

        private int mMax;
        public int Max
        {
            get
            {
                return mMax;
            }
            set
            {
                if( ms_bIgnoreBounds )
                {
                    mMax = value;
                    return;
                }

                // Setting Max below Min pins it to Min; for example Min 10 with Max set to 5
                // leaves Max at 10.
                if( value >= Min )
                    mMax = value;
                else
                    mMax = Min;
            }
        }

        /// <summary>
        /// Create a range of Ints.
        /// </summary>
        /// <param name="min">Minimum Value</param>
        /// <param name="max">Maximum Value</param>
        public IntRange( int min, int max )
        {
            // Widest bounds first so the clamping setters below accept min and max as given; for
            // IntRange(5, 3) Min becomes 5 and then Max is clamped up to 5.
            mMin = int.MinValue;
            mMax = int.MaxValue;

            Min = min;
            Max = max;
        }

        /// <summary>
        /// Constrains value to the bounds of this range.
        /// </summary>
        /// <param name="value">The value to constrain.</param>
        /// <returns>Constrained version of input value.</returns>
        public float ConstrainValue( int value )
        {
            if( value < Min )
                return Min;

            if( value > Max )
                return Max;

            return value;
        }

        /// <summary>
        /// Chooses a value between Min and Max.
        /// </summary>
        /// <returns></returns>
        public int RandomValueInRange()
        {
            return (int)UtilityFunctions.GenerateRandomBetween( Min, Max );
        }
    }
}
