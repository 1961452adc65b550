using System.Diagnostics.CodeAnalysis; // needed for SuppressMessage

namespace System
{
/// <summary>
/// Defines the public keys used for strong-name signing.
/// </summary>
[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Defined by STRATON.")]
[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1312:VariableNamesMustBeCamelCase", Justification = "Defined by STRATON.")]
internal static class SyritiaSigning
{
    /// <summary>
    /// The public key (as hex string) used to sign the own DLLs.
    /// </summary>
    internal const string PublicKeySW = "00240000048000009400000006020000002400005253413100040000010001001152c44983ae03977eb2cec4efa2ce32c60a19fda5b6a0833d95073b94b1f31eaaccabb5ae9a5e690387bb5160e84238dfc3cea72a66e45faaf3c9a80df780c564ab3b01a0199c8098322706b6b73b61533209a3369e587fbe12d69a6959e0a666ae60a94da66d73a1ba51b1dacc7931555af0c9e3dfed19dc12dea0890dfaa6";

    /// <summary>
    /// The public key (as hex string) used to sign the external (partnerdll) DK DLLs.
    /// </summary>
    internal const string PublicKeyAA = "002400000480000094000000060200000024000052534131000400000100010067af3cef467737ff021bc34004b199f8c170de1d4b797429ed6cae84bdf78521c1738b38299c34afc3afe14032e9516a74bed03bcce270ca8757b3a6f2b1378b6a429c1f8ba973eba835a24e398dcf73c3dd89f4886d0126eb9e75f991cae777a2330efea856252b77f14da5265e9be58a5fc2ab8ac943df08b28793659afeae";
}
}
