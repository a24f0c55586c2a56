namespace OlapFramework.Business.CalculatedMembers {
    /// <summary>
    /// Selection options for 'SetMemberSelector' calculated member.
    /// </summary>
    public enum SelectionKindEnum {
        /// <summary>
        /// Tree selection.
        /// </summary>
        skTree = 0,
        /// <summary>
        /// Key range.
        /// </summary>
        skKeyRange = 1,
	}
}
