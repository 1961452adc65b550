namespace Syritia.Common
{
    using System;

    /// <summary>
    /// A value computed by a method on first use and kept; a failing method is called again on the next use.
    /// </summary>
    public sealed class LazySlim<T>
    {
        private readonly Func<T> valueFactory;
        private readonly object syncRoot = new object();
        private bool isValueCreated;
        private T value;

        public LazySlim(Func<T> valueFactory)
        {
            if (valueFactory == null)
            {
                throw new ArgumentNullException("valueFactory");
            }
            this.valueFactory = valueFactory;
        }

        /// <summary>Gets whether the value was computed.</summary>
        public bool IsValueCreated
        {
            get { return this.isValueCreated; }
        }

        /// <summary>Gets the value, computing it on first use.</summary>
        public T Value
        {
            get
            {
                if (!this.isValueCreated)
                {
                    lock (this.syncRoot)
                    {
                        if (!this.isValueCreated)
                        {
                            this.value = this.valueFactory();
                            this.isValueCreated = true;
                        }
                    }
                }
                return this.value;
            }
        }
    }
}
