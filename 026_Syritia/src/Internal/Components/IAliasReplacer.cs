/*
 * Interface for alias handling: two methods take an alias and a value, and the others count, test
 * or replace against a given string.
 */
namespace Syritia.Internal.Components
{
    internal interface IAliasReplacer
    {
        void DefineAlias(string alias, string value);

        void DefineOrOverride(string alias, string value);

        int GetAliasCount(string aliasString);

        bool IsAliasDefined(string alias);

        string Replace(string aliasString);
    }

}
