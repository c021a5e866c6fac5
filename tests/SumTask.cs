using System;

namespace DCFramework.Tests
{
    /// <summary>
    /// A task class of the tests, sent to the worker as XML with this assembly's bytes.
    /// </summary>
    public class SumTask
    {
        /// <summary>
        /// One per AppDomain: a domain that is kept counts on, a new one starts again at 1.
        /// </summary>
        private static int calls = 0;

        public int From { get; set; }

        public int To { get; set; }

        public int Sum()
        {
            int sum = 0;
            for (int i = From; i <= To; i++)
            {
                sum += i;
            }
            return sum;
        }

        public int Count()
        {
            return ++calls;
        }

        public int Fail()
        {
            throw new InvalidOperationException("Fail was called");
        }
    }
}
