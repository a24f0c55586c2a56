/*
 * Maps a row of tblReportFileReferences, keyed by rfrID, to a logged business object, and offers
 * static helpers that store a local file as compressed database content and read it back.
 * InsertParametersGet turns a file on disk into insert parameters. FileWrite either runs that
 * insert alone for an existing report, or queues it after a new report's save inside one
 * transaction. FileRead fetches stored content through a stored procedure with a
 * FileReferenceFilter applied. The instance properties hold the row's metadata, and most are
 * marked Updatable(UpdateType.None).
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.IO;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;
using LorsaZo.Business.Filters;
using LorsaZo;
using LorsaZo.Windows.Forms;
using FrameworkBase.Utils.Archivers;

namespace LorsaZo.Business
{
	[Serializable]
	[DBTableAttribute("tblReportFileReferences", "rfrID")]
	public class ReportFileReferenceClass : BATLoggedBOBase
	{
		#region declaration
		private DateTime _FileDate;
		private string _FileName;
		private int _FileSize;
        private string _Notes;
		private int _Number;
		private int _ReportID;
        private ReportFileReferenceStatus _Status;
		#endregion

		public ReportFileReferenceClass (int aID):base(aID)
		{
			DeletedCheckSP = "sprReportFileReference_DeletedCheck";			
			DeleteSP = "sprReportFileReference_Delete";
			SelectSP = "sprReportFileReference_Select";
			UpdateSP = "sprReportFileReference_Update";
		}

        //Static methods
        private static DBParameterCollection InsertParametersGet(int aReportID, string aFileName)
        {
            DBParameterCollection p = new DBParameterCollection();
            // FileInfo resolves the path, and OpenRead throws if the file is missing or cannot be
            // opened, so both FileWrite overloads fail before any database call.
            FileInfo fi = new FileInfo(aFileName);

            byte[] data;

            using (FileStream fs = fi.OpenRead())
            {
                // The whole file is compressed in memory under the name "Data" at level 6, and the
                // result is held as one byte array, so memory use grows with file size.
                using (MemoryStream ms = ZipUtils.StreamCompress(fs, "Data", ZipCompressionLevel.Level6))
                {
                    data = ms.ToArray();
                }
            }

            p.Add("@rfr_rptID", aReportID);
            // Only the bare file name is stored, not its directory; size and date come from the
            // file system at the moment of the call.
            p.Add("@rfrFileName", fi.Name);
            p.Add("@rfrFileSize", fi.Length);
            p.Add("@rfrFileDate", fi.LastWriteTime);
            p.Add("@rfrContent", data);
            // New rows are inserted with empty notes and status rfrsNonActive, whatever the Status
            // property's DefaultValue attribute says.
            p.Add("@rfrNotes", "");
            p.Add("@rfrStatus", ReportFileReferenceStatus.rfrsNonActive);
            p.Add("@userUC", MideLia.ActiveUserID);

            return p;
        }

        public static string FileRead(int aFileReferenceID)
        {
            DBParameterCollection p = new DBParameterCollection(3);
            p.Add("@ID", aFileReferenceID);

            // The filter goes to ScalarExecute with the ID parameter; the scalar comes back as a
            // string, or null when the procedure yields none.
            FileReferenceFilter fif = new FileReferenceFilter();

            object ddata = ScalarExecute("sprReportFileReference_FileSelect", CommandType.StoredProcedure, p, new IFilter[] { fif }, null);
            if (ddata == null) return null;
            return (string)ddata;
        }

        public static int FileWrite(int aReportID, string aFileName)
        {
            // Returns the insert procedure's scalar cast to int, or -1 when it yields null.
            object res = ScalarExecute("sprReportFileReference_Insert", CommandType.StoredProcedure, InsertParametersGet(aReportID, aFileName));

            if (res == null) return -1;

            return (int)res;
        }

        public static void FileWrite(string aReportName, int aFolderID, string aFileName, out int aReportID)
        {
            // Builds a two-step transaction: first the new report's save, then the file row insert
            // that depends on it.
            ArrayList steps = new ArrayList();

            ReportClass r = new ReportClass(-1);
            // The report is typed rtFileReference and given the caller's name and folder before it
            // is queued for Update.
            r.Type = ReportType.rtFileReference;
            r.Name = aReportName;
            r.FolderID = aFolderID;

            TransactionStep ts = new TransactionStep(r, DataPortalCommand.Update);
            steps.Add(ts);

            // InsertParametersGet runs here, so the file is read and compressed before the transaction starts.
            // r.ID is still the unsaved report's ID at this point.
            TransactionStep ss = new TransactionStep(DataPortalCommand.Insert, "sprReportFileReference_Insert", CommandType.StoredProcedure, InsertParametersGet(r.ID, aFileName), null);
            // This ties @rfr_rptID to the report step ts; the value put in by InsertParametersGet
            // is the unsaved ID, so this link is what connects the row to the saved report.
            ss.ForeignKeySet("@rfr_rptID", ts);
            steps.Add(ss);

            TransactionExecute(steps);

            // Read after TransactionExecute so the caller gets the report's ID as it stands after
            // the save.
            aReportID = r.ID;
        }
        //Static methods (end)

		[AllowNull(false)]
		[Updatable(UpdateType.None)]
		[DBFieldAttribute("rfrFileDate")]
		public DateTime FileDate
		{
			get { return _FileDate; }
			set { _FileDate = value; }
		}

		[AllowNull(false)]
		[Updatable(UpdateType.None)]
		[MaxLength(1024)]
		[DBFieldAttribute("rfrFileName")]
		public string FileName
		{
			get { return _FileName; }
			set { _FileName = value; }
		}

		[AllowNull(false)]
		[Updatable(UpdateType.None)]
		[DBFieldAttribute("rfrFileSize")]
		public int FileSize
		{
			get { return _FileSize; }
			set { _FileSize = value; }
		}

		[MaxLength(1024)]
		[DBFieldAttribute("rfrNotes")]
		public string Notes
		{
			get { return _Notes; }
			set { _Notes = value; }
		}

		[Updatable(UpdateType.None)]
		[AutoGenerated(true)]
		[DBFieldAttribute("rfrNumber")]
		public int Number
		{
			get { return _Number; }
			set { _Number = value; }
		}

		[AllowNull(false)]
		[Updatable(UpdateType.None)]
		[DBFieldAttribute("rfr_rptID")]
		public int ReportID
		{
			get { return _ReportID; }
			set { _ReportID = value; }
		}

		
		/// <summary>
		/// Status and Notes are the only mapped fields in this class without
		/// Updatable(UpdateType.None).
		/// </summary>
		[AllowNull(false)]
		[DBFieldAttribute("rfrStatus")]
		[DefaultValue(ReportFileReferenceStatus.rfrsActive)]
        public ReportFileReferenceStatus Status
		{
			get { return _Status; }
			set { _Status = value; }
		}
	}
}
