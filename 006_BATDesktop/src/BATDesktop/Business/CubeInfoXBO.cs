/*
 * Describes a cube connection and saves it to a per-connection .cif file. On its first save it
 * checks the licence, then names a new file in the connections folder after the alias before the
 * base save runs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using BATDesktopLicenser;
using LorsaZo;
using LorsaZo.Business.XML;
using OlapFramework.Olap;
using FrameworkBase.Exceptions;

namespace BATDesktop.Business
{
	[Serializable]
	public sealed class CubeInfoXBO : CubeInfoXBOBase
	{
		public CubeInfoXBO()
		{ }

		public CubeInfoXBO(int id)
			: base(id)
		{ }

		public CubeInfoXBO(string xmlFilePath)
			: base(xmlFilePath)
		{ }

        public CubeInfoXBO(int id, string xmlFilePath)
            : base(id, xmlFilePath)
        { }

		private static string GenerateXmlFilePath(string alias)
		{
			// Strips characters Windows forbids in file names, for example "Sales/East" becomes
			// "SalesEast".
			alias = Regex.Replace(alias, @"[\\/:""\?\*\<\>\|]", string.Empty);
			string rootDir = AppPaths.GetConnectionsDirectory();
			int i;
			// Looks for the lowest free numeric suffix, which is always added. With SalesEast0.cif
			// and SalesEast1.cif present, the result is SalesEast2.cif.
			for (i = 0; File.Exists(Path.Combine(rootDir, string.Format("{0}{1}.{2}", alias, i, "cif"))); i++)
			{ }
			return Path.Combine(rootDir, string.Format("{0}{1}.{2}", alias, i, "cif"));
		}

        public string ConnectionDescription()
        {
	        switch (ConnectionType)
	        {
		        case OlapConnectionType.octAS:
			        return string.Format(LocalizedStrings.CubeInfoXboDatabaseAsDescription(), Server, DB);
		        case OlapConnectionType.octLocalCube:
			        return string.Format(LocalizedStrings.CubeInfoXboLocalCubeDescription(), FilePath);
		        default:
					// Only Analysis Services and local cube connections can be described, and any
					// other type throws.
					throw new ExceptionFramework("ConnectionType is not supported", ExceptionKind.InvalidArgument);
	        }
        }

		public override void Save()
		{
			// Existing connections keep their file, and only new ones get a path.
			if (IsNew)
			{
			    Verifier.VerifyLicenseValid();
				Verifier.VerifyCubeCreationAllowed();
				XmlFilePath = GenerateXmlFilePath(Alias);
			}
			base.Save();
		}
	}
}
