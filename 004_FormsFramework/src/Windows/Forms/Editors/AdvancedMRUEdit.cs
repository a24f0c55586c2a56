namespace FormsFramework.Windows.Forms.Editors
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using FrameworkBase.Utils;
	using FormsFramework.Common.EventArguments;

	/// <summary>
	/// Summary description for AdvancedMruEdit.
	/// </summary>
	public class AdvancedMRUEdit : DevExpress.XtraEditors.MRUEdit
	{
		public AdvancedMRUEdit()
		{
		}

		/// <summary>
		/// Key into the control's Events list; EventPaste handlers are stored under it.
		/// </summary>
		private static readonly object EVENT_PASTE = new object();

		/// <summary>
		/// Vyvola udalost EventPaste.
		/// </summary>
		/// <returns>{@code true} ak sa ma vo vkladani pokracovat, {@code false} pri chybe alebo ak sa vkladat nema.</returns>
		protected bool OnPaste()
		{
			try
			{
				// With no text on the clipboard or no handler attached, the paste goes ahead
				// unchecked.
				if (Clipboard.ContainsText() && Events[EVENT_PASTE] != null)
				{
					EventArgsPaste eventArgs = new EventArgsPaste(Clipboard.GetText());
					((EventHandlerPaste)Events[EVENT_PASTE]).Invoke(eventArgs);
					// A handler sets Buble to false to cancel the paste.
					return eventArgs.Buble;
				}
			}
			catch (Exception e)
			{
				// Clipboard access failures show an error and cancel the paste; any other
				// exception is rethrown.
				if (e is ExternalException)
				{
                    AdvancedMessageBox.Show(this, ResourceUtils.StringGet( "AdvancedMRUEdit_Error_ClipboardException", 
						GetType().Assembly), null, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				else
					throw e;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Spracovava system messages.
		/// </summary>
		/// <param name="aMsg">System message.</param>
		/// <param name="aData">Data.</param>
		/// <returns>{@code true} pri hanled message, {@code false} inak.</returns>
		protected override bool ProcessCmdKey(ref Message aMsg, Keys aData)
		{
			if ((aMsg.Msg == 0x100 || aMsg.Msg == 0x104) && (
				aData == (Keys.Shift|Keys.Insert) || aData == (Keys.Control|Keys.V)))
			{
				// A false result marks Ctrl+V or Shift+Insert as handled, so the base never
				// pastes.
				if (!OnPaste())
					return true;
			}
			return base.ProcessCmdKey (ref aMsg, aData);
		}

		/// <summary>
		/// Prekladaci operacku Paste.
		/// </summary>
		public override void Paste()
		{
			if (this.IsMaskBoxAvailable)
			{
				if (this.OnPaste())
				{
					base.Paste();
				}
			}
		}

		/// <summary>
		/// Paste udalost.
		/// </summary>
		[
		Category("Action"),
		Description("Is sent at paste")
		]
		public event EventHandlerPaste EventPaste
		{
            add { Events.AddHandler(AdvancedMRUEdit.EVENT_PASTE, value); }
            remove { Events.RemoveHandler(AdvancedMRUEdit.EVENT_PASTE, value); }
		}
	}
}
