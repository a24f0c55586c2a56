/*
 * Collects a user's contact details and message, together with a log record's attachments, and
 * sends them as an error report. The constructor fills the checked list with captured screenshots,
 * a zipped SystemInfo.xml when present, the record's own zip attachments and a zipped Log.xml, all
 * checked by default. On Upload the checked items are split into m_screenshots and
 * m_zipAttachments, which the background web-service call reads. If that call throws and the user
 * agrees, the same lists are written to disk and mailed through MAPI instead. Viewing an item
 * unpacks it into m_temporary, which the form's Closed handler deletes recursively.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BATDesktopServiceFramework.Proxy;
using LorsaZo;
using LorsaZo.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Archivers;
using DevExpress.XtraEditors.Controls;
using FrameworkBase.Log;
using FrameworkBase.Mail.MAPI;
using ICSharpCode.SharpZipLib.Zip;

// ReSharper disable LocalizableElement
namespace BATDesktop.Windows.Forms
{
	public partial class LogsUploadForm : AdvancedForm
	{
		/// <summary>
		/// Runs once per type, before the first instance is built, and registers both form types in
		/// MideLia.IgnoredFormTypes.
		/// </summary>
		static LogsUploadForm()
		{
			MideLia.IgnoredFormTypes.Add(typeof(WorkbookForm));
			MideLia.IgnoredFormTypes.Add(typeof(LogsUploadForm));
		}

		private readonly LogRecord m_logRecord;
		/// <summary>
		/// Scratch folder for viewed items. It is created only on the first view and is removed,
		/// with its contents, when the form closes.
		/// </summary>
		private readonly string m_temporary;
		/// <summary>
		/// Refilled from the checked items on each Upload click and read by both send paths.
		/// </summary>
		private readonly List<Bitmap> m_screenshots;
		private readonly List<ZipAttachment> m_zipAttachments;

		public LogsUploadForm(LogRecord i_LogRecord)
		{
			// Only a path is taken here; ItemView creates the directory on demand.
			m_temporary = FileTemp.Get();
			//
			this.InitializeComponent();
			//
			this.MandatoryControlsPrepare(m_tbEmail, m_tbName);
			//
			m_tpDetails.Text = LocalizedStrings.LogsUploadFormTpDetails();
			m_tpAttachments.Text = LocalizedStrings.LogsUploadFormTpAttachments();
			m_lblErrorMessage.Text = LocalizedStrings.LogsUploadFormLblErrorMessage();
			m_lblName.Text = LocalizedStrings.LogsUploadFormLblName();
			m_lblPhone.Text = LocalizedStrings.LogsUploadFormLblPhone();
			m_lblEmail.Text = LocalizedStrings.LogsUploadFormLblEmail();
			m_lblAttachments.Text = LocalizedStrings.LogsUploadFormLblAttachments();
			m_lblTellUs.Text = LocalizedStrings.LogsUploadFormLblTellUs();
			m_cheAllowContact.Text = this.CustomStringGet("LogsUploadForm_AllowContact");
			m_lblWarranty.Text = LocalizedStrings.LogsUploadFormLblWarranty();
			this.Text = LocalizedStrings.LogsUploadFormCaption();
			m_pbIcon.Image = AdvancedImageCollection.ImageCollectionGet(typeof(AdvancedMessageBox), new Size(32, 32)).Images[0];
			m_btnUpload.Text = LocalizedStrings.LogsUploadFormButtonUpload();
			m_btnCancel.Text = LocalizedStrings.LogsUploadFormButtonCancel();
			m_btnSelectAll.Text = LocalizedStrings.LogsUploadFormButtonSelectAll();
			m_btnSelectNone.Text = LocalizedStrings.LogsUploadFormButtonSelectNone();
			m_btnView.Text = LocalizedStrings.LogsUploadFormButtonView();
			//
			this.m_logRecord = i_LogRecord;
			//
			try
			{
				// The counter is pre-incremented, so names start at one: three screens give
				// ScreenShot[1].png to ScreenShot[3].png.
				var l_ScreenCounter = 0;
				foreach (var l_Screenshot in MideLia.ScreenShotsGet())
					m_clbAttachments.Items.Add(new ScreenShotItem(l_Screenshot, string.Format("ScreenShot[{0}].png", ++l_ScreenCounter)), true);
			}
			catch
			{
				// Screenshots are not so mandatory so don't care ...
			}
			//
			this.m_screenshots = new List<Bitmap>(m_clbAttachments.ItemCount);
			//
			if (this.m_logRecord.SystemInfo != null)
			{
				// The XML text is UTF-8 encoded and compressed into a single-entry zip named
				// SystemInfo.xml, the layout ItemView expects when unpacking.
				using (var l_SystemInfoXmlStream = new MemoryStream(Encoding.UTF8.GetBytes(this.m_logRecord.SystemInfo.ToStringXml())))
				{
					m_clbAttachments.Items.Add(new ZipAttachment("SystemInfo.xml", ZipUtils.StreamCompress(l_SystemInfoXmlStream, "SystemInfo.xml", ZipCompressionLevel.Default).ToArray()), true);
				}
			}
			// The record's own attachments go in unchanged, after the screenshots and
			// SystemInfo.xml, and are checked by default.
			foreach (var l_ZipAttachment in this.m_logRecord.ZipAttachments)
				m_clbAttachments.Items.Add(l_ZipAttachment, true);
			//
			using (var l_LogRecordStream = new MemoryStream(Encoding.UTF8.GetBytes(this.m_logRecord.ToString())))
			{
				// The list capacity is the record's attachments plus the two generated zips.
				m_clbAttachments.Items.Add(new ZipAttachment("Log.xml", ZipUtils.StreamCompress(l_LogRecordStream, "Log.xml", ZipCompressionLevel.Default).ToArray()), true);
				//
				this.m_zipAttachments = new List<ZipAttachment>(m_logRecord.ZipAttachments.Count + 2);
			}
		}

		/// <summary>
		/// Mail fallback used when the web upload throws. It builds a plain-text body from the
		/// contact fields and the message, and attaches the selected items as files.
		/// </summary>
		void AttachmentIntoRecipientsUpload()
		{
			try
			{
				var l_sbMessage = new StringBuilder();
				//
				l_sbMessage.AppendLine(string.Format("{0}: {1}", "Name", m_tbName.Text));
				l_sbMessage.AppendLine(string.Format("{0}: {1}", "Email", m_tbEmail.Text));
				l_sbMessage.AppendLine(string.Format("{0}: {1}", "Phone", m_tbPhone.Text));
				l_sbMessage.AppendLine(string.Format("{0}:{1}{2}", "Message", Environment.NewLine, m_tbTellUs.Text));
				//
				// Send email along with logs attachments
				//
				var l_SenderMail = new MAPI32MailSender();
				//
                l_SenderMail.RecipientCCAdd(LorsaZoDefs.ERROR_SEND_MAIL_ADDRESS);
				//
				var l_DestinationFolder = FileTemp.Get();
				// Each call gets a fresh folder, so files from an earlier attempt are not reused.
				Directory.CreateDirectory(l_DestinationFolder);
				//
				var l_Counter = 0;
				foreach (var l_ScreenShot in m_screenshots)
				{
					// Screenshots are saved as 1.png, 2.png and so on, in checked-list order.
					var l_Filename = Path.Combine(l_DestinationFolder, string.Format("{0}.png", ++l_Counter));
					l_ScreenShot.Save(l_Filename, ImageFormat.Png);
					l_SenderMail.AttachmentAdd(l_Filename);
				}
				//
				l_Counter = 0;
				foreach (var l_ZipAttachment in m_zipAttachments)
				{
					// The number prefix keeps equal names apart: a second zip named Log.xml
					// becomes 2-Log.xml.zip.
					var l_ZipFullName = Path.Combine(l_DestinationFolder, string.Format("{0}-{1}.zip", ++l_Counter, l_ZipAttachment.Name));
					File.WriteAllBytes(l_ZipFullName, l_ZipAttachment.Data);
					l_SenderMail.AttachmentAdd(l_ZipFullName);
				}
				//
				if (!l_SenderMail.MailSendPopup("Fatal Error Occured in BATDesktop", l_sbMessage.ToString()))
					AdvancedMessageBox.Show(this, LocalizedStrings.LogsUploadFormButtonErrorMailing(), null, MessageBoxButtons.OK, MessageBoxIcon.Error, l_SenderMail.LastErrorGet());
			}
			catch
			{
				AdvancedMessageBox.Show(this, LocalizedStrings.LogsUploadFormButtonErrorMailing(), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		void UploadBackgroundWorkHandler(BackgroundWorkerEx i_BackgroundWorkerEx, DoWorkEventArgs i_E)
		{
			// Runs on the worker started by ThreadExecute. It reads the text boxes and the two
			// lists, so UploadClickHandler fills them before starting it.
			DesktopWebServiceExecutor.Instance.ErrorLog(m_tbName.Text, m_tbEmail.Text, m_tbPhone.Text, m_tbTellUs.Text, m_screenshots, m_zipAttachments);
		}

		/// <summary>
		/// Writes the selected item to m_temporary and opens it with the shell's default
		/// application. With no selection the null item makes the Value access throw, which ends in
		/// the error box.
		/// </summary>
		void ItemView(CheckedListBoxItem i_SelectedItem)
		{
			try
			{
				var l_Tag = i_SelectedItem.Value;
				if (!Directory.Exists(m_temporary))
					Directory.CreateDirectory(m_temporary);
				//
				if (l_Tag is ZipAttachment)
				{
					var l_ZipAttachment = l_Tag as ZipAttachment;
					//
					var l_FilenameTemporary = Path.Combine(m_temporary, l_ZipAttachment.Name);
					using (Stream l_Stream = new FileStream(l_FilenameTemporary, FileMode.Create))
					{
						using (var l_StreamOriginal = new MemoryStream(l_ZipAttachment.Data))
						{
							using (var stream = new ZipInputStream(l_StreamOriginal) { IsStreamOwner = false })
							{
								// Only the first entry is unpacked, which matches the one-entry
								// zips built in the constructor.
								stream.GetNextEntry();
								//
								int length;
								var l_Buffer = new byte[4096];
								while ((length = stream.Read(l_Buffer, 0, l_Buffer.Length)) > 0)
								{
									l_Stream.Write(l_Buffer, 0, length);
								}
							}
						}
					}
					//
					System.Diagnostics.Process.Start(l_FilenameTemporary);
				}
				else if (l_Tag is ScreenShotItem)
				{
					var l_ScreenShot = l_Tag as ScreenShotItem;
					//
					var l_FilenameTemporary = Path.Combine(m_temporary, l_ScreenShot.GetFileName());
					l_ScreenShot.GetBitmap().Save(l_FilenameTemporary, ImageFormat.Png);
					//
					System.Diagnostics.Process.Start(l_FilenameTemporary);
				}
			}
			catch (Exception l_Exception)
			{
				AdvancedMessageBox.Show(this, LocalizedStrings.LogsUploadFormErrorView(), null, MessageBoxButtons.OK, MessageBoxIcon.Error, l_Exception.Message);
			}
		}

		private void ItemViewClickHandler(object sender, EventArgs e)
		{
			ItemView((CheckedListBoxItem)m_clbAttachments.SelectedItem);
		}

		private void SelectNoneClickHandler(object sender, EventArgs e)
		{
			m_clbAttachments.AllUnCheck();
		}

		/// <summary>
		/// Validation runs first; the lists are then cleared before refilling, so a retry after a
		/// failed attempt does not duplicate entries.
		/// </summary>
		private void UploadClickHandler(object sender, EventArgs e)
		{
			this.ErrorsHide();
			//
			if (!this.MandatoryControlsCheck())
				return;
			//
			m_zipAttachments.Clear();
			m_screenshots.Clear();
			foreach (CheckedListBoxItem l_CheckedItem in m_clbAttachments.CheckedItems)
			{
				if (l_CheckedItem.Value is ZipAttachment)
					m_zipAttachments.Add((ZipAttachment) l_CheckedItem.Value);
				else if (l_CheckedItem.Value is ScreenShotItem)
					m_screenshots.Add(((ScreenShotItem) l_CheckedItem.Value).GetBitmap());
			}
			//
			try
			{
				// A throw leads to a Yes/No prompt. Yes mails the report and then closes the
				// dialog, while No returns and keeps it open for another try.
				this.ThreadExecute(UploadBackgroundWorkHandler, null, false);
			}
			catch
			{
				if (AdvancedMessageBox.Show(this, LocalizedStrings.LogsUploadFormButtonErrorUploading(), null, MessageBoxButtons.YesNo, MessageBoxIcon.Error)== DialogResult.Yes)
					this.AttachmentIntoRecipientsUpload();
				else
					return;
			}
			//
			this.Close();
		}

		/// <summary>
		/// Pairs a captured bitmap with its display name. ToString returns that name, so it gives
		/// the list its item text.
		/// </summary>
		private sealed class ScreenShotItem
		{
			private readonly Bitmap m_Bitmap;
			private readonly string m_BitmapName;

			public ScreenShotItem(Bitmap i_Bitmap, string i_BitmapName)
			{
				m_Bitmap = i_Bitmap;
				m_BitmapName = i_BitmapName;
			}

			public override string ToString()
			{
				return GetFileName();
			}

			public Bitmap GetBitmap()
			{
				return m_Bitmap;
			}

			public string GetFileName()
			{
				return m_BitmapName;
			}
		}

		/// <summary>
		/// The null check covers a components container that InitializeComponent never assigns.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			//
			base.Dispose(disposing);
		}
	}
}
