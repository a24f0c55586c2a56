namespace FormsFramework
{
  /// <summary>
  /// Тип редактора.
  /// </summary>
  internal enum EditorType
  {
    /// <summary>
    /// Редактор текста.
    /// </summary>
		Edit,
    /// <summary>
    /// Редактор отметки.
    /// </summary>
		CheckBox,
    /// <summary>
    /// Редактор календаря.
    /// </summary>
		Calendar,
    /// <summary>
    /// Редактор текста с кнопкой и диалогом.
    /// </summary>
		MemoEx,
    /// <summary>
    /// Редактор многострочного текста.
    /// </summary>
		Memo,
    /// <summary>
    /// Редактор пароля.
    /// </summary>
		Password,
    /// <summary>
    /// Редактор расскрывающегося списка.
    /// </summary>
		ComboBox,
    /// <summary>
    /// Редактор-список в древовидном виде.
    /// </summary>
		ComboBoxTree,
    /// <summary>
    /// Редактор времени.
    /// </summary>
		Time,
    /// <summary>
    /// Редактор текста с кнопкой.
    /// </summary>
    ButtonEdit,
    /// <summary>
    /// Редактор расскрывающегося списка с редактированием.
    /// </summary>
    ComboBoxEditable,
    /// <summary>
    /// Редактор в виде радиокнопок.
    /// </summary>
    RadioGroup,
    /// <summary>
    /// Редактор цвета.
    /// </summary>
    Color,
    /// <summary>
    /// Редактор числа со счётчиком.
    /// </summary>
    Spin,
    /// <summary>
    /// Редактор числа с редактированием со счётчиком.
    /// </summary>
    SpinEditable,
    /// <summary>
    /// Редактор файла.
    /// </summary>
    FilePicker
	};
}
