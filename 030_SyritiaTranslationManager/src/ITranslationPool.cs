using System.Collections.Specialized;

namespace Syritia.TranslationManager
{
    /// <summary>
    /// The translatable texts of one pool (one translation file of the project), by item id and language.
    /// </summary>
    /// <remarks>A languageId of 0 is the current language of the project, a positive one an LCID.</remarks>
    public interface ITranslationPool
    {
        bool GetItemText(uint itemId, out string itemText, short languageId);

        bool GetAllItemTexts(uint itemId, out string itemText);

        bool SetItemText(uint itemId, string itemText, short languageId, bool isReadOnly);

        bool SetAllItemTexts(uint itemId, string itemText, bool isReadOnly);

        bool AddItem(string itemText, out uint itemId, bool isReadOnly);

        bool BeginSave();

        bool EndSave();

        bool ImportRow(StringDictionary row);

        bool Save();
    }
}
