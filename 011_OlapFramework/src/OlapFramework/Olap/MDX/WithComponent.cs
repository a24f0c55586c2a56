/*
 * Read-only description of one calculated entry: component type, name, value expression, optional
 * format string, solve order, hierarchy kind and visibility. Every constructor chains down to the
 * six-argument one, which fills in the defaults. These are hkRegular for the hierarchy kind, a
 * null format string and a solve order of -1, and the entry stays visible unless the four-argument
 * overload passes false.
 */
namespace OlapFramework.Olap.MDX
{
	using OlapFramework.Olap.MDX.Configuration;

	public class WithComponent
	{
		private bool fVisible = true;
		private WithComponentType fComponentType;
		private string fFormatString;
		private HierarchyKindEnum fHierarchyKind;
		private string fName;
		private int fSolveOrder;
		private string fValue;

		/// <summary>
		/// This runs the three-argument chain first, so fVisible is set last and overrides its true
		/// default.
		/// </summary>
		public WithComponent(WithComponentType aComponentType, string aName, string aValue, bool aVisible) : this(aComponentType, aName, aValue)
		{
			this.fVisible = aVisible;
		}

		public WithComponent(WithComponentType aComponentType, string aName, string aValue) : this(HierarchyKindEnum.hkRegular, aComponentType, aName, aValue)
		{
		}

		public WithComponent(HierarchyKindEnum aHierarchyKind, WithComponentType aComponentType, string aName, string aValue) : this(aHierarchyKind, aComponentType, aName, aValue, null, -1)
		{
		}

		public WithComponent(HierarchyKindEnum aHierarchyKind, WithComponentType aComponentType, string aName, string aValue, string aFormatString, int aSolveOrder)
		{
			this.fHierarchyKind = aHierarchyKind;
			this.fComponentType = aComponentType;
			this.fName = aName;
			this.fValue = aValue;
			this.fFormatString = aFormatString;
			this.fSolveOrder = aSolveOrder;
		}

		public WithComponentType ComponentType => fComponentType;

		public string FormatString => fFormatString;

		public HierarchyKindEnum HierarchyKind => fHierarchyKind;

		public string Name => fName;

		public int SolveOrder => fSolveOrder;

		public string Value => fValue;

		public bool Visible => fVisible;
	}
}
