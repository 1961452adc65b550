/*
 * Declares a disposable stream cipher that XORs into count bytes of a buffer starting at offset,
 * and tracks a position.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Cryptography
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStreamCipher : IDisposable
    {
        void ApplyCipherWithXor(byte[] buffer, int offset, int count);
        bool CanSetPosition { get; }
        Int64 Position { get; set; }
    }
}
