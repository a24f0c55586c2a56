namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.DimensionsTree {
    using System;

    /// <summary>
    ///  ласс представл€ющий аргументы событи€ узла дерева.
    /// </summary>
    public class NodeEventArgs:EventArgs {
        #region Constructors and Destructors

        public NodeEventArgs() { }

        #endregion

        #region Fields

        /// <summary>
        /// Node is untyped, so handlers must cast it to the node type they expect.
        /// </summary>
        private object _node;

        private bool _cancel;

        #endregion

        /// <summary>
        /// ”зел дерева.
        /// </summary>
        public object Node {
            get { return _node; }
            set { _node = value; }
        }

        /// <summary>
        /// ќтмен€ет событие.
        /// </summary>
        public bool Cancel {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
