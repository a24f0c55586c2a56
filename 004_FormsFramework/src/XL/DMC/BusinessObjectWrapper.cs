/*
 * Holds a DataPortableBusinessObject given at construction and exposes it through a read-only
 * property; the reference cannot be replaced afterwards.
 */
using FrameworkBase.Business;

namespace FormsFramework.XL.DMC
{
    internal sealed class BusinessObjectWrapper
    {
        private readonly DataPortableBusinessObject _businessObject;

        public BusinessObjectWrapper(DataPortableBusinessObject businessObject)
        {
            _businessObject = businessObject;
        }

        public DataPortableBusinessObject BusinessObject
        {
            get
            {
                return _businessObject;
            }
        }
    }
}
