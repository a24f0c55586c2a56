// Stand-in for the AMO core (Microsoft.AnalysisServices): AnnotationCollection, the annotations of an object.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;

    /// <summary>The annotations of an object.</summary>
    public sealed class AnnotationCollection : CollectionBase
    {
        /// <summary>The annotation at the index.</summary>
        public Annotation this[int index]
        {
            get { return (Annotation)List[index]; }
        }

        /// <summary>Adds the annotation.</summary>
        public int Add(Annotation item)
        {
            return List.Add(item);
        }

        /// <summary>The annotation with the name, or null.</summary>
        public Annotation Find(string name)
        {
            foreach (Annotation item in List)
            {
                if (string.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>The text of the annotation with the name, or null.</summary>
        public string GetText(string name)
        {
            Annotation item = Find(name);
            return item == null ? null : item.Text;
        }

        /// <summary>Sets the text of the annotation with the name, adding it when there is none; null removes it.</summary>
        public void SetText(string name, string text)
        {
            Annotation item = Find(name);
            if (text == null)
            {
                if (item != null)
                {
                    List.Remove(item);
                }
            }
            else if (item == null)
            {
                List.Add(new Annotation(name, text));
            }
            else
            {
                item.Text = text;
            }
        }

        /// <summary>Replaces the destination's annotations by copies of these.</summary>
        public void CopyTo(AnnotationCollection destination)
        {
            destination.Clear();
            foreach (Annotation item in List)
            {
                destination.Add(item.Clone());
            }
        }
    }
}
