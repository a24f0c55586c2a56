// Stand-in for the AMO core (Microsoft.AnalysisServices): Command, a command of an MDX script.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A command of an MDX script.</summary>
    public sealed class Command : ICloneable
    {
        #region Fields
        private string text;
        private AnnotationCollection annotations = new AnnotationCollection();
        #endregion

        /// <summary>Creates an empty command.</summary>
        public Command()
        {
        }

        /// <summary>Creates the command with the text.</summary>
        public Command(string text)
        {
            this.text = text;
        }

        /// <summary>The MDX text.</summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>The annotations.</summary>
        public AnnotationCollection Annotations
        {
            get { return annotations; }
        }

        /// <summary>Makes a copy.</summary>
        public Command Clone()
        {
            Command copy = new Command(text);
            annotations.CopyTo(copy.annotations);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
