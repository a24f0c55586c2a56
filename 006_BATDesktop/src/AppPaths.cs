/*
 * Builds per-user folder paths under the Personal special folder, in the form
 * Personal\group\product\leaf, for saved connections and workbooks. Each getter composes its path
 * on the first call, caches it in a static field and tries once to create the folder. Creation
 * errors are ignored, so the path is returned even when the folder could not be made.
 */
using System;
using LorsaZo;

public static class AppPaths
{
    private static string _DataDirectory = null;
    private static string _WorkbooksDirectory = null;
    public static readonly int WorkbookOpenMessage = FormsFramework.Utils.NativeUtils.RegisterWindowMessage("WM_WORKBOOKOPEN");
    
    public static string GetConnectionsDirectory()
    {
        // Only the first call composes the path and creates the folder, so a folder deleted later
        // is not recreated.
        if (string.IsNullOrEmpty(_DataDirectory) == true)
        {
            _DataDirectory = string.Format("{0}\\{1}\\{2}\\{3}", 
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), LorsaZoDefs.PRODUCT_GROUP_NAME,
                LorsaZoDefs.ProductShortName, "Connections");

            // Any failure here is dropped, and the path stays cached.
            try
            {
                string directory = _DataDirectory;
                if(System.IO.Directory.Exists(directory) == false)
                    System.IO.Directory.CreateDirectory(directory);
            }
            catch { }    
        }

        return _DataDirectory;
    }

    public static string GetWorkbooksDirectory()
    {
        if (string.IsNullOrEmpty(_WorkbooksDirectory) == true)
        {
            _WorkbooksDirectory = string.Format("{0}\\{1}\\{2}\\{3}",
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), LorsaZoDefs.PRODUCT_GROUP_NAME,
                LorsaZoDefs.ProductShortName, "Workbooks");

            try
            {
                string directory = _WorkbooksDirectory;
                if (System.IO.Directory.Exists(directory) == false)
                    System.IO.Directory.CreateDirectory(directory);
            }
            catch { }
        }

        return _WorkbooksDirectory;
    }
}
