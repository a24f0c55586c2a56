/*
 * Payload of a drag-and-drop operation: either a bare metadata object, or a draggable control
 * whose Item becomes the metadata object, plus an Exception slot that can be set afterwards.
 */
using System;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;

namespace OlapFormsFramework.Common
{
	/// <summary>
	/// 
	/// </summary>
	public class OlapDragDropObject
	{
		private Exception							_Exception = null;
		private OlapMetadataObjectBase				_MetadataObject = null;
		private OlapDragableControl					_Control = null;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aMetadataObject"></param>
		public OlapDragDropObject(OlapMetadataObjectBase aMetadataObject)
		{
			_MetadataObject = aMetadataObject;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aControl"></param>
		public OlapDragDropObject(OlapDragableControl aControl)
		{
			_Control = aControl;
			// Copies the control's Item at construction, so a later reassignment of the control's
			// Item does not change MetadataObject here. A null control throws at this line, and
			// the metadata-only constructor leaves Control null.
			_MetadataObject = _Control.Item;
		}


		/// <summary>
		/// 
		/// </summary>
		public Exception Exception
		{
			get { return _Exception; }
			set { _Exception = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public OlapMetadataObjectBase MetadataObject
		{
			get {return(_MetadataObject);} 
		}

		/// <summary>
		/// 
		/// </summary>
		public OlapDragableControl Control
		{
			get {return(_Control);} 
		}
	}
}
