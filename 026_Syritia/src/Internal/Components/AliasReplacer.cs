namespace Syritia.Internal.Components
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Replaces aliases, such as %Temp%, in strings by their values. The pattern given to the
    /// constructor tells what an alias looks like; aliases are compared ignoring case.
    /// </summary>
    internal class AliasReplacer : IAliasReplacer
    {
        private readonly Regex aliasPattern;
        private readonly Dictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public AliasReplacer(string aliasPattern)
        {
            this.aliasPattern = new Regex(aliasPattern);
        }

        public void DefineAlias(string alias, string value)
        {
            // Dictionary.Add throws for an alias that is already defined.
            this.aliases.Add(alias, value);
        }

        public void DefineOrOverride(string alias, string value)
        {
            this.aliases[alias] = value;
        }

        public int GetAliasCount(string aliasString)
        {
            return this.aliasPattern.Matches(aliasString).Count;
        }

        public bool IsAliasDefined(string alias)
        {
            return this.aliases.ContainsKey(alias);
        }

        public string Replace(string aliasString)
        {
            // Aliases without a definition stay in the text as they are.
            return this.aliasPattern.Replace(aliasString, match =>
            {
                string value;
                return this.aliases.TryGetValue(match.Value, out value) && value != null ? value : match.Value;
            });
        }
    }
}
