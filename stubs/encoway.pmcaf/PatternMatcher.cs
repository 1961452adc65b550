// Stand-in for the third-party PMCAF pattern matcher (encoway.pmcaf): only the contracts that the
// object store's pattern matching calls. The real engine is not rebuilt here.
using System.Collections;

namespace encoway.pmcaf.PatternMatcher
{
    /// <summary>One element of a retrieval query (a pattern or a nested query).</summary>
    public interface IQueryElement
    {
    }

    /// <summary>A query or a quantor over queries.</summary>
    public interface IQueryOrQuantor
    {
    }

    /// <summary>A query: the elements that must all match.</summary>
    public interface IRetrievalQuery : IQueryElement
    {
        IList Elements { get; }
    }

    /// <summary>One element inside a pattern.</summary>
    public interface IPatternElement
    {
    }

    /// <summary>A pattern that matches one object.</summary>
    public interface IPattern : IQueryElement
    {
        IList Elements { get; }
    }

    /// <summary>A query together with the objects that matched it.</summary>
    public class Match
    {
        private readonly IRetrievalQuery query;
        private readonly ICollection elements;

        public Match(IRetrievalQuery query, ICollection elements)
        {
            this.query = query;
            this.elements = elements;
        }

        public IRetrievalQuery Query
        {
            get { return query; }
        }

        public ICollection Elements
        {
            get { return elements; }
        }
    }
}

namespace encoway.pmcaf.RuleEngine
{
    using encoway.pmcaf.PatternMatcher;

    /// <summary>An action that a rule runs when its condition matches.</summary>
    public interface IRuleAction
    {
    }

    /// <summary>An action run directly by the engine on a match or on its withdrawal.</summary>
    public interface IDirectRuleAction : IRuleAction
    {
    }

    /// <summary>A rule: a condition and the actions run on its matches.</summary>
    public interface IRule
    {
        IRetrievalQuery Condition { get; }

        IList Actions { get; }
    }
}

namespace encoway.pmcaf.Configuration
{
    /// <summary>Settings of the engine (none are read by the object store).</summary>
    public static class EngineConfiguration
    {
    }
}
