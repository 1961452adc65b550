/*
 * Defines six assembly-level attributes of the same shape, each storing the one string given to
 * its constructor in a read-only Value property. They share no state and hold no logic. A reader
 * gets a stamp back by fetching the attribute from the assembly and reading Value.
 */
using System;

/// <summary>
/// Build stamps that _BuildInfo writes into the assembly; each keeps its text for readers of the
/// assembly's attributes.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class BuildNumberAttribute : Attribute
{
    /// <summary>
    /// Value has no setter, so it only ever holds the text given in the assembly attribute.
    /// </summary>
    public BuildNumberAttribute(string value) { Value = value; }
    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class BuildDateAttribute : Attribute
{
    public BuildDateAttribute(string value) { Value = value; }
    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class BuildOfficialAttribute : Attribute
{
    public BuildOfficialAttribute(string value) { Value = value; }
    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class BuildPrefixAttribute : Attribute
{
    public BuildPrefixAttribute(string value) { Value = value; }
    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class BuildStringAttribute : Attribute
{
    public BuildStringAttribute(string value) { Value = value; }
    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class SourceTagAttribute : Attribute
{
    public SourceTagAttribute(string value) { Value = value; }
    public string Value { get; }
}
