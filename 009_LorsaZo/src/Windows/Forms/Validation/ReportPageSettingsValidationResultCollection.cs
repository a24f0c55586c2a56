/*
 * Holds validation entries in a plain list. Add wraps its four parts in a myValidationEntry, and
 * IsNotEmpty and HasErrors both only test for at least one entry. ToString turns the list into a
 * report for display.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FrameworkBase.Utils;
using LorsaZo.Controls;

namespace LorsaZo.Windows.Forms.Validation
{
	/// <summary>
	/// The entries a settings validator made (what was removed or changed, and where), in the order found.
	/// </summary>
	internal class ReportPageSettingsValidationResultCollection : List<myValidationEntry>
	{
		#region Constructors
		public ReportPageSettingsValidationResultCollection()
		{
		}

		public ReportPageSettingsValidationResultCollection(IEnumerable<myValidationEntry> aEntries)
			: base(aEntries)
		{
		}
		#endregion

		#region Methods
		public void Add(string aIdentifier, ValidationObject aObject, ValidationAction aAction, ValidationLocation aLocation)
		{
			Add(new myValidationEntry(aIdentifier, aObject, aAction, aLocation));
		}

		public bool IsNotEmpty()
		{
			return Count > 0;
		}

		/// <summary>
		/// One line per location (ValidationReport_Format: location, then its entries), locations in order of first entry.
		/// </summary>
		public override string ToString()
		{
			// Distinct locations are gathered first, then the entries are scanned again for each
			// one. For example, entries at Rows, Measures, Rows give a Rows line holding two
			// entries, then a Measures line.
			List<ValidationLocation> lLocations = new List<ValidationLocation>();
			foreach (myValidationEntry lEntry in this)
				if (!lLocations.Contains(lEntry.ValidationLocation))
					lLocations.Add(lEntry.ValidationLocation);
			StringBuilder lResult = new StringBuilder();
			foreach (ValidationLocation lLocation in lLocations)
			{
				List<string> lEntries = new List<string>();
				foreach (myValidationEntry lEntry in this)
					if (lEntry.ValidationLocation == lLocation)
						lEntries.Add(lEntry.ToString());
				// The newline goes only between lines, so the report has no trailing break, and an
				// empty list gives an empty string.
				if (lResult.Length > 0)
					lResult.Append(Environment.NewLine);
				// Entries of one location are joined with ", " before formatting.
				lResult.Append(ResourceUtils.StringFormat(typeof(myValidationEntry).Assembly, "ValidationReport_Format", ResourceUtils.StringGet(lLocation), string.Join(", ", lEntries.ToArray())));
			}
			return lResult.ToString();
		}
		#endregion

		#region Properties
		public bool HasErrors
		{
			get { return Count > 0; }
		}
		#endregion
	}
}
