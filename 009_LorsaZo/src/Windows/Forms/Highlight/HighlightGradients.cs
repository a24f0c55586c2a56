namespace LorsaZo.Windows.Forms.Highlight

{
	using System;
	using LorsaZo.Business;
	using FrameworkBase.Business;
	using FrameworkBase.Business.Attributes;
	using FrameworkBase.Utils;

	#region HighlightGradientClass

	/// <summary>
	/// Implements a highlight gradient class.
	/// </summary>
	[Serializable]
	[DBTable("", "")]
	public class HighlightGradientClass : BATNonEditableBOBase
	{
		#region Standard Properties

		private string _Name;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for the HighlightGradientClass class.
		/// </summary>
		/// <param name="aID">The ID</param>
		public HighlightGradientClass(int aID) : base(aID)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// The Name.
		/// </summary>
		public string Name
		{
			set
			{
				_Name = value;
			}
			get
			{
				return _Name;
			}
		}

		#endregion
	}

	#endregion

	#region HighlightGradientsClass

	/// <summary>
	/// Implements a highlight gradients class.
	/// </summary>
	[Serializable]
	public class HighlightGradientsClass : BATBusinessCollectionBase
	{
		#region Constructor

		/// <summary>
		/// Constructor for the HighlightGradientsClass class.
		/// </summary>
		public HighlightGradientsClass() : base(typeof (HighlightGradientClass))
		{
			// Entries are added by hand below instead of being fetched.
			IsAutoFetched = false;
			// Names are looked up in the assembly that holds this class.
			System.Reflection.Assembly callingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			// There are exactly two gradients, with IDs 0 and 1. The loop index is both the ID and
			// the resource key suffix, so ID 1 reads
			// "HighlightGradients_Class_HighlightGradient1". A new gradient needs both a larger
			// bound and a matching resource string.
			for (int resourceIDSuffix = 0; resourceIDSuffix < 2; resourceIDSuffix++)
			{
				HighlightGradientClass highlightGradient = new HighlightGradientClass(resourceIDSuffix);
				highlightGradient.Name = ResourceUtils.StringGet("HighlightGradients_Class_HighlightGradient" + resourceIDSuffix, callingAssembly);
				Add(highlightGradient.ID, highlightGradient);
			}
		}

		#endregion
	}

	#endregion
}
