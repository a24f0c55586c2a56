/*
 * A binding with no state of its own; Clone simply returns a new empty instance.
 */
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
	[System.Runtime.InteropServices.GuidAttribute("15691EBF-A2CF-4213-9280-E1AC5AE2A050")]
    public sealed class InheritedBinding : Binding 
    {
		public InheritedBinding() 
		{
		}

        public override Binding Clone() 
		{
            return new InheritedBinding ();
		}

	}
}
