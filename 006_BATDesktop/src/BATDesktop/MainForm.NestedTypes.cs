namespace BATDesktop {

	public partial class MainForm {
		#region Private Methods

		/// <summary>
		/// Ends the construction: files sent by a second copy are refused until the form is shown.
		/// </summary>
		private void FormInit() {
			this.initializationState = StartupState.Starting;
		}

		#endregion
		#region Nested Types

		/// <summary>
		/// State of the form for receiving a file name from a second copy.
		/// </summary>
		private enum StartupState {
			/// <summary>The form is not shown yet.</summary>
			Starting,
			/// <summary>A transfer may start.</summary>
			Ready,
			/// <summary>The characters of a file name are coming in.</summary>
			Receiving
		}

		/// <summary>
		/// The file name transfer of a second copy: the kind of each WM_WORKBOOKOPEN message (its WParam)
		/// and the result that accepts it.
		/// </summary>
		internal enum IpcMessageKind {
			/// <summary>Message result: accepted.</summary>
			ResultOk = 0,
			/// <summary>Starts a transfer.</summary>
			Start = 1,
			/// <summary>One character of the file name (the LParam).</summary>
			Receive = 2,
			/// <summary>Ends the transfer and opens the file.</summary>
			Finish = 3
		}

		/// <summary>
		/// Action key of a skin menu item.
		/// </summary>
		private partial struct SkinStyleKey {
			/// <summary>
			/// Creates the key of a skin style.
			/// </summary>
			/// <param name="aSkinStyle">The skin style value.</param>
			public SkinStyleKey(int aSkinStyle) {
				this.skinStyle = aSkinStyle;
			}

			/// <summary>
			/// Returns the skin style value.
			/// </summary>
			/// <returns>The skin style value.</returns>
			public int SkinStyle() {
				return this.skinStyle;
			}
		}

		#endregion
	}
}
