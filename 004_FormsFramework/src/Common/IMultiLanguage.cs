namespace FormsFramework.Common
{
	using System.Reflection;

  /// <summary>
  /// Представляет базовый интерфейс для "многоязычных" объектов предметной модели.
  /// </summary>
  /// <seealso cref="IBO">IBO</seealso>
  public interface IMultiLanguage
	{
    /// <summary>
    /// Refreshes language-dependent text; ResourceAssembly gives the assembly holding the
    /// resources.
    /// </summary>
    void LanguageUpdate();
    Assembly ResourceAssembly { get; }
	}
}
