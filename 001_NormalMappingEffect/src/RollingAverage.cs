using System.Linq;

namespace NormalMappingEffect
{
    /// <summary>
    /// Fixed-size ring buffer average. Before the buffer is full, the average covers only the
    /// samples added so far.
    /// </summary>
    class RollingAverage
    {
        private float[] sampleValues;
        private int sampleCount;
        private float valueSum;

        private int currentPosition;

        /// <summary>
        /// A class for generating accurate running averages
        /// </summary>
        /// <param name="sampleCount">The number of samples to average</param>
        public RollingAverage(int sampleCount)
        {
            // sampleCount must be at least 1; a zero length makes the first AddValue index out of
            // range.
            this.sampleValues = new float[sampleCount];
        }

        /// <summary>
        /// Add a new value into the rolling average
        /// </summary>
        /// <param name="newValue">The value to add</param>
        public void AddValue(float newValue)
        {
            // Remove the lost value from valueSum
            valueSum -= sampleValues[currentPosition];

            // Overwrite it with the new value
            valueSum += newValue;
            // The sum is updated incrementally in O(1), replacing the oldest slot.
            sampleValues[currentPosition] = newValue;

            // Increase the current position
            currentPosition++;

            // If this is more than the number of samples counted so far
            if (currentPosition > sampleCount)
            {
                // Set the sampleCount to be the actual number added
                sampleCount = currentPosition;
            }

            // If this is more than the length of the array
            if (currentPosition >= sampleValues.Length)
            {
                // Reset current position
                currentPosition = 0;
                // Add all items in array to valueSum
                valueSum = 0.0f;
                // On each wrap the sum is rebuilt from the stored values, which bounds the float
                // drift from repeated add and subtract.
                foreach (float fVal in sampleValues)
                {
                    float val = (float)fVal;
                    valueSum += val;
                }
            }
        }

        /// <summary>
        /// The current average value of the rolling average
        /// </summary>
        public float AverageValue
        {
            get
            {
                // Returns 0 before any sample is added, instead of dividing by zero.
                if (sampleCount == 0)
                    return 0.0f;
                return valueSum / (float)sampleCount;
            }
        }
    }
}
