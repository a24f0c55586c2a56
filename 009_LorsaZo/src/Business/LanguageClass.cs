using System;
using System.Globalization;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace LorsaZo.Business
		{
		/// <summary>
		/// Display language, identified by its culture id
		/// </summary>
		[Serializable]
		[DBTable("","")]
		public
		class
		LanguageClass: BATNonEditableBOBase
			{
			private CultureInfo
			_CultureInfo;


			/// <summary>
			/// Class constructor.
			/// </summary>
			/// <param name="aID">system id</param>
			public
			LanguageClass(
					int				aID
					):
				base(aID)// pass key to the base class
				{
				// An id that is not a known culture makes the CultureInfo constructor throw.
				_CultureInfo = new CultureInfo(aID);
				}


			/// <summary>
			/// Constructor from a culture.
			/// The culture id is used as the key
			/// </summary>
			public
			LanguageClass(CultureInfo aCultureInfo)
				: base(aCultureInfo.LCID)
				{
				_CultureInfo = aCultureInfo;
				}

			public
			CultureInfo
			CultureInfo
			{
			get{return _CultureInfo;}
			}

			public
			string
			Name{ get
				{
				// A neutral culture shows the native name of its parent culture. A specific
				// culture shows its own native name.
				return
						_CultureInfo.IsNeutralCulture
							? StringUtils.CultureInfoNativeNameGet(_CultureInfo.Parent)
							: StringUtils.CultureInfoNativeNameGet(_CultureInfo);
				}}
			}
		}
