/*
 * DateRangeSliceConfiguration keeps the level, kind, From and To of a date range slice in the base
 * settings store, keyed by string property names, and builds a readable hint from them. HintGet
 * reads localized resource strings; the unit labels are semicolon-separated lists indexed by the
 * integer value of Kind. Kind is stored as its enum member name and parsed back on every read.
 * ParentLevels is a plain list kept outside the settings store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using FrameworkBase.Business.Settings;
using FrameworkBase.Utils;
using OlapFramework.Olap.MDX.Configuration;

namespace OlapFramework.Olap {
	[Serializable]
	public class DateRangeSliceConfiguration : SettingsObjectBase {
		private const string SelectionKeyRangeConfiguration_Ago_Ago = "SelectionKeyRangeConfiguration_Ago_Ago";
		private const string SelectionKeyRangeConfiguration_Ago_From = "SelectionKeyRangeConfiguration_Ago_From";
		private const string SelectionKeyRangeConfiguration_Ago_To = "SelectionKeyRangeConfiguration_Ago_To";
		private const string SelectionKeyRangeConfiguration_Ago_YMD = "SelectionKeyRangeConfiguration_Ago_YMD";
		private const string SelectionKeyRangeConfiguration_Last_Last = "SelectionKeyRangeConfiguration_Last_Last";
		private const string SelectionKeyRangeConfiguration_Last_YMD = "SelectionKeyRangeConfiguration_Last_YMD";
		private const string SelectionKeyRangeConfiguration_Period_From = "SelectionKeyRangeConfiguration_Period_From";
		private const string SelectionKeyRangeConfiguration_Period_To = "SelectionKeyRangeConfiguration_Period_To";
		private const string SelectionKeyRangeConfiguration_Period_YMD = "SelectionKeyRangeConfiguration_Period_YMD";
		private const string LEVEL_ID = "LevelID";
		private const string KIND = "Kind";
		private const string FROM =  "From";
		private const string TO = "To";
		/// <summary>
		/// Kept in a plain field, not in the settings store that holds LevelID, Kind, From and To.
		/// </summary>
		private System.Collections.Generic.List<string> _ParentLevels;
		public DateRangeSliceConfiguration() {
		}

		/// <summary>
		/// Looks up resource strings in the assembly that contains OlapFrameworkDefs.
		/// </summary>
		private static string StringGet(string aResourceID) {
			return ResourceUtils.StringGet(aResourceID, typeof(OlapFrameworkDefs).Assembly);
		}

		public string HintGet() {
			StringBuilder vResult = new StringBuilder();
			// Tests only the krkDaysAgo bit: without it the hint describes a fixed period, with it
			// a relative span counted back from now.
			if ((this.Kind & SelectionKeyRangeKindEnum.krkDaysAgo) == 0) {
				string vYMD = StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Period_YMD);
				// Picks the label at position (int)Kind in the semicolon list, so the resource
				// must have an entry for each Kind value used.
				vResult.Append(vYMD.Split(';')[(int)this.Kind]);
				if (!string.IsNullOrEmpty(this.From)) {
					string vFrom = this.From;
					// Dashes go in from the right, so inserting at 6 first keeps position 4
					// correct: "12345678" becomes "123456-78" and then "1234-56-78", while
					// "123456" only gets "1234-56".
					if (vFrom.Length > 6) {
						vFrom = vFrom.Insert(6, "-");
					}
					if (vFrom.Length > 4) {
						vFrom = vFrom.Insert(4, "-");
					}
					vResult.Append(" ");
					vResult.Append(StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Period_From));
					vResult.Append(" ");
					vResult.Append(vFrom);
				}
				if (!string.IsNullOrEmpty(this.To)) {
					string vTo = this.To;
					if (vTo.Length > 6) {
						vTo = vTo.Insert(6, "-");
					}
					if (vTo.Length > 4) {
						vTo = vTo.Insert(4, "-");
					}
					vResult.Append(" ");
					vResult.Append(StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Period_To));
					vResult.Append(" ");
					vResult.Append(vTo);
				}
			} else {
				// A non-empty To gives the from/to form; an empty To falls through to the "last N"
				// form, which uses From alone.
				if (!string.IsNullOrEmpty(this.To)) {
					if (!string.IsNullOrEmpty(this.From)) {
						vResult.Append(StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Ago_From));
						vResult.Append(" ");
						vResult.Append(this.From);
						vResult.Append(" ");
					}
					// A To of "0" leaves out the "to" part, so only the From bound and the unit
					// are shown.
					if (this.To != "0") {
						vResult.Append(StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Ago_To));
						vResult.Append(" ");
						vResult.Append(this.To);
						vResult.Append(" ");
					}
					string vYMD = StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Ago_YMD);
					vResult.Append(vYMD.Split(';')[(int)this.Kind]);
					vResult.Append(" ");
					vResult.Append(StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Ago_Ago));
				} else {
					vResult.Append(StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Last_Last));
					vResult.Append(" ");
					try {
						// Shows From plus one, so From "2" prints 3; a null or non-numeric From is
						// caught and shown as "?".
						vResult.Append(Int32.Parse(this.From, CultureInfo.InvariantCulture) + 1);
					} catch {
						vResult.Append("?");
					}
					vResult.Append(" ");
					string vYMD = StringGet(DateRangeSliceConfiguration.SelectionKeyRangeConfiguration_Last_YMD);
					vResult.Append(vYMD.Split(';')[(int)this.Kind]);
				}
			}
			return vResult.ToString();
		}

		[PropertyNameAttribute(LEVEL_ID)]
		[DefaultValue(null)]
		public string LevelID {
			get {
				return this.PropertyValueGet<string>(DateRangeSliceConfiguration.LEVEL_ID);
			}
			set {
				this.PropertyValueSet<string>(DateRangeSliceConfiguration.LEVEL_ID, value);
			}
		}

		[DefaultValue("krkDaysPeriod")]
		[PropertyNameAttribute(KIND)]
		public OlapFramework.Olap.MDX.Configuration.SelectionKeyRangeKindEnum Kind {
			get {
				// The kind is stored as a member name string, and an empty or missing value reads
				// as krkDaysPeriod, matching the DefaultValue attribute.
				string smKindString = this.PropertyValueGet<string>(DateRangeSliceConfiguration.KIND);
				if (String.IsNullOrEmpty(smKindString)) {
					return SelectionKeyRangeKindEnum.krkDaysPeriod;
				} else {
					// Enum.Parse is case-sensitive here and throws ArgumentException on a name
					// that is not a member.
					return (SelectionKeyRangeKindEnum)Enum.Parse(typeof(SelectionKeyRangeKindEnum), smKindString);
				}
			}
			set {
				// Enum.GetName stores the member name, which the getter parses back.
				this.PropertyValueSet<string>(DateRangeSliceConfiguration.KIND, Enum.GetName(typeof(SelectionKeyRangeKindEnum), value));
			}
		}

		[PropertyNameAttribute(FROM)]
		[DefaultValue(null)]
		public string From {
			get {
				return this.PropertyValueGet<string>(DateRangeSliceConfiguration.FROM);
			}
			set {
				this.PropertyValueSet<string>(DateRangeSliceConfiguration.FROM, value);
			}
		}

		[DefaultValue(null)]
		[PropertyNameAttribute(TO)]
		public string To {
			get {
				return this.PropertyValueGet<string>(DateRangeSliceConfiguration.TO);
			}
			set {
				this.PropertyValueSet<string>(DateRangeSliceConfiguration.TO, value);
			}
		}

		/// <summary>
		/// Creates the list the first time it is read and returns that same instance on every later
		/// call.
		/// </summary>
		public System.Collections.Generic.List<string> ParentLevels {
			get {
				System.Collections.Generic.List<string> vResult = this._ParentLevels;
				if (vResult == null) {
					this._ParentLevels = vResult = new List<string>();
				}
				return vResult;
			}
		}
	}
}
