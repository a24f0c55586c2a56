namespace OlapFramework.Business.CalculatedMembers {
	/// <summary>
	/// Describes possible specialized calculated members in the Calculated Member Wizard.
	/// </summary>
	public enum CalculatedMemberWizard {
		/// <summary>
		/// Relationship.
		/// </summary>
		cmwRelationship = 0,
		/// <summary>
		/// Parallel Period.
		/// </summary>
		cmwParallelPeriod = 1,
		/// <summary>
		/// Growth.
		/// </summary>
		cmwGrowth = 2,
		/// <summary>
		/// Running Total.
		/// </summary>
		cmwRunningTotal = 3,
		/// <summary>
		/// Rolling.
		/// </summary>
		cmwRolling = 4,
		/// <summary>
		/// Period To Date.
		/// </summary>
		cmwPeriodToDate = 5,
		/// <summary>
		/// Function Over Set.
		/// </summary>
		cmwFunctionOverSet = 6,
		/// <summary>
		/// Set Member Selector.
		/// </summary>
		cmwSetMemberSelector = 7,
		/// <summary>
		/// Custom MDX.
		/// </summary>
		cmwCustomMDX = 8
	}
}
