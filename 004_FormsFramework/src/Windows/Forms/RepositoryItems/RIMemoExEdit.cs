using System.ComponentModel;

using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

using FormsFramework.Windows.Forms.Editors;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
    #region Classe: RIMemoExEdit

    /// <summary>
    /// Classe: RIMemoExEdit
    /// <remarks>
    /// Classe que descreve o controle utilizado na edição de textos com funcionalidades extendidas
    /// que podem ser customizadas e utilizados pelo controle.
    /// </remarks>
    /// </summary>
    public class RIMemoExEdit: RepositoryItemMemoExEdit  
    {
        #region Atributos

        /// <summary>
        /// Off by default, so the default grid images are not used unless enabled.
        /// </summary>
        private bool _imageUse = false;

        #endregion

        #region Construtores

        /// <summary>
        /// RIMemoExEdit (Construtor)
        /// </summary>
        public RIMemoExEdit() {}

        #endregion

        #region Métodos

        /// <summary>
        /// Verifica se deve utilizar as imagens padroes do grid caso nao estejam definidas.
        /// </summary>
        protected override object DefaultImages
        {
            get
            {
                // Returning null suppresses the default images when ImageUse is false.
                if (!this.ImageUse)
                    return null;

                return base.DefaultImages;
            }
        }

        /// <summary>
        /// Classe de descrição da classe editora utilizada
        /// </summary>
        protected override EditorClassInfo EditorClassInfo
        {
            get
            { 
                // The editor info is looked up by EditorTypeName, so that name must match a
                // registered editor.
                return RegistrationInfoEditor.Default.Editors[this.EditorTypeName];
            }
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Nome de identificação da classe editora.
        /// </summary>
        [Browsable(false)]
        public override string EditorTypeName
        {
            // Must stay equal to the registered editor's name, or the lookup in EditorClassInfo no
            // longer finds it.
            get { return "AdvancedMemoExEdit"; }
        }

        /// <summary>
        /// A propriedade tem a função de definir caso deva utilizar a imagem padrao caso a mesma nao esteja configurada
        /// </summary>
        [DefaultValue(false)]
        public bool ImageUse { get => _imageUse; set => _imageUse = value; }

        /// <summary>
        /// Renderizador dos edits no grid
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new RIMemoExEdit Properties
        {
            // Returns this instance, so code written against an editor's Properties reaches these
            // settings directly.
            get { return this; }
        }

        #endregion
    }
    #endregion
}
