/*
 * Checks that the configuration sections each host needs can be created, turning any
 * ConfigurationErrorsException into an ExceptionConfig tagged with the host kind. Each check
 * validates the log section alone first and then raises IsLogSectionValid, so a later failure
 * still leaves logging usable; the flag is never reset to false. The client check also clears the
 * cached portal, job and help maps so they rebuild from the validated config, and
 * HasLocalDataPortals reports whether any configured data portal is local.
 */
using System.Configuration;

using FrameworkBase.Exceptions;
using FrameworkBase.Config;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Business.JobManager;

using OlapFramework.Olap.DataPortal;

namespace LorsaZo.Utils
{
	public static class ConfigUtils
	{
		private static bool _IsLogSectionValid;
		public static bool IsLogSectionValid
		{
			get { return _IsLogSectionValid; }
		}


		/// <summary>
		/// Content config setvice validation and config cachincv revalidation.
		/// </summary>
		public static void ClientConfigValidate()
		{
			try
			{
				ConfigMapBase.SectionsCreatedEnsure(
					new string[]
						{
							"logDataPortalSection",
						});
				_IsLogSectionValid = true;
				ConfigMapBase.SectionsCreatedEnsure(
					new string[]
						{
							"dataPortalSection",
							"olapDataPortalSection",
							"jobPortalSection",
							"jobManagerSection",
							"helpSection",
						});
				// Reached only after every section above was created, so the maps are never
				// cleared when validation fails.
				DataPortalMap.Clear();
				OlapDataPortalMap.Clear();
				JobPortalMap.Clear();
				JobManagerMap.Clear();
				FrameworkBase.Help.HelpMap.Clear();
			}
			catch (ConfigurationErrorsException exception)
			{
				// The client path reports ConfigKind.Client; the schedule service and server paths
				// both report ConfigKind.Service.
				throw new ExceptionConfig(FrameworkBase.ConfigKind.Client, exception);
			}
		}

		/// <summary>
		/// Content config service validation and config cachincv revalidation.
		/// </summary>
		public static void ScheduleServiceConfigValidate()
		{
			try
			{
				ConfigMapBase.SectionsCreatedEnsure(
					new string[]
						{
							"logDataPortalSection",
						});
				_IsLogSectionValid = true;
				ConfigMapBase.SectionsCreatedEnsure(
					new string[]
						{
							"dataPortalSection",
							"olapDataPortalSection",
							"fileCache",
							"olapProcessPool",
							"olapProcessPoolClient"
						});
			}
			catch (ConfigurationErrorsException exception)
			{
				throw new ExceptionConfig(FrameworkBase.ConfigKind.Service, exception);
			}
		}

		/// <summary>
		/// Content config service validation and config cachincv revalidation.
		/// </summary>
		public static void ServerConfigValidate()
		{
			try
			{
				ConfigMapBase.SectionsCreatedEnsure(
					new string[]
						{
							"logDataPortalSection",
						});
				_IsLogSectionValid = true;
				ConfigMapBase.SectionsCreatedEnsure(
					new string[]
						{
							"dataPortalSection",
							"olapDataPortalSection",
							"fileCache",
							"olapProcessPool",
							"olapProcessPoolClient",
						});
				ConfigMapBase.SectionsCreatedEnsure(
					new string[]
						{
							"jobPortalSection",
							"jobManagerSection",
						});
			}
			catch (ConfigurationErrorsException exception)
			{
				throw new ExceptionConfig(FrameworkBase.ConfigKind.Service, exception);
			}
		}

		/// <summary>
		/// Are there new local data portals in config.
		/// </summary>
		public static bool? HasLocalDataPortals
		{
			get
			{
				try
				{
					foreach (DataPortalDescription aDp in DataPortalMap.DataPortals)
					{
						if (aDp.IsLocal)
						{
							return true;
						}
					}
					return false;
				}
				catch
				{
					// True on the first local portal, false if there are none or the list is
					// empty, and null when reading the portal map throws, so callers must handle
					// three outcomes.
					return null;
				}
			}
		}
	}
}
