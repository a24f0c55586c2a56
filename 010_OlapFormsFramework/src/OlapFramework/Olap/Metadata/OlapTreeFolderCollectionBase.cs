namespace OlapFramework.Olap.Metadata
{
    using OlapFramework;

    /// <summary>
    /// Extended OlapMetadataCollectionBase for usage as folder
    /// </summary>
    public class OlapTreeFolderCollectionBase: OlapMetadataCollectionBase
    {
        /// <summary>
        /// Creates new instance of the class with specified parent
        /// </summary>
        public OlapTreeFolderCollectionBase( OlapMetadataObjectBase aParent ) :
            base( aParent, typeof( OlapMetadataObjectBase ) )
        {
            // Marks the base collection as already fetched through its private "_IsFetched" field,
            // looked up by name. If that field is renamed, GetField returns null and SetValue
            // throws.
            System.Reflection.FieldInfo _fi_IsFetched = typeof( OlapMetadataCollectionBase ).GetField( "_IsFetched", ( System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ) );
            _fi_IsFetched.SetValue( this, true );
        }  
      
        /// <summary>
        /// See <see cref="OlapMetadataCollectionBase.XmlNodeName"/> in the Base Class
        /// </summary>
        protected override string XmlNodeName
        {
            get
            {
                // Element name used when this folder collection is read from or written to XML.
                return "Items";
            }
        }
    }
}
