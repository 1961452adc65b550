/// <summary>
/// Holds three shared static constructor handles, each null until some code assigns it.
/// </summary>
internal class ConstructorInfo_IecString
{
    public static System.Reflection.ConstructorInfo PreDefined;
    public static System.Reflection.ConstructorInfo UserDefined;
    public static System.Reflection.ConstructorInfo UserDefinedRetain;
}
