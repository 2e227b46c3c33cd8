using System;
using System.Collections.Generic;
using System.IO;
using GameStateManagement;
using Levels.Source;
using Levels.Source.Save_and_load_system;
using Microsoft.Xna.Framework.Storage;

namespace CodesManager
{
    /// <summary>
    /// The codes the player has entered in the code box, kept in the storage container beside
    /// the saves, and what they unlock.
    /// </summary>
    public class g_CodesManager
    {
        const string CodesFile = "Codes.txt";
        const int CodeLength = 16;

        static readonly g_CodesManager instance = new g_CodesManager();

        /// <summary>
        /// The valid codes, by code. The table is not part of this source, so no code is valid.
        /// </summary>
        static readonly Dictionary<string, CodeData> CodeTable = new Dictionary<string, CodeData>();

        public List<CodeData> EnteredCodes = new List<CodeData>();

        /// <summary>Whether an entered code has unlocked the bonus level.</summary>
        public bool PlayerHasEnabledLevel;

        public static g_CodesManager GET { get { return instance; } }

        /// <summary>Reads the codes entered before; any number of calls gives the same list.</summary>
        public void Startup()
        {
            List<CodeData> codes = new List<CodeData>();
            string path = FilePath();
            if (path != null && File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    CodeData code;
                    if (CodeTable.TryGetValue(line.Trim(), out code) && !codes.Exists(c => c.Code == code.Code))
                        codes.Add(code);
                }
            EnteredCodes = codes;
        }

        public void CheckUnlocks()
        {
            PlayerHasEnabledLevel = EnteredCodes.Exists(c => c.BonusContent);
        }

        /// <summary>
        /// Checks a code against the table, keeps a new valid one, and tells the player what
        /// became of it.
        /// </summary>
        public void AttemptAddCode(string code)
        {
            CodeData data;
            string message;
            if (code.Length != CodeLength || !CodeTable.TryGetValue(code, out data))
                message = "That code is not valid";
            else if (EnteredCodes.Exists(c => c.Code == code))
                message = "That code has already been entered";
            else
            {
                EnteredCodes.Add(data);
                Save();
                CheckUnlocks();
                message = "Code accepted: " + data.DescriptionObtained;
            }
            ScreenManager.GET.AddScreen(new MessageBoxScreen(message));
        }

        void Save()
        {
            string path = FilePath();
            if (path == null)
                return;
            List<string> lines = new List<string>();
            foreach (CodeData entered in EnteredCodes)
                lines.Add(entered.Code);
            File.WriteAllLines(path, lines);
        }

        static string FilePath()
        {
            StorageDevice device = StorageDeviceManager.GetDevice;
            if (device == null)
                return null;
            using (StorageContainer container = device.OpenContainer(g_SaveManager.ContainerName))
                return Path.Combine(container.Path, CodesFile);
        }
    }
}
