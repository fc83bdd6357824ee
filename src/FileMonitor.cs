/*
 * Tails a text file that another process is still writing. One read-only stream, shared for read
 * and write, stays open between calls, so each ReadFile returns only the bytes appended since the
 * previous call, split into lines. If the file does not exist yet, the stream is opened later, and
 * CloseFile releases it.
 */
using System;
using System.IO;
using System.Text;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// FileMonitor
    /// </summary>
    public class FileMonitor
    {
        private string InputPath;                
        private FileStream fs;

        /// <summary>
        /// Create a new instance of the FileMonitor class
        /// </summary>
        /// <param name="path"></param>
        public FileMonitor(string path)
        {
            this.InputPath = path;

            if (File.Exists(path))
                fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>
        /// Reads the file and returns the lines
        /// </summary>
        public string[] ReadFile()
        {
            string[] lines = new string[0];

            // A file that appears after construction is picked up by the first read that finds it.
            if (fs == null && File.Exists(InputPath))
            {
                fs = new FileStream(InputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
           
            if (fs != null)
            {                
                var sb = new StringBuilder();
                var b = new Byte[1024];
                int count;
                // Reads from the current position to the current end; ASCII decoding maps one byte
                // to one character, so a 1024-byte chunk never splits a character.
                while ((count = fs.Read(b, 0, 1024)) != 0)
                {
                    ASCIIEncoding temp = new ASCIIEncoding();
                    sb.Append(temp.GetString(b, 0, count));
                    b = new Byte[1024];
                }

                if (sb.Length > 0)
                {
                    string str = sb.ToString();
                    // Splits on '\n' only: "a\r\nb\n" gives "a\r", "b" and a trailing empty
                    // string, and a line still being written may arrive in two parts across reads.
                    lines = str.Split(new char[]{'\n'});
                }
            }
        
            return lines;
        }

        /// <summary>
        /// Closes the file.
        /// </summary>
        public void CloseFile()
        {
            if (fs != null)
                fs.Close();
        }
    }
}
