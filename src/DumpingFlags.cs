using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Dumping flages enumerator - used when dumping help files to file system
    /// </summary>
    [Flags()]
    public enum DumpingFlags
    {
        /// <summary>Dump table of contents in text format</summary>
        DumpTextTOC = 0x00000001,
        /// <summary>Dump table of contents in binary format</summary>
        DumpBinaryTOC = 0x00000002,
        /// <summary>Dump text index</summary>
        DumpTextIndex = 0x00000004,
        /// <summary>Dump binary index</summary>
        DumpBinaryIndex = 0x00000008,
        /// <summary>Dump strings</summary>
        DumpStrings = 0x00000010,
        /// <summary>Dump URL string</summary>
        DumpUrlStr = 0x00000020,
        /// <summary>Dump URL table</summary>
        DumpUrlTbl = 0x00000040,
        /// <summary>Dump topics</summary>
        DumpTopics = 0x00000080,
        /// <summary>Dump full text search index</summary>
        DumpFullText = 0x00000100
    }
}
