namespace Syritia.Solvador.Common.VersionHandling
{
    /// <summary>
    /// Kinds of profile. The codes follow the order declared, starting at 0.
    /// </summary>
    public enum ProfileType
    {
        CoreProfile,                            // Z.B. CIL-Generator
        DeviceProfile,                          // Z.B. Gerätespezifische Assemblies (CoDeSys ...)
        LibraryProfile                          // Z.B. Bibliotheken von Benutzern oder Sicherheitsbibliotheken
    }
}
