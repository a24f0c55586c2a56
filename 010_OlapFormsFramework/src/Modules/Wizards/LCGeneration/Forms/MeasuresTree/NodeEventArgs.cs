/*
 * Event data carrying one tree node as an untyped object, set through Node.
 */
using System;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.MeasuresTree
{
  public class NodeEventArgs: EventArgs
  {
    private object _node;

    public NodeEventArgs()
    {
    }

    public object Node
    {
      get { return _node; }
      set { _node = value; }
    }
  }
}
