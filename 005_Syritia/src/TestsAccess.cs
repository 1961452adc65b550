// The assembly readers are internal; the test project reaches them.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Syritia.Tests")]
