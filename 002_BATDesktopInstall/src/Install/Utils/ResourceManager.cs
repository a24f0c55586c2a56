/*
 * Gives the installer access to resources embedded in assemblies, and includes a small Windows
 * event log writer. ResourceManager lists, extracts and decompresses resources under the
 * InstallResources folder. AssemblyResolve, which has the ResolveEventHandler signature, loads a
 * requested assembly from a standalone embedded .dll listed in EmbeddedAssemblies or from the
 * embedded Install.zip, and caches the result by file name. Most overloads build names from
 * DefaultNamespace, so it must be set before they run. Overloads that take an Assembly use that
 * assembly's default-namespace attribute suffix instead.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using System.Net.Security;
using System.Collections.Specialized;
using System.Collections;


namespace Install.Utils
{
	/// <summary>
	/// Writes entries to the Windows event log, defaulting to the Application log with the Error
	/// entry type. Every exception is caught and discarded, so logging failures do not propagate to
	/// callers.
	/// </summary>
	static public class EventLogger
	{
		private static string _defaultLog = "Application";
		private static EventLogEntryType _defaultEntryType = EventLogEntryType.Error;

		static public void Write( string aMessage )
		{
			Write( _defaultLog, aMessage );
		}
		static public void Write( string aMessage, EventLogEntryType aEntryType )
		{
			Write( _defaultLog, aMessage, aEntryType );
		}
		static public void Write( string aLogName, string aMessage )
		{
			Write( aLogName, aMessage, _defaultEntryType );
		}
		static public void Write( string aLogName, string aMessage, EventLogEntryType aEntryType )
		{
			try
			{
				// The event source is the entry assembly's simple name. It is registered against
				// aLogName only if it does not already exist.
				string source =  Assembly.GetEntryAssembly().GetName().Name;
				if( ! EventLog.SourceExists( source ) )
				{
					EventLog.CreateEventSource( source, aLogName );
				}
				EventLog el = new EventLog( aLogName );
				el.Source = source;
				el.WriteEntry( aMessage, aEntryType );
				el.Close();
			}
			catch
			{ }
		}
	}

	public class ResourceManager
	{
    //==============================================================
    private const string INSTALL_ARCHIVE = "Install.zip";
    //==============================================================
    private const string INSTALL_RESOURCES_FOLDER = "InstallResources";
    //==============================================================
    static private System.Reflection.Assembly _executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
    //==============================================================
    static private Hashtable _ResolvedAssemblies = new Hashtable();
    //==============================================================
		static private string _DefaultNamespace;
    //==============================================================
		static private StringCollection _EmbeddedAssemblies;
    //==============================================================
		static private StringCollection _ExecutingAssemblyResourceNames;
    //==============================================================
		static private StringCollection _FilesList;
		//==============================================================
    static private System.Reflection.Assembly AssemblyFromStreamLoad( System.IO.Stream aStream )
    {
			// Copies the stream into memory in 4 KB chunks, which suits zip entry streams whose
			// length is unknown beforehand. A null stream fails at the first Read.
			byte[] buffer = new byte[ 4096 ];
      using ( System.IO.MemoryStream mStream = new System.IO.MemoryStream() )
      {
        int len;
        while( ( len = aStream.Read( buffer, 0, buffer.Length ) ) > 0 )
        	mStream.Write( buffer, 0, len );
        // The data is rewound and read back into an array of exactly the stream's length, because
        // Assembly.Load takes the raw bytes.
        mStream.Position = 0;
        byte[] ar = new byte[ mStream.Length ];
        mStream.Read( ar, 0, ar.Length );
        return System.Reflection.Assembly.Load( ar );
      }
    }
    //==============================================================
    static private System.Reflection.Assembly AssemblyFromStreamLoad( System.IO.Stream aStream, string aEntryName )
    {
      using( ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream( aStream ) )
      {
        ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
        // The pattern is anchored and escaped: only an entry named exactly aEntryName plus ".dll"
        // or ".exe" (any case) matches, so "FormsFramework" does not take "OlapFormsFramework.dll".
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex( string.Format( @"^{0}\.(dll|exe)$", System.Text.RegularExpressions.Regex.Escape( aEntryName ) ), System.Text.RegularExpressions.RegexOptions.IgnoreCase );
        System.IO.Stream stream1 = null;
        while( ( theEntry = s.GetNextEntry() ) != null )
        {
          if( theEntry.IsDirectory )
            continue;
          // A nested archive matches by its name minus ".zip": "Foo.dll.zip" gives "foo.dll" for
          // name Foo. It is buffered in memory, and its first entry is the one loaded.
          if( System.IO.Path.GetExtension( theEntry.Name ) == ".zip" && regex.IsMatch( System.IO.Path.GetFileNameWithoutExtension( theEntry.Name ).ToLower() ) )
          {
            System.IO.MemoryStream mStream = new System.IO.MemoryStream();
            StreamCopy( s, mStream );
            mStream.Position = 0;
            stream1 = new ICSharpCode.SharpZipLib.Zip.ZipInputStream( mStream );
            (stream1 as ICSharpCode.SharpZipLib.Zip.ZipInputStream).GetNextEntry();
            break;
          }
          // A plain entry matches on its file name without folders; for example "bin/Foo.exe"
          // matches Foo. At that point the zip stream is positioned at the entry's data.
          if( regex.IsMatch( System.IO.Path.GetFileName( theEntry.Name ) ) )
          {
            stream1 = s;
            break;
          }
        }
        // Null when no entry matches; the load happens inside the using block, while the archive
        // stream is still open.
        return stream1 == null ? null : AssemblyFromStreamLoad( stream1 );
      }
    }
    //==============================================================
		static private StringCollection FilesListBuild( System.IO.Stream aArhiveStream )
		{
			// Collects the stored name of every non-directory entry, including any folder prefix
			// such as "lib/a.dll", in archive order.
			StringCollection fileList = new StringCollection();
			using( ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream( aArhiveStream ) )
			{
				ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
				while( ( theEntry = s.GetNextEntry() ) != null )
				{
					if( theEntry.IsDirectory )
						continue;
					fileList.Add( theEntry.Name );
				}

			}
			return fileList;
		}
    //==============================================================
		static private StringCollection FilesListGet()
		{
			return FilesListBuild( InstallStreamGet() );
		}
    //==============================================================
    static private System.IO.Stream InstallStreamGet()
    {
      // Reads "{DefaultNamespace}.InstallResources.Install.zip" from this assembly. If
      // DefaultNamespace is unset, the name starts with a dot and usually matches nothing, so the
      // stream is null.
      return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( string.Format( "{0}.{1}.Install.zip", _DefaultNamespace, INSTALL_RESOURCES_FOLDER ) );
    }
    //==============================================================
		static private System.IO.Stream InstallStreamGet( System.Reflection.Assembly aAssembly )
		{
			// The namespace suffix is joined to "InstallResources" without a separator, so any dot
			// between them has to come from the suffix itself.
			return aAssembly.GetManifestResourceStream( FullResourceNameGet( INSTALL_ARCHIVE, aAssembly ) );
		}
    //==============================================================
		static private StringCollection ExecutingAssemblyResourceNames
		{
			get
			{
				// Fetched once from this assembly and reused by the single-argument ResourceExist.
				if( _ExecutingAssemblyResourceNames == null )
				{
					_ExecutingAssemblyResourceNames = new StringCollection();
					_ExecutingAssemblyResourceNames.AddRange( _executingAssembly.GetManifestResourceNames() );
				}
				return _ExecutingAssemblyResourceNames;
			}
		}
    //==============================================================
    protected static string FullResourceNameGet( string aFolderPath, string aShortResourceName )
    {
      // For example, namespace "Setup", folder "InstallResources" and name "a.dll" give
      // "Setup.InstallResources.a.dll".
      return string.Format( "{0}.{1}.{2}", _DefaultNamespace, aFolderPath, aShortResourceName );
    }
    //==============================================================
		protected static string FullResourceNameGet( string aFolderPath, string aShortResourceName, System.Reflection.Assembly aAssembly )
		{
			// Same layout as the short overload, except the prefix is the given assembly's
			// attribute suffix with no dot added.
			return string.Format( "{0}{1}.{2}", FrameworkBase.Utils.SystemUtils.DefaultNamespaceAttributeGet( aAssembly ).DefaultNamespaceSufix, aFolderPath, aShortResourceName );
		}
    //==============================================================
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static public string ResourceDataGet( string aFolderName, string aResourceName )
    {
      // NoInlining keeps this method as its own frame, so GetCallingAssembly names the caller's
      // assembly, and the resource is read from there rather than from this assembly.
      string resName = FullResourceNameGet( aFolderName, aResourceName );
      using( System.IO.Stream stream = System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream( resName ) )
      {
        // Reads the whole resource as text: UTF-8 unless a byte-order mark signals another
        // encoding.
        return new System.IO.StreamReader( stream ).ReadToEnd();
      }
    }
    //==============================================================
    protected static void StreamCopy( System.IO.Stream aSource, System.IO.Stream aDestination )
    {
      // Copies in 64 KB chunks until Read returns 0; neither stream is rewound, flushed or closed
      // here.
      byte[] buffer = new byte[ 65536 ];
      int len;
      while ( ( len = aSource.Read( buffer, 0, buffer.Length ) ) > 0 )
				aDestination.Write( buffer, 0, len );
    }
    //==============================================================
    static public System.Reflection.Assembly AssemblyResolve( object aSender, System.ResolveEventArgs aEventArgs )
    {
      string name = aEventArgs.Name.Split( ',' )[ 0 ];
      string assemblyFileName = name + ".dll";
      System.Reflection.Assembly assembly;
      // A name already in the cache returns its stored result, including null, without reading any
      // resources again.
      if( ! _ResolvedAssemblies.Contains( assemblyFileName ) )
      {
        // Reads the field directly, so EmbeddedAssemblies must have been accessed at least once
        // beforehand. Otherwise the field is null and this line throws.
        if( _EmbeddedAssemblies.Contains( assemblyFileName ) )
        {
          string resourceName = FullResourceNameGet( INSTALL_RESOURCES_FOLDER, assemblyFileName );
          System.IO.Stream s = _executingAssembly.GetManifestResourceStream( resourceName );   
					try
					{
						assembly = AssemblyFromStreamLoad( s );
					}
					finally
					{
						if( s != null )
							s.Dispose();
					}
        }
        else
        {
          // Names not listed as standalone are searched inside Install.zip by simple name, as
          // .dll, .exe or a nested .zip.
          string resourceName = FullResourceNameGet( INSTALL_RESOURCES_FOLDER, INSTALL_ARCHIVE );
					System.IO.Stream s = _executingAssembly.GetManifestResourceStream( resourceName );   
					try
					{
						assembly = AssemblyFromStreamLoad( s, name );
					}
					finally
					{
						if( s != null )
							s.Dispose();
					}
        }
        // The result is stored even when it is null, so an assembly that was not found is never
        // looked up again.
        _ResolvedAssemblies.Add( assemblyFileName, assembly );
      }
      else
      {
        assembly = (System.Reflection.Assembly)_ResolvedAssemblies[ assemblyFileName ];
      }
      return assembly;
    }
		//==============================================================
		static public StringCollection FilesListGet( System.Reflection.Assembly aAssembly )
		{
			// Lists the given assembly's Install.zip using that assembly's suffix naming, and is
			// not cached, unlike FilesList.
			return FilesListBuild( InstallStreamGet( aAssembly ) );
		}
    //==============================================================
    static private string FullResourceNameGet( string aShortResourceName, System.Reflection.Assembly aAssembly )
    {
      return string.Format( "{0}{1}.{2}", FrameworkBase.Utils.SystemUtils.DefaultNamespaceAttributeGet( aAssembly ).DefaultNamespaceSufix, INSTALL_RESOURCES_FOLDER, aShortResourceName );
    }
    //==============================================================
    static public bool ResourceExist( string aResourceName )
    {
      string fullName = FullResourceNameGet( INSTALL_RESOURCES_FOLDER, aResourceName );
      // Exact, case-sensitive comparison against this assembly's cached resource names.
      return ExecutingAssemblyResourceNames.Contains( fullName );
    }
    //==============================================================
    static public bool ResourceExist( string aResourceName, System.Reflection.Assembly aAssembly )
    {
      // Compares each of the assembly's resource names through StringUtils.CompareTrimmedCI,
      // rather than by exact match as the other overload does.
      string fullName = FullResourceNameGet( aResourceName, aAssembly );
      string[] names = aAssembly.GetManifestResourceNames();
      foreach( string s in names )
      {
        if( FrameworkBase.Utils.StringUtils.CompareTrimmedCI( s, fullName ) )
          return true;
      }
      return false;
    }
    //==============================================================
    static public void InstallFileDecompress( string aAssemblyName, string aDestnationFilePath )
    {
      // Writes only the first entry whose stored name equals aAssemblyName exactly, folder prefix
      // included. If no entry matches, no file is created.
      string resourceName = FullResourceNameGet( INSTALL_RESOURCES_FOLDER, INSTALL_ARCHIVE );
      using( System.IO.Stream s = _executingAssembly.GetManifestResourceStream( resourceName ) )
      {
        using( ICSharpCode.SharpZipLib.Zip.ZipInputStream stream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream( s ) )
        {
          ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
          while( ( theEntry = stream.GetNextEntry()  ) != null )
          {
            if( theEntry.Name == aAssemblyName )
            {
              using( System.IO.FileStream fStream = new System.IO.FileStream( aDestnationFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write ) )
              {
                // The destination is opened with FileMode.Create, so an existing file there is
                // replaced.
                FrameworkBase.Utils.SystemUtils.StreamCopy( stream, fStream );
              }
              break;
            }
          }
        }
      }
    }
    //==============================================================
    static public void ResourceDecompress( string aResourceName, string aDestinationDirectoryPath )
    {
      string resName = FullResourceNameGet( INSTALL_RESOURCES_FOLDER, aResourceName );
      using( System.IO.Stream resStream = _executingAssembly.GetManifestResourceStream( resName ) )
      {
        using( ICSharpCode.SharpZipLib.Zip.ZipInputStream stream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream( resStream ) )
        {
          ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
          while( ( theEntry = stream.GetNextEntry()  ) != null )
          {
            // Forward slashes become backslashes, so directory "C:\Out" with entry "lib/x.dll"
            // gives "C:\Out\lib\x.dll".
            string filePath = string.Format( "{0}\\{1}", aDestinationDirectoryPath, theEntry.Name ).Replace('/', '\\' );
            int pos = filePath.LastIndexOf( '\\' );
            // The parent folder is created first. A directory entry such as "lib/" ends in a
            // backslash, so this step alone creates its folder.
            if( pos > 0 )
            {
              string path = filePath.Substring( 0, pos );
              if( !System.IO.Directory.Exists( path ) )
                System.IO.Directory.CreateDirectory( path );
            }
            if( ! theEntry.IsDirectory )
            {
              // File.Create overwrites any existing file of the same name.
              using( System.IO.FileStream fs = System.IO.File.Create( filePath ) )
              {
                StreamCopy( stream, fs );
              }
            }
          }
        }
      }
    }
    //==============================================================
    static public string ResourceDataGet( string aResourceName )
    {
      // Shorthand for the InstallResources folder. Through this path the calling assembly seen by
      // the overload it calls is this one.
      return ResourceDataGet( INSTALL_RESOURCES_FOLDER, aResourceName );
    }
    //==============================================================
    static public string ResourceDataGet( string aResourceName, System.Reflection.Assembly aAssembly )
    {
      // Uses the given assembly's suffix naming and reads the whole resource as text.
      using( System.IO.Stream stream = aAssembly.GetManifestResourceStream( FullResourceNameGet( aResourceName, aAssembly ) ) )
      {
        return new System.IO.StreamReader( stream ).ReadToEnd();
      }
    }
    //==============================================================
    static public void ResourceExtract( string aResourceName, string aDestinationDirectoryPath )
    {
			// The resource name becomes the file name, joined directly to the refined directory
			// path with no separator added.
			ResourceExtractToFile( aResourceName, string.Format( "{0}{1}", FrameworkBase.Utils.StringUtils.DirectoryPathRefine( aDestinationDirectoryPath ), aResourceName ) );
    }
    //==============================================================
    static public void ResourceExtract( string aResourceName, string aDestinationDirectoryPath, System.Reflection.Assembly aAssembly )
    {
      ResourceExtractToFile( aResourceName, string.Format( "{0}{1}", FrameworkBase.Utils.StringUtils.DirectoryPathRefine( aDestinationDirectoryPath ), aResourceName ), aAssembly );
    }
    //==============================================================
    static public void ResourceExtractToFile( string aResourceFolder, string aResourceName, string aFilePath, System.Reflection.Assembly aAssembly )
    {
      // The target file is created and truncated before the resource is opened. If the resource is
      // missing, the copy fails and leaves an empty file.
      using( System.IO.Stream fileStream = System.IO.File.Create( aFilePath ) )
      {
        // Unlike the other ResourceExtractToFile overloads, the caller chooses the resource
        // folder.
        string resourceName = FullResourceNameGet( aResourceFolder, aResourceName, aAssembly );
        using( System.IO.Stream stream = aAssembly.GetManifestResourceStream( resourceName ) )
        {
          StreamCopy( stream, fileStream );
        }
      }
    }
    //==============================================================
    static public void ResourceExtractToFile( string aResourceName, string aFilePath )
    {
      using( System.IO.Stream fileStream = System.IO.File.Create( aFilePath ) )
      {
        // Reads from this assembly using the DefaultNamespace-based name.
        string resourceName = FullResourceNameGet( INSTALL_RESOURCES_FOLDER, aResourceName );
        using( System.IO.Stream stream = _executingAssembly.GetManifestResourceStream( resourceName ) )
        {
          StreamCopy( stream, fileStream );
        }
      }
    }
    //==============================================================
    static public void ResourceExtractToFile( string aResourceName, string aFilePath, System.Reflection.Assembly aAssembly )
    {
      using( System.IO.Stream fileStream = System.IO.File.Create( aFilePath ) )
      {
        // Reads from the given assembly under its InstallResources folder, using the suffix
        // naming.
        using( System.IO.Stream stream =  aAssembly.GetManifestResourceStream( FullResourceNameGet( aResourceName, aAssembly ) ) )
        {
          StreamCopy( stream, fileStream );
        }
      }
    }
    //==============================================================
		static public string DefaultNamespace
		{
			// Prefix for every name built by the namespace-based overloads; it has to be set
			// before any of them, including FilesList, runs.
			get
			{
				return _DefaultNamespace;
			}
			set
			{
				_DefaultNamespace = value;
			}
		}
    //==============================================================
		static public StringCollection EmbeddedAssemblies
		{
			get
			{
				// Created on first access, so callers can add file names like "Foo.dll" before
				// AssemblyResolve needs them.
				if( _EmbeddedAssemblies == null )
				{
					_EmbeddedAssemblies = new StringCollection();
				}
				return _EmbeddedAssemblies;
			}
		}
    //==============================================================
		static public StringCollection FilesList
		{
			get
			{
				// Built once from this assembly's Install.zip on first access and reused
				// afterwards; later changes to DefaultNamespace do not rebuild it.
				if( _FilesList == null )
				{
					_FilesList = FilesListGet();
				}
				return _FilesList;
			}
		}
	}
}
