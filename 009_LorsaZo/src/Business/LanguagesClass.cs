/*
 * Builds the collection of display languages the application offers, keyed by culture LCID. The
 * constructor first collects languages from satellite folders or from configuration, then makes
 * sure en-US (LCID 1033) is always present.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace LorsaZo.Business
		{
		/// <summary>
		/// Collection of the available display languages
		/// </summary>
		[Serializable]
		public
		class
		LanguagesClass: BATBusinessCollectionBase
			{
			/// <summary>
			/// Class constructor.
			/// </summary>
			public
			LanguagesClass()
				: base(typeof(LanguageClass))
				{
				IsAutoFetched = false;

				Languages_getSatellitesList();

				{
				// This check avoids a second entry when a satellite folder or the setting has
				// already added 1033.
				if (!Contains(1033))
					Add(1033,
										   new LanguageClass(new CultureInfo(1033))
											);
				}
				}

			private
			void
			Languages_getSatellitesList()
					{
					Assembly entryAssembly= Assembly.GetEntryAssembly();
					if(entryAssembly != null)
						{
						// Scans the entry assembly's folder for short subfolders matching "??".
						// The last two characters of each path, such as "de", are turned into a
						// specific culture like de-DE.
						string[]	languageCodes =
							Directory.GetDirectories(
									Path.GetDirectoryName(entryAssembly.Location),
									"??"		
									);
						for(int index = 0; index < languageCodes.Length; index++)
							{
							string	strLanguageCode =
													languageCodes[index];
							// Any exception, whether from a folder name that is no culture or from
							// Add, just skips that folder.
							try
								{
								CultureInfo	translationInfo =
									CultureInfo.CreateSpecificCulture(
												strLanguageCode.Substring(
															strLanguageCode.Length - 2
																		)
																);

								Add(
									translationInfo.LCID,
									new LanguageClass(translationInfo)
									);
								}
							catch
								{
								}
							}
						}
					else
						{
						// Without an entry assembly, the list comes from the SupportedLanguages
						// app setting, split at ';'. Nothing is caught here, so a bad culture name
						// throws out of the constructor.
						var	supportedLanguages =
							ConfigurationManager.AppSettings["SupportedLanguages"];

						foreach(var culture in supportedLanguages.Split(';'))
							{
							CultureInfo	translationInfo =
								CultureInfo.CreateSpecificCulture(culture);

							Add(
								translationInfo.LCID,
								new LanguageClass(translationInfo)
								);
							}
						}
					}
			}
		}
