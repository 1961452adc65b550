using System.Runtime.CompilerServices;

// The version checks of the starter are internal; the test project reaches them.
[assembly: InternalsVisibleTo("Syritia.Tests")]
