/*
 * A list that the library's caller hands to a grid so that pasting can add rows: CreateItem makes
 * a new item and Add appends it, returning its index.
 */
namespace LANNOLOR.SetupEditorEx.Data
{
    public interface ILannolorSeList
    {
        object CreateItem();

        int Add(object item);
    }
}
