/*
 * Numbers the compiler project versions from 1 through 9, with each member after the first marked
 * OptionalField. No member is zero, so default(CompilerProjectVersion) matches no named version.
 */
namespace Syritia.Internal.Compiler {
    using System.Runtime.Serialization;

    internal enum CompilerProjectVersion
    {
        FirstRelease = 1,
        [OptionalField]
        SecondVersion = 2,
        [OptionalField]
        ThirdVersion = 3,
        [OptionalField]
        FourthVersion = 4,
        [OptionalField]
        FifthVersion = 5,
        [OptionalField]
        SixthVersion = 6,
        [OptionalField]
        SeventhVersion = 7,
        [OptionalField]
        EighthVersion = 8,
        [OptionalField]
        NinthVersion = 9,
    }
}
