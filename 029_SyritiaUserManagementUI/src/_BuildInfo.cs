/// <summary>
/// Holds fixed build metadata as compile-time constants (label, version and product strings, a
/// build number and an official-build flag), each copied into any code that reads it.
/// </summary>
internal static class _BuildInfo
{
   internal const string
      BuildLabel      = @"AF_V2.5.10286_Build270" ,
      BuildPrefix     = @"" ,
      BuildString     = @"270" ,
      BuildTime       = @"2022-09-09 20:19:56Z" ,
      BuildVersion    = @"V2.5.10286_Build0270" ,
      Company         = @"Example Automation Ltd" ,
      Copyright       = @"Copyright (c)  2006 - 2018" ,
      ProductName     = @"AF" ,
      ProductVersion  = @"2.5.10286" ;

   internal const int
      BuildNumber = 270;

   internal const bool
      IsOfficialBuild = false;
}
