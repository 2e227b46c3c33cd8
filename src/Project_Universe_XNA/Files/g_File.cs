/*
 * Provides one shared g_File instance through GET, created when the type is initialized. The
 * private constructor means no other instance can be made, so every caller of GET works with the
 * same object.
 */
using System.IO;
using System.Collections.Generic;



namespace Project_Universe_XNA.Files
{
    class g_File
    {
        private static readonly g_File m_Instance = new g_File();
        public static g_File GET { get { return m_Instance; } }

        private g_File() { }

        public void WriteLine(string Path, string TextToWrite)
        {
        }

        public void WriteLine(string Path, string FileName, string FileExtention, string TextToWrite)
        {
        }

        public string ReadFile(string Path, string FileName, string FileExtention)
        {
            return string.Empty;
        }

        public void AppendLine(string Path, string TextToWrite)
        {
        }

        public void AppendLine(string Path, string FileName, string FileExtention, string TextToWrite)
        {
        }

        public string FilePathCombine(string Path, string FileName, string FileExtention)
        {
            return string.Empty;
        }

        public void AlphabeticalBubble(ref string[] values)
        {
        }

        public void ReadToStringArrayCommaSep(ref string[] List, string Text)
        {
        }

        public void ReadToStringCommaSepFromArray(string[] List, ref string Text)
        {
        }

    }
}
