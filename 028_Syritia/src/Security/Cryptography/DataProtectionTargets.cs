/*
 * Flags naming what data protection targets; the single members take separate bits so they combine
 * by bitwise OR.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Cryptography
{
    [Flags]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum DataProtectionTargets
    {
        None = 0,
        Confidentiality = 1,
        Authenticity = 2,
        /// <summary>
        /// Equals Confidentiality | Authenticity, that is 1 OR 2.
        /// </summary>
        ConfidentialityAndAuthenticity = 3,

        /// <summary>
        /// The user program on the device.
        /// </summary>
        UserProgram = 4,
    }
}
