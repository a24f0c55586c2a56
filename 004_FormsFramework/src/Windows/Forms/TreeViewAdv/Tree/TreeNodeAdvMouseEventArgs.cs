/*
 * Mouse event data for the tree view. It copies the button, clicks, position and wheel delta from
 * a standard mouse event, then adds the node, node control, view location, modifier keys and
 * control bounds. Only code in the same assembly can fill those in, through the Set methods.
 */
using System.Windows.Forms;
using System.Drawing;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

namespace FormsFramework.Windows.Forms.TreeViewAdv.Tree
{
	public class TreeNodeAdvMouseEventArgs : MouseEventArgs
	{
		TreeNodeAdv _node;
		NodeControl _control;
		Point _viewLocation;
		Keys _modifierKeys;
		bool _handled = false;
        private Rectangle _controlBounds;

        public TreeNodeAdvMouseEventArgs(MouseEventArgs args) : base(args.Button, args.Clicks, args.X, args.Y, args.Delta)
		{
		}

		public TreeNodeAdv Node
		{
			get { return _node; }
		}

		internal void SetNode(TreeNodeAdv value)
		{
			_node = value;
		}

		public NodeControl Control
		{
			get { return _control; }
		}

		internal void SetControl(NodeControl value)
		{
			_control = value;
		}

		public Point ViewLocation
		{
			get { return _viewLocation; }
		}

		internal void SetViewLocation(Point value)
		{
			_viewLocation = value;
		}

		public Keys ModifierKeys
		{
			get { return _modifierKeys; }
		}

		internal void SetModifierKeys(Keys value)
		{
			_modifierKeys = value;
		}

		/// <summary>
		/// This is the only member that is publicly writable, so a handler can mark the event as
		/// dealt with; it starts as false.
		/// </summary>
		public bool Handled
		{
			get { return _handled; }
			set { _handled = value; }
		}

        public Rectangle ControlBounds
        {
            get { return _controlBounds; }
        }

        internal void SetControlBounds(Rectangle cb)
        {
            this._controlBounds = cb;
        }
    }
}
