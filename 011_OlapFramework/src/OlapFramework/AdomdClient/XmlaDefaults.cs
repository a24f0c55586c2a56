/*
 * Holds default XMLA Batch and Cancel option values as compile-time constants used within the
 * assembly.
 */
namespace OlapFramework.AdomdClient
{
	internal static class XmlaDefaults
	{
		internal const long Batch_KeyErrorLimitDefault = 0;
		internal const bool Batch_ProcessAffecteObjectsDefault = false;
		internal const bool Batch_TransactionDefault = true;
		internal const bool Cancel_CancelAssociatedDefault = false;
	}
}
