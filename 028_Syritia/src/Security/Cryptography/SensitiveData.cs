namespace Syritia.Security.Cryptography
{
    using System;

    /// <summary>
    /// Holds secret bytes, such as a password, in a copy of its own that <see cref="Clear"/> wipes.
    /// </summary>
    public sealed class SensitiveData
    {
        private readonly byte[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="SensitiveData"/> class with a copy of the data.
        /// </summary>
        /// <param name="data">The secret bytes.</param>
        public SensitiveData(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            this.data = (byte[])data.Clone();
        }

        /// <summary>
        /// Gets a copy of the secret bytes.
        /// </summary>
        /// <returns>The bytes; all zero after <see cref="Clear"/>.</returns>
        public byte[] ToArray()
        {
            return (byte[])this.data.Clone();
        }

        /// <summary>
        /// Overwrites the secret bytes with zeros.
        /// </summary>
        public void Clear()
        {
            Array.Clear(this.data, 0, this.data.Length);
        }
    }
}
