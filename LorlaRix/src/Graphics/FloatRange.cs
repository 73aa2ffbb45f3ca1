namespace LorlaRix.Graphics
{
    /// <summary>
    /// Inclusive range of floats whose setters keep Min no greater than Max by clamping the
    /// incoming value to the other bound.
    /// </summary>
    public struct FloatRange
    {
        /// <summary>
        /// Shared by every FloatRange; while true the setters store values as given so
        /// deserialization can set Min before Max in any order.
        /// </summary>
        public static bool ms_bIgnoreBounds = false;

        private float mMin;
        public float Min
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

        private float mMax;
        public float Max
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

                // Setting Max below Min pins it to Min; for example Min 0.5 with Max set to 0.2
                // leaves Max at 0.5.
                if( value >= Min )
                    mMax = value;
                else
                    mMax = Min;
            }
        }

        /// <summary>
        /// Create a range of floats.
        /// </summary>
        /// <param name="min">Minimum Value</param>
        /// <param name="max">Maximum Value</param>
        public FloatRange( float min, float max )
        {
            // Widest bounds first so the clamping setters below accept min and max as given rather
            // than clamping against zero.
            mMin = float.MinValue;
            mMax = float.MaxValue;

            Min = min;
            Max = max;
        }

        /// <summary>
        /// Constrains value to the bounds of this range.
        /// </summary>
        /// <param name="value">The value to constrain.</param>
        /// <returns>Constrained version of input value.</returns>
        public float ConstrainValue( float value )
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
        public float RandomValueInRange()
        {
            return UtilityFunctions.GenerateRandomBetween( Min, Max );
        }
    }
}
