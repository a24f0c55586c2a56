using FrameworkBase.Business;

namespace FormsFramework.Windows.Forms.DMC
{
    /// <summary>
    /// Drag data of a business object dragged out of a DMC grid or tree; the drop target takes
    /// the object back with BusinessObjectGet.
    /// </summary>
    public sealed class BusinessCollectionTreeDragDragObject
    {
        private readonly IBusinessObject _businessObject;

        public BusinessCollectionTreeDragDragObject(IBusinessObject aBusinessObject)
        {
            _businessObject = aBusinessObject;
        }

        public IBusinessObject BusinessObjectGet()
        {
            return _businessObject;
        }
    }
}
