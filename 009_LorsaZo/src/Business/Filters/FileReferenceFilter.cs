using System;
using System.IO;

using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Utils;

using OlapFramework.Utils.Download;


namespace LorsaZo.Business.Filters
	{
	/// <summary>
	/// The class is used in FileReference in order to save stored BLOB 
	/// into temp folder and return correct download URL to access file through HTTP.
	/// </summary>
	[Serializable]
	public class FileReferenceFilter: IFilter
		{
		/// <summary>
		/// Default constructor
		/// </summary>
		public
		FileReferenceFilter()
			{
			}


		/// <summary>
		/// Copies the BLOB of the first row into a new cache file, then replaces the first column
		/// with the download URL for that file.
		/// </summary>
		void	
		IFilter.Apply(DataPortalResult e)
			{
			string	fileName;
			string	fileCacheName;

			FileCache.Instance.FilenameGenerate(
									out fileName, out fileCacheName
									);

			// The cache file is created even when there are no rows, and is left empty in that
			// case.
			using(
				FileStream stream =
					new FileStream(
								fileName, FileMode.Create,
								FileAccess.Write, FileShare.Write
								)
				)
				{
				if(e.Rows != null && ((object[])e.Rows).Length > 0)
					{
					// The BLOB is taken from the last column of the first row.
					using(
						var memStream =
								new MemoryStream(
											(byte[])((object[])((object[])e.Rows)[0])[e.ColumnNames.Length - 1]
											)
						)
						{
						SystemUtils.StreamCopy(memStream, stream);
						}
					((object[])((object[])e.Rows)[0])[0] =
							FileCache.UrlBuild(fileCacheName);
					}
				}
			}
		}
	}
