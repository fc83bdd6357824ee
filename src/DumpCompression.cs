namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Data compression enumerator - used when dumping help files to file system
    /// </summary>
    public enum DumpCompression
    {
        /// <summary>No file compression</summary>
        None = 0,
        /// <summary>File compression level minimum</summary>
        Minimum = 1,
        /// <summary>File compression level medium</summary>
        Medium = 2,
        /// <summary>File compressions level maximum</summary>
        Maximum = 3,
    }
}
