using System.Runtime.CompilerServices;

// The device stand-in answers with the same formatters; the tests check them.
[assembly: InternalsVisibleTo("PlcDevice")]
[assembly: InternalsVisibleTo("Syritia.Tests")]
