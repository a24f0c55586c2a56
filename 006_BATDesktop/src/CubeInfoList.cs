/*
 * Loads the saved connection definitions: Fetch clears the list, reads each *.cif file in the
 * connections directory into a CubeInfoXBO and adds it under consecutive keys starting at 0.
 */
using System;
using System.IO;
using LorsaZo.Business.XML;
using BATDesktop.Business;

public sealed class CubeInfoList : CubeInfosXBCBase<CubeInfoXBO>
{
    #region Methods

    public override void Fetch()
    {
        this.Clear();

        if (Directory.Exists(AppPaths.GetConnectionsDirectory()))
        {
            String[] files;
            Int32 index;

            files = Directory.GetFiles(AppPaths.GetConnectionsDirectory(), String.Format("*.{0}", "cif"));
            index = -1;

            foreach (String file in files)
            {
                CubeInfoXBO cubeInfo;

                // A file that fails to load is skipped silently, and index advances only after a
                // successful Fetch; three files with the second failing give keys 0 and 1.
                try
                {
                    cubeInfo = new CubeInfoXBO();
                    cubeInfo.XmlFilePath = Path.Combine(AppPaths.GetConnectionsDirectory(), file);
                    cubeInfo.Fetch();

                    this.Add(++index, cubeInfo);
                }
                catch { }
            }
        }

        // Set even when the directory does not exist, which leaves an empty but fetched list.
        this.IsFetched = true;
    }

    #endregion
}
