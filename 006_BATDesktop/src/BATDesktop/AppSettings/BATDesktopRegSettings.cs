/*
 * Per-user settings object kept under a private registry key, reached through one lazily created
 * instance. Each getter passes a fallback value to a typed read helper. Save copies the values of
 * the base class's own instance into this one before writing.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using BATDesktopLicenser;
using LorsaZo.AppSettings;
using LorsaZo.AppSettings.Providers;
using FrameworkBase.Utils.Attributes;

namespace BATDesktop.AppSettings
{
	[DoNotObfuscate]
	[SettingsProvider(typeof(BATPrivateRegProvider))]
	public class BATDesktopRegSettings : BATPrivateRegSettings
	{
		private static BATDesktopRegSettings _Instance;

		public static BATDesktopRegSettings Instance
		{
			get
			{
				// The instance is created lazily on first access, and the constructor is private.
				if (_Instance == null)
					_Instance = new BATDesktopRegSettings();
				return _Instance;
			}
		}

		private BATDesktopRegSettings()
		{
		}

		/// <summary>
		/// The inherited values are set and saved through BATPrivateRegSettings.Instance (the Options dialog, the
		/// designer), a second object on the same registry key: they are taken from it first, so that this
		/// object's stale copies don't write over them.
		/// </summary>
		public override void Save()
		{
			foreach (SettingsProperty lProperty in BATPrivateRegSettings.Instance.Properties)
				this[lProperty.Name] = BATPrivateRegSettings.Instance[lProperty.Name];
			// Writing happens only after the copy above, so the copied inherited values are what
			// get saved.
			base.Save();
		}

		#region AutoUpdates

		[UserScopedSetting]
		public bool AutoUpdates
		{
			get { return BoolGet("AutoUpdates", true); }
			set { this["AutoUpdates"] = value; }
		}

		#endregion // AutoUpdates

		#region DrillThroughMaxRows

		[UserScopedSetting]
		public int DrillThroughMaxRows
		{
			get { return IntGet("DrillThroughMaxRows", 1000); }
			set { this["DrillThroughMaxRows"] = value; }
		}

		#endregion // DrillThroughMaxRows

		#region LicenseDirectory

		[UserScopedSetting]
		public string LicenseDirectory
		{
			get
			{
				// When nothing is stored, this falls back to the folder of the started executable.
				return StringGet("LicenseDirectory",
					Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
			}
			set { this["LicenseDirectory"] = value; }
		}

		#endregion // LicenseDirectory

		#region LicenseType

		[UserScopedSetting]
		public LicenseType LicenseType
		{
			// EnumGet's result is cast back to the enum, and ltCurrentUser is the fallback.
			get { return (LicenseType)EnumGet("LicenseType", typeof(LicenseType), LicenseType.ltCurrentUser); }
			set { this["LicenseType"] = value; }
		}

		#endregion // LicenseType

		#region Servers

		[UserScopedSetting]
		public List<string> Servers
		{
			// The value comes back as an object and is cast to the list type requested here.
			get { return (List<string>)PropertyInitializedEnsure("Servers", typeof(List<string>)); }
			set { this["Servers"] = value; }
		}

		#endregion // Servers
	}
}
