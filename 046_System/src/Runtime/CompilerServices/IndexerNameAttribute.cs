namespace System.Runtime.CompilerServices
{
    using System;

    // When attached to an indexer declaration, this will tell compilers how to name the member.
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class IndexerNameAttribute : Attribute
    {
        public IndexerNameAttribute(string indexerName)
        {
        }
    }
}
