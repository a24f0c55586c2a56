using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using FrameworkBase.Utils;

namespace FrameworkBase.Log
{
	/// <summary>
	/// One entry of an application log: where and when it happened, its level, message and details
	/// (an exception's full text), and for error reports the user, the system and attachments.
	/// </summary>
	[Serializable]
	public class LogRecord
	{
		#region Private Members
		private readonly DateTime _Time = DateTime.Now;
		private readonly string _Source;
		private readonly LogLevel _Level;
		private readonly string _Message;
		private readonly string _Details;
		private ApplicationUserInfo _UserInfo;
		private SystemInfo _SystemInfo;
		private readonly ZipAttachments _ZipAttachments = new ZipAttachments();
		#endregion

		#region Ctor
		public LogRecord(string aSource, LogLevel aLevel, string aMessage, string aDetails)
		{
			_Source = aSource;
			_Level = aLevel;
			_Message = aMessage;
			_Details = aDetails;
		}

		/// <summary>The details are the exception's full text; its zip attachments come along.</summary>
		public LogRecord(string aSource, LogLevel aLevel, string aMessage, Exception aException)
			: this(aSource, aLevel, aMessage, aException == null ? null : ExceptionUtils.ToString(aException))
		{
			FrameworkBase.Exceptions.ExceptionFramework vException = aException as FrameworkBase.Exceptions.ExceptionFramework;
			if (vException != null)
				_ZipAttachments.AddRange(vException.ZipAttachments);
		}

		/// <summary>Error report: the user, a snapshot of the system and the screenshots as PNG attachments.</summary>
		public LogRecord(string aSource, LogLevel aLevel, string aMessage, Exception aException, ApplicationUserInfo aUserInfo, Bitmap[] aScreenShots)
			: this(aSource, aLevel, aMessage, aException)
		{
			_UserInfo = aUserInfo;
			_SystemInfo = new SystemInfo(true);
			if (aScreenShots != null)
				for (int i = 0; i < aScreenShots.Length; i++)
					using (MemoryStream vStream = new MemoryStream())
					{
						aScreenShots[i].Save(vStream, System.Drawing.Imaging.ImageFormat.Png);
						_ZipAttachments.AddFromByteArray(string.Format("ScreenShot[{0}].png", i + 1), vStream.ToArray());
					}
		}

		/// <summary>Error report with ready attachments.</summary>
		public LogRecord(string aSource, LogLevel aLevel, string aMessage, string aDetails, ApplicationUserInfo aUserInfo, ZipAttachments aZipAttachments)
			: this(aSource, aLevel, aMessage, aDetails)
		{
			_UserInfo = aUserInfo;
			_SystemInfo = new SystemInfo(true);
			if (aZipAttachments != null)
				_ZipAttachments.AddRange(aZipAttachments);
		}
		#endregion

		#region Public Methods
		/// <summary>The record as an XML element &lt;LogRecord Time Level Source User&gt; with Message and Details.</summary>
		public override string ToString()
		{
			XmlDocument vDocument = new XmlDocument();
			XmlNode vRoot = vDocument.AppendChild(vDocument.CreateElement("LogRecord"));
			XmlUtils.AttributeValueSet(vRoot, "Time", _Time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
			XmlUtils.AttributeValueSet(vRoot, "Level", _Level);
			XmlUtils.AttributeValueSet(vRoot, "Source", _Source);
			if (_UserInfo != null)
				XmlUtils.AttributeValueSet(vRoot, "User", _UserInfo.ToString());
			XmlUtils.ChildNodeAdd(vRoot, "Message").InnerText = _Message ?? string.Empty;
			if (_Details != null)
				XmlUtils.ChildNodeAdd(vRoot, "Details").InnerText = _Details;
			if (_SystemInfo != null)
				XmlUtils.ChildNodeAdd(vRoot, "SystemInfo").InnerText = _SystemInfo.ToString();
			foreach (ZipAttachment vAttachment in _ZipAttachments)
				XmlUtils.AttributeValueSet(XmlUtils.ChildNodeAdd(vRoot, "Attachment"), "Name", vAttachment.Name);
			return XmlUtils.Format(vDocument.OuterXml);
		}
		#endregion

		#region Public Properties
		public ApplicationUserInfo UserInfo { get { return _UserInfo; } set { _UserInfo = value; } }

		public SystemInfo SystemInfo { get { return _SystemInfo; } set { _SystemInfo = value; } }

		public ZipAttachments ZipAttachments { get { return _ZipAttachments; } }
		#endregion
	}
}
