/*
 * The root of a setup tree.
 */
namespace LANNOLOR.SetupEditorEx.Data
{
    public class LannolorSePfsGlobalBase : LannolorSePfsBase
    {
        public LannolorSePfsGlobalBase(string title) : base(title)
        {
        }

        /// <summary>
        /// Gives null when the root has no children, so callers must check the result before using
        /// it.
        /// </summary>
        public LannolorSePfsBase GetFirstChild()
        {
            return ChildCount > 0 ? GetChild(0) : null;
        }
    }
}
