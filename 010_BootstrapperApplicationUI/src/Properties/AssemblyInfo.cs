using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Syritia.Tests")]
