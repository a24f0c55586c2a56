// Stand-in for the AMO core (Microsoft.AnalysisServices): ValidationResult, a design warning found on an object.
namespace Microsoft.AnalysisServices
{
    /// <summary>A design warning: the object, the rule and the text.</summary>
    public sealed class ValidationResult
    {
        private readonly IModelComponent source;
        private readonly ValidationRule rule;
        private readonly string description;

        internal ValidationResult(IModelComponent source, ValidationRule rule, string description)
        {
            this.source = source;
            this.rule = rule;
            this.description = description;
        }

        /// <summary>The object the warning is about.</summary>
        public IModelComponent Source { get { return source; } }

        /// <summary>The rule.</summary>
        public ValidationRule Rule { get { return rule; } }

        /// <summary>The text.</summary>
        public string Description { get { return description; } }
    }
}
