/*
 * Saves and restores the editor's level as XML files in one XNA storage container, next to a
 * plain-text list of named saves and raw-pixel picture files. The singleton's CurrentLevel is the
 * shared state. SaveTempSave cuts each object's geometry list down to its first entry, serializes
 * the level, then puts the rest back. SaveGame checks for a name clash, appends a five-line record
 * to SaveData.saves and then writes through SaveTempSave. LoadTempSave and LoadGame deserialize a
 * new CurrentLevel and rebuild its bodies, geometries, brushes, springs and joints from the saved
 * fields, first the bodies and then the joints that look those bodies up by id. Several methods
 * also overwrite CurrentLevel.Name while building file paths.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Library.Editor_Objects;
using PhysicsObjects;
using Microsoft.Xna.Framework.Input;
using Levels.Source.Save_and_load_system;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using System.Xml.Serialization;
using CyviRex.Phys.Collisions;
using RalriDor.SimpleSamplesXNA.RenderingSystem;
using Tutorials.Source;
using CyviRex.Phys;

namespace Levels.Source
{
    /// <summary>
    /// Keeps the level being edited together with the file routines that write and rebuild it, and
    /// reads and writes the global game, editor and camera singletons directly.
    /// </summary>
    internal class g_SaveManager
    {
        /// <summary>
        /// Created once when the type is initialized; GET hands out this same object to every
        /// caller.
        /// </summary>
        private static readonly g_SaveManager m_instance = new g_SaveManager();

        // Choose an appropriate name for your storage container.
        public const string ContainerName = "Physics Lab";

        /// <summary>
        /// Loads replace this reference with a freshly deserialized Level, so anything that kept
        /// the old reference keeps the old level. SaveTempSave, SaveGame, RemoveSaveFile and
        /// DeleteTempSave write its Name, so it must be non-null before they are called.
        /// </summary>
        public Library.Editor_Objects.Level CurrentLevel;

        
        /// <summary>
        /// Gives access to the one instance built in m_instance.
        /// </summary>
        public static g_SaveManager GET { get { return m_instance; } }


        /// <summary>
        /// Builds the file name from the slot number, so slot 2 checks "Save 2.sav". It returns
        /// false when no storage device is present. Unlike the string overload, an exception from
        /// OpenContainer is not caught here and reaches the caller.
        /// </summary>
        public bool DoesSaveExist(int SaveSlot)
        {
            if (StorageDeviceManager.GetDevice == null)
            {
                return false;
            }

            StorageDevice device = StorageDeviceManager.GetDevice;
            StorageContainer Container = device.OpenContainer(ContainerName);

            // The container's Path is the folder that holds every file this class writes, so the
            // check is a plain file-system lookup.
            string filePath = Path.Combine(Container.Path, "Save " + SaveSlot + ".sav");

            bool redc = File.Exists(filePath);
            
            // The container is disposed before the result is returned, whichever way the check
            // went.
            Container.Dispose();

            return redc;
        }

        /// <summary>
        /// Adds ".sav" to the given name, so "TempFileSave" checks "TempFileSave.sav". It returns
        /// false both when no device is present and when the container cannot be opened.
        /// </summary>
        public bool DoesSaveExist(String Save)
        {
            if (StorageDeviceManager.GetDevice == null)
            {
                return false;
            }

            StorageDevice device = StorageDeviceManager.GetDevice;
            StorageContainer Container;

            //hacky
            try
            {
                // Any exception from opening the container is treated as "no such save" by the
                // catch below, and no container is left open in that case.
                Container = device.OpenContainer(ContainerName);
            }
            catch(Exception e)
            {
                return false;
            }
            

            string filePath = Path.Combine(Container.Path, Save + ".sav");

            bool redc = File.Exists(filePath);

            Container.Dispose();

            return redc;
        }
        /// <summary>
        /// Writes CurrentLevel under the given name and returns true only after the file is
        /// written. It returns false for an empty world or a missing device. A null name becomes
        /// "TempFileSave", which is the file LoadTempSave reads and DeleteTempSave removes.
        /// </summary>
        public bool SaveTempSave(String in_SaveName)
        {
            if (in_SaveName == null)
            {
                in_SaveName = "TempFileSave";
            }

            // Emptiness is measured on g_Game.GET.WorldObjects, while the data written come from
            // CurrentLevel.WorldObjects. On an empty world DeleteTempSave removes
            // "TempFileSave.sav" and also sets CurrentLevel.Name to that name, whatever
            // in_SaveName was.
            if (g_Game.GET.WorldObjects.Count == 0)
            {
                DeleteTempSave();
                return false;
            }

            // Open a storage container.
            if (StorageDeviceManager.GetDevice == null)
            {
                // This test comes after the empty-world test, so DeleteTempSave runs even without
                // a device; it then returns false on its own.
                return false;
            }

            StorageDevice device = StorageDeviceManager.GetDevice;
            StorageContainer Container = device.OpenContainer(ContainerName);

            // The name is stored on the level before serialization, so the written XML carries the
            // save name it was written under.
            CurrentLevel.Name = in_SaveName;
            string filePath = Path.Combine(Container.Path, CurrentLevel.Name + ".sav");

            // FileMode.CreateNew below throws an IOException if the file already exists, so an old
            // file of the same name must be deleted first. The container is closed and reopened
            // after the delete, before the new file is created.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                Container.Dispose();
                Container = device.OpenContainer(ContainerName);
            }

            // The stream is closed explicitly after Serialize; it is not wrapped in a using block.
            FileStream file = File.Open(filePath, FileMode.CreateNew);


            // Every object keeps only its first geometry in the saved XML. On load only Geo[0]'s
            // restitution, friction and collision masks are read, and the full geometry list is
            // rebuilt from the brush vertices. This keeps the file small, and the extra geometries
            // are put back on the live objects after writing. Lists that are null or empty are left
            // as they are.
            List<List<Geom>> TrimmedGeo = new List<List<Geom>>();
            // One TrimmedGeo slot is added per object, null by default, so TrimmedGeo[i] always
            // lines up with WorldObjects[i] for the restore loop further down.
            for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
            {
                TrimmedGeo.Add(null);
                if (CurrentLevel.WorldObjects[i].Geo != null)
                {
                    if (CurrentLevel.WorldObjects[i].Geo.Count != 0)
                    {
                        // With 4 geometries, GetRange(1, 3) copies entries 1 to 3 and
                        // RemoveRange(1, 3) leaves only entry 0 in the live list. With exactly 1
                        // geometry, both calls use a count of 0: the slot gets an empty, non-null
                        // list and nothing is removed.
                        TrimmedGeo[i] = CurrentLevel.WorldObjects[i].Geo.GetRange(1, CurrentLevel.WorldObjects[i].Geo.Count - 1);
                        CurrentLevel.WorldObjects[i].Geo.RemoveRange(1, CurrentLevel.WorldObjects[i].Geo.Count - 1);
                    }
                }
            }



            // XmlSerializer writes the public state of Level, so each object's Geo list goes out
            // in its trimmed, one-entry form.
            XmlSerializer x = new XmlSerializer(typeof(Level));
            x.Serialize(file, CurrentLevel);
            file.Close();
            // The container is released before the geometries are restored; the restore step
            // touches only objects in memory.
            Container.Dispose();

            // AddRange appends after the remaining entry 0, so every list gets back its original
            // order. The loop relies on WorldObjects keeping the same count and order between the
            // trim and here.
            for (int i = 0; i < TrimmedGeo.Count; i++)
            {
                if (TrimmedGeo[i] != null)
                {
                    CurrentLevel.WorldObjects[i].Geo.AddRange(TrimmedGeo[i]);
                }
            }


            return true;
        }
        /// <summary>
        /// Saves under a user-chosen name. It returns -2 when there is no storage device, -1 when
        /// the game world is empty (SaveTempSave writes no level file for it, so nothing is listed
        /// or overridden), -3 when the name is taken and OverrideSave is false, and 1 after
        /// writing. When overriding, the old file and its save-list entry are removed first, so
        /// the list never holds the name twice.
        /// </summary>
        public int SaveGame(String in_SaveName, bool OverrideSave)
        {
            // Open a storage container.
            if (StorageDeviceManager.GetDevice == null)
                return -2;
            // The device test runs first, so -2 wins over -1 when both apply. Both tests happen
            // before any container is opened.
            if (g_Game.GET.WorldObjects.Count == 0)
                return -1;

            StorageDevice device = StorageDeviceManager.GetDevice;
            StorageContainer Container = device.OpenContainer(ContainerName);

            // The new name is stored on the level before the path is built from it, so the clash
            // test and the later write use the same name.
            CurrentLevel.Name = in_SaveName;
            string filePath = Path.Combine(Container.Path, CurrentLevel.Name + ".sav");

            if (File.Exists(filePath))
            {
                if (OverrideSave)
                {
                    Container.Dispose();
                    // The container is disposed first because RemoveSaveFile opens its own.
                    // RemoveSaveFile deletes the old .sav, removes that name's five-line record
                    // from SaveData.saves and sets CurrentLevel.Name again to the same value.
                    RemoveSaveFile(in_SaveName);
                }
                else
                {
                    //If there is a File Name Conflict, don't save.
                    Container.Dispose();
                    return -3;
                }
               
            }
            else
            {
                // With no clash the container was needed only for the existence test, so it is
                // closed before the save list is written.
                Container.Dispose();
            }

            // The cast to Int32 drops the fraction. For example, 125.7 seconds becomes 125, which
            // TimeSpan.ToString prints as "00:02:05".
            TimeSpan Span = new TimeSpan(0, 0, (Int32)CurrentLevel.SecondsSpent);

            // The list record is appended before the level file is written. The object count is
            // taken from CurrentLevel.WorldObjects, the same list SaveTempSave serializes.
            AppendTheSaveListData(in_SaveName, CurrentLevel.WorldObjects.Count.ToString(), Span.ToString());

            // The return value is ignored; an empty world has already returned -1 above.
            SaveTempSave(in_SaveName);

            return 1;
        }
        /// <summary>
        /// Writes a 256 by 144 image as text, three decimal lines per pixel (red, green, blue).
        /// Alpha is not stored, and LoadPicture sets it to 255. The device is used without a null
        /// check, so one must be present. in_Texture needs at least 36864 entries, and StreamWriter
        /// replaces any existing file of the same name.
        /// </summary>
        public void SavePicture(ref Color[] in_Texture, String in_SaveName)
        {
            StorageDevice device = StorageDeviceManager.GetDevice;
            using (StorageContainer Container = device.OpenContainer(ContainerName))
            {
                // Add the extension name to the container name to get the path of the settings file.

                string filePath = Path.Combine(Container.Path, in_SaveName +".pic");

                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    // 144 * 256 = 36864 pixels, giving 110592 value lines in the file. This
                    // matches the 36864 colors LoadPicture expects.
                    for (int i = 0; i < 144 * 256; i++)
                    {
                        byte R = in_Texture[i].R;
                        byte G = in_Texture[i].G;
                        byte B = in_Texture[i].B;


                        // Values are written without padding, so 7 becomes "7" and 255 becomes
                        // "255". LoadPicture chooses its digit parsing by the length of each line.
                        writer.WriteLine(R.ToString());
                        writer.WriteLine(G.ToString());
                        writer.WriteLine(B.ToString());
                    }

                    // Ends the file with an empty line. LoadPicture's length checks skip it, so it
                    // adds no byte.
                    writer.WriteLine();
                }
            }

        }
        /// <summary>
        /// Rewrites the whole list file: every old line is copied back, then one new five-line
        /// record is added. The old lines are read before this method opens its container, because
        /// LoadSaveListData opens and disposes a container of its own. The device is used without a
        /// null check.
        /// </summary>
        public void AppendTheSaveListData(String in_SaveName, String in_ObjectCount, String in_TimeSpent)
        {
            List<String> OldData = LoadSaveListData();


            StorageDevice device = StorageDeviceManager.GetDevice;
            StorageContainer Container = device.OpenContainer(ContainerName);

            // Add the extension name to the container name to get the path of the settings file.

            string filePath = Path.Combine(Container.Path,"SaveData.saves");


            using (StreamWriter writer = new StreamWriter(filePath))
            {
                if (OldData != null)
                {
                    for (int i = 0; i < OldData.Count; i++)
                    {
                        writer.WriteLine(OldData[i]);
                    }
                }
                // Record layout, which RemoveSaveFile relies on to skip exactly five lines: the
                // save name, the object count, the time spent, a date-and-time stamp, and an empty
                // separator line.
                writer.WriteLine(in_SaveName);
                writer.WriteLine(in_ObjectCount);
                writer.WriteLine(in_TimeSpent);
                // Uses the short date and time formats of the current culture, so the stamp's text
                // depends on the machine's settings. DateTime.Now is read twice, once for each
                // part.
                writer.WriteLine(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString());
                writer.WriteLine();
                writer.Dispose();
            }
            Container.Dispose();


        }
        /// <summary>
        /// Deletes a named .sav file and its record in SaveData.saves. If the .sav file does not
        /// exist, neither file is touched. It sets CurrentLevel.Name to the given name in either
        /// case.
        /// </summary>
        public void RemoveSaveFile(String in_SaveName)
        {

            StorageDevice device = StorageDeviceManager.GetDevice;
            StorageContainer Container = device.OpenContainer(ContainerName);

            CurrentLevel.Name = in_SaveName;
            string filePath = Path.Combine(Container.Path, CurrentLevel.Name + ".sav");

            if (File.Exists(filePath))
            {
                // The container is disposed right after the delete because LoadSaveListData opens
                // its own. It is reopened afterwards only to build the list file's path.
                File.Delete(filePath);
                Container.Dispose();

                List<String> NewData = LoadSaveListData();
                Container = device.OpenContainer(ContainerName);

                string filePath2 = Path.Combine(Container.Path, "SaveData.saves");


                // StreamWriter truncates the list file, and only the lines that survive the filter
                // below are written back.
                using (StreamWriter writer = new StreamWriter(filePath2))
                {
                    if (NewData != null)
                    {
                        for (int i = 0; i < NewData.Count; i++)
                        {
                            // A line equal to the name triggers i += 4, and with the loop's own
                            // i++ that skips five lines in all: the name and the four lines after
                            // it. For example, from [A, 3, 00:01:00, stamp, "", B, ...], removing
                            // A jumps from index 0 to index 5 and writes B's record onward.
                            if (NewData[i] != in_SaveName)
                                writer.WriteLine(NewData[i]);
                            else
                                i += 4;
                        }
                    }

                    writer.Dispose();
                }

            }
            // Disposes whichever container is current: the reopened one after a delete, or the
            // first one when no file was found.
            Container.Dispose();

        }

        /// <summary>
        /// Returns every line of SaveData.saves in order, the empty separator lines included, so
        /// callers read the list in groups of five. It returns an empty list when the file is
        /// missing. The device is used without a null check.
        /// </summary>
        public List<String> LoadSaveListData()
        {
            List<String> Data = new List<string>();

            using (StorageContainer Container = StorageDeviceManager.GetDevice.OpenContainer(ContainerName))
            {
                // Add the extension name to the container name to get the path of the settings file.

                string filePath = Path.Combine(Container.Path, "SaveData.saves");
                // Returning from inside the using block still disposes the container.
                if (!File.Exists(filePath))
                {
                    return Data;
                }

                
                using (StreamReader reader = new StreamReader(filePath))
                {
                    while(!reader.EndOfStream)
                    {
                        // ReadLine removes the line ending, so an empty separator line comes back
                        // as an empty string.
                        Data.Add(reader.ReadLine());
                    }

                    reader.Dispose();
                }
                
                Container.Dispose();
            }

            return Data;
        }
        /// <summary>
        /// Reads a picture written by SavePicture back into an opaque 256 by 144 texture. Values
        /// are parsed by hand from their digit characters, not with int.Parse.
        /// </summary>
        public Texture2D LoadPicture(String in_SaveName)
        {
            List<byte> myData = new List<byte>();

            using (StorageContainer Container = StorageDeviceManager.GetDevice.OpenContainer(ContainerName))
            {
                // Add the extension name to the container name to get the path of the settings file.

                string filePath = Path.Combine(Container.Path, in_SaveName+".pic");
                // If the file is missing, myData stays empty, and the color loop below throws
                // ArgumentOutOfRangeException on its first index.
                if (File.Exists(filePath))
                {

                    using (StreamReader reader = new StreamReader(filePath))
                    {
                        while (!reader.EndOfStream)
                        {
                            String line = reader.ReadLine();

                            // Each digit is turned into a number by subtracting '0'. For "207":
                            // 2*100 + 0*10 + 7 = 207. Only the first three characters are used.
                            // The byte cast keeps the low eight bits in the default unchecked
                            // context, and SavePicture writes only values from 0 to 255.
                            if (line.Length > 2)
                            {
                                int IntFromChar1 = line[0];
                                IntFromChar1 -= '0';

                                IntFromChar1 *= 100;


                                int IntFromChar2 = line[1];
                                IntFromChar2 -= '0';

                                IntFromChar2 *= 10;


                                int IntFromChar3 = line[2];
                                IntFromChar3 -= '0';

                                myData.Add((byte)(IntFromChar1 + IntFromChar2 + IntFromChar3));
                            }
                            else if (line.Length > 1)
                            {
                                // Two-character lines are tens and units. For "42": 4*10 + 2 = 42.
                                int IntFromChar1 = line[0];
                                IntFromChar1 -= '0';

                                IntFromChar1 *= 10;


                                int IntFromChar2 = line[1];
                                IntFromChar2 -= '0';


                                myData.Add((byte)(IntFromChar1 + IntFromChar2));

                            }
                            else if (line.Length > 0)
                            {
                                // A single character is the value itself. For "7": '7' - '0' = 7.
                                // Empty lines reach none of these branches and add nothing.
                                int Me = line[0];
                                Me -= '0';

                                myData.Add((byte)Me);
                            }
                        }
                    }
                }

            }

            // 36864 = 256 * 144 pixels, so myData must hold at least 110592 bytes.
            Color[] myColors = new Color[36864];

            for(int i = 0; i< 36864; i++)
            {
                myColors[i].A = 255;
                // Pixel i takes bytes i*3 to i*3+2. For example, pixel 2 reads myData[6], [7] and
                // [8] as red, green and blue.
                myColors[i].R = myData[i*3];
                myColors[i].G = myData[i * 3+1];
                myColors[i].B = myData[i * 3+2];
            }

            // The texture is 256 wide and 144 tall, and SetData fills it row by row. Array index i
            // lands at x = i % 256, y = i / 256, so i = 300 goes to x 44, y 1.
            Texture2D NewCameraFeed = new Texture2D(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice, 256, 144);
            NewCameraFeed.SetData(myColors);

            return NewCameraFeed;
        }
        /// <summary>
        /// Reloads "TempFileSave.sav" into CurrentLevel and rebuilds its physics and drawing
        /// objects. in_WipeLevel decides whether editor history, the simulator and the world list
        /// are cleared first. Without a wipe the simulator is not cleared, so the rebuilt objects
        /// are added to whatever it already holds. Returns true after a load, false when there is
        /// no device or no temp file.
        /// </summary>
        public bool LoadTempSave(bool in_WipeLevel)
        {

            // A null world list is replaced with an empty one so the loop below and any later
            // Clear have a list to work on.
            if (g_Game.GET.WorldObjects == null)
            {
                g_Game.GET.WorldObjects = new List<PhysicsObject>();
            }
            // EndPlayMode runs on every existing object whether or not the level is wiped.
            for (int i = 0; i < g_Game.GET.WorldObjects.Count; i++)
            {
                g_Game.GET.WorldObjects[i].EndPlayMode();
            }
            // The camera list is emptied here and refilled further down through AddCameraObject
            // for loaded objects that have a CameraTrack.
            CastleCrushers.Cameras.g_Camera.GET.CameraObjects.Clear();

            // The wipe happens before the device and file checks. A missing device or temp file
            // still leaves an emptied editor, and the method then returns false.
            if (in_WipeLevel)
            {
                GameStateManagement.g_EditorStats.GET.UndoActions.Clear();
                GameStateManagement.g_EditorStats.GET.RedoActions.Clear();
                GameStateManagement.g_EditorStats.GET.UndoList.Clear();
                GameStateManagement.g_EditorStats.GET.RedoList.Clear();
                GameStateManagement.g_EditorStats.GET.SelectedObjectsList.Clear();
                // The simulator is cleared before ResetPhysics, and the world list after both.
                g_Game.GET.physicsSimulator.Clear();
                g_Game.GET.ResetPhysics();
                g_Game.GET.WorldObjects.Clear();

                // This zeroes the level that is about to be replaced. The deserialized level then
                // brings its own SecondsSpent.
                g_SaveManager.GET.CurrentLevel.SecondsSpent = (Single)0;
                this.CurrentLevel.SecondsSpent = 0;
            }

            if (StorageDeviceManager.GetDevice != null)
            {


                // The path always uses the fixed temp name written onto CurrentLevel.Name, never a
                // name passed in by the caller.
                StorageDevice device = StorageDeviceManager.GetDevice;
                /////Load at a specific id, so a temp file
                CurrentLevel.Name = "TempFileSave";
                StorageContainer Container = device.OpenContainer(ContainerName);
                string filePath = Path.Combine(Container.Path, CurrentLevel.Name + ".sav");


                if (!File.Exists(filePath))
                {
                    Container.Dispose();
                    return false;
                }

                // Opened for reading only. OpenOrCreate cannot create anything here because the
                // file was just confirmed to exist.
                FileStream file = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                XmlSerializer x = new XmlSerializer(typeof(Level));
                // DTD content is ignored and no XmlResolver is set, so no external entity or
                // schema is fetched while reading.
                XmlReader reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
                // The old CurrentLevel is dropped wholesale. The deserialized bodies, geometries,
                // brushes and joints hold only their saved field values, and the loops below
                // replace them with objects built through the library factories.
                CurrentLevel = (Level)x.Deserialize(reader);
                file.Close();
                Container.Dispose();




                // One Addition undo entry is added per loaded object. They are counted before the
                // joint loops below may remove objects.
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    GameStateManagement.g_EditorStats.GET.UndoActions.Add(new GameStateManagement.UndoActionPlacement(GameStateManagement.UndoAction.Addition));
                }

                #region Old Remake
                // These holders are shared by every object and every section below, and each
                // section overwrites all the values it later copies back. -99999 is only the
                // starting value before the first body is read.
                int OldID = -99999;

                Single OldBod_Mass = 0f;

                Single OldBod_LinearDragCoefficient = 0f;
                Single OldBod_RotationalDragCoefficient = 0f;
                bool OldBod_IsQuadraticDragEnabled = false;
                Single OldBod_QuadraticDragCoefficient = 0f;
                Object OldBod_Tag = null;
                Boolean OldBod_IgnoreGravity = false;
                Boolean OldBod_IsStatic = false;
                Single OldBod_ActivationDistance = 0f;

                Microsoft.Xna.Framework.Vector2 OldBod_Position;
                Single OldBod_Rotation;

                Single OldRED = 0f;
                Single OldFrictionCoefficient = 0f;
                CyviRex.Phys.CollisionCategory OldCollisionCategories = CollisionCategory.None;
                CyviRex.Phys.CollisionCategory OldCollidesWith = CollisionCategory.None;

                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    //Physical Objects
                    if (CurrentLevel.WorldObjects[i].Bod != null)
                    {
                        // Every setting is captured before the body is replaced, because the
                        // factory returns a body that does not carry the saved values.
                        OldID = CurrentLevel.WorldObjects[i].Bod.id;

                        OldBod_Mass = CurrentLevel.WorldObjects[i].Bod.Mass;

                        OldBod_LinearDragCoefficient = CurrentLevel.WorldObjects[i].Bod.LinearDragCoefficient;
                        OldBod_RotationalDragCoefficient = CurrentLevel.WorldObjects[i].Bod.RotationalDragCoefficient;
                        OldBod_IsQuadraticDragEnabled = CurrentLevel.WorldObjects[i].Bod.IsQuadraticDragEnabled;
                        OldBod_QuadraticDragCoefficient = CurrentLevel.WorldObjects[i].Bod.QuadraticDragCoefficient;
                        OldBod_Tag = CurrentLevel.WorldObjects[i].Bod.Tag;
                        OldBod_IgnoreGravity = CurrentLevel.WorldObjects[i].Bod.IgnoreGravity;
                        OldBod_IsStatic = CurrentLevel.WorldObjects[i].Bod.IsStatic;
                        OldBod_ActivationDistance = CurrentLevel.WorldObjects[i].Bod.ActivationDistance;

                        OldBod_Position = CurrentLevel.WorldObjects[i].Bod.Position;
                        OldBod_Rotation = CurrentLevel.WorldObjects[i].Bod.Rotation;

                        

                        // Emitter objects get a circle body with fixed arguments. All other
                        // objects get a polygon body built from Brush.Vertices, so Brush must be
                        // non-null here; the Brush null check further down comes too late to
                        // protect this line.
                        if (CurrentLevel.WorldObjects[i].PhysicsEmitter == null)
                        {
                            CurrentLevel.WorldObjects[i].Bod = CyviRex.Phys.Factories.BodyFactory.Instance.CreatePolygonBody(CurrentLevel.WorldObjects[i].Brush.Vertices, CurrentLevel.WorldObjects[i].Bod.Mass);


                            CurrentLevel.WorldObjects[i].Bod.ActivationDistance = OldBod_ActivationDistance;

                            // Restoring the saved id lets the later spring, pin and motor loops
                            // find this body through GetBodyFromIDInAddList.
                            CurrentLevel.WorldObjects[i].Bod.id = OldID;

                            CurrentLevel.WorldObjects[i].Bod.Mass = OldBod_Mass;

                            CurrentLevel.WorldObjects[i].Bod.LinearDragCoefficient = OldBod_LinearDragCoefficient;
                            CurrentLevel.WorldObjects[i].Bod.RotationalDragCoefficient = OldBod_RotationalDragCoefficient;
                            CurrentLevel.WorldObjects[i].Bod.IsQuadraticDragEnabled = OldBod_IsQuadraticDragEnabled;
                            CurrentLevel.WorldObjects[i].Bod.QuadraticDragCoefficient = OldBod_QuadraticDragCoefficient;
                            CurrentLevel.WorldObjects[i].Bod.Tag = OldBod_Tag;
                            CurrentLevel.WorldObjects[i].Bod.IgnoreGravity = OldBod_IgnoreGravity;
                            CurrentLevel.WorldObjects[i].Bod.IsStatic = OldBod_IsStatic;
                            CurrentLevel.WorldObjects[i].Bod.Position = OldBod_Position;
                            CurrentLevel.WorldObjects[i].Bod.Rotation = OldBod_Rotation;

                            // This overwrites the Tag copied a few lines up, so the body's Tag
                            // always ends up pointing at its owning object.
                            CurrentLevel.WorldObjects[i].Bod.Tag = CurrentLevel.WorldObjects[i];
                        }
                        else
                        {
                            // Same property copy as the polygon branch above; only the factory
                            // call differs.
                            CurrentLevel.WorldObjects[i].Bod = CyviRex.Phys.Factories.BodyFactory.Instance.CreateCircleBody(32, 10f);


                            CurrentLevel.WorldObjects[i].Bod.ActivationDistance = OldBod_ActivationDistance;

                            CurrentLevel.WorldObjects[i].Bod.id = OldID;

                            CurrentLevel.WorldObjects[i].Bod.Mass = OldBod_Mass;

                            CurrentLevel.WorldObjects[i].Bod.LinearDragCoefficient = OldBod_LinearDragCoefficient;
                            CurrentLevel.WorldObjects[i].Bod.RotationalDragCoefficient = OldBod_RotationalDragCoefficient;
                            CurrentLevel.WorldObjects[i].Bod.IsQuadraticDragEnabled = OldBod_IsQuadraticDragEnabled;
                            CurrentLevel.WorldObjects[i].Bod.QuadraticDragCoefficient = OldBod_QuadraticDragCoefficient;
                            CurrentLevel.WorldObjects[i].Bod.Tag = OldBod_Tag;
                            CurrentLevel.WorldObjects[i].Bod.IgnoreGravity = OldBod_IgnoreGravity;
                            CurrentLevel.WorldObjects[i].Bod.IsStatic = OldBod_IsStatic;
                            CurrentLevel.WorldObjects[i].Bod.Position = OldBod_Position;
                            CurrentLevel.WorldObjects[i].Bod.Rotation = OldBod_Rotation;

                            CurrentLevel.WorldObjects[i].Bod.Tag = CurrentLevel.WorldObjects[i];

                        }


                        // Material settings come from Geo[0] alone, so the deserialized list needs
                        // at least one entry. Files written by SaveTempSave hold exactly one.
                        OldRED = CurrentLevel.WorldObjects[i].Geo[0].RestitutionCoefficient;
                        OldFrictionCoefficient = CurrentLevel.WorldObjects[i].Geo[0].FrictionCoefficient;
                        OldCollisionCategories = CurrentLevel.WorldObjects[i].Geo[0].CollisionCategories;
                        OldCollidesWith = CurrentLevel.WorldObjects[i].Geo[0].CollidesWith;
                  
                        // The body-type test comes first, so a CIRCLE or ELIPSE object gets a
                        // single polygon geometry from its brush vertices even when it is an
                        // emitter.
                        if (CurrentLevel.WorldObjects[i].BodyType == BodyType.CIRCLE || CurrentLevel.WorldObjects[i].BodyType == BodyType.ELIPSE)
                        {
                            CurrentLevel.WorldObjects[i].Geo = new List<Geom>(0);

                            CurrentLevel.WorldObjects[i].Geo.Add(CyviRex.Phys.Factories.GeomFactory.Instance.CreatePolygonGeom(CurrentLevel.WorldObjects[i].Bod,
                                           CurrentLevel.WorldObjects[i].Brush.Vertices,
                                           0, g_Game.GET.physicsSimulator));
                        }
                        else if(CurrentLevel.WorldObjects[i].PhysicsEmitter == null)
                        {
                            // The third argument is half the vertex count, rounded down by integer
                            // division; for example, 9 vertices give 4. The returned list replaces
                            // Geo entirely.
                            CurrentLevel.WorldObjects[i].Geo = CyviRex.Phys.Factories.GeomFactory.Instance.CreateSATPolygonGeom(CurrentLevel.WorldObjects[i].Bod,
                                                    CurrentLevel.WorldObjects[i].Brush.Vertices,
                                                    CurrentLevel.WorldObjects[i].Brush.Vertices.Count/2, g_Game.GET.physicsSimulator);
                        }
                        else
                        {
                            // Only entry 0 is replaced with a circle geometry. The rest of the
                            // list stays as deserialized, which is one entry for files from
                            // SaveTempSave.
                            CurrentLevel.WorldObjects[i].Geo[0] = CyviRex.Phys.Factories.GeomFactory.Instance.CreateCircleGeom(CurrentLevel.WorldObjects[i].Bod,
                                                                                           32,
                                                                                           8, g_Game.GET.physicsSimulator);
                        }

                        // Every new geometry gets the first geometry's restitution, friction and
                        // collision masks, so a three-piece SAT list ends up with three identical
                        // material settings.
                        for (int j = 0; j < CurrentLevel.WorldObjects[i].Geo.Count; j++)
                        {
                            CurrentLevel.WorldObjects[i].Geo[j].RestitutionCoefficient = OldRED;
                            CurrentLevel.WorldObjects[i].Geo[j].FrictionCoefficient = OldFrictionCoefficient;
                            CurrentLevel.WorldObjects[i].Geo[j].CollisionCategories = OldCollisionCategories;
                            CurrentLevel.WorldObjects[i].Geo[j].CollidesWith = OldCollidesWith;

                            CurrentLevel.WorldObjects[i].Geo[j].Tag = CurrentLevel.WorldObjects[i];
                        }

                        // Called only after the body and all geometries have been replaced, so the
                        // simulator receives the rebuilt objects.
                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                    //Physical Object with Point Gravity
                    if (CurrentLevel.WorldObjects[i].PointGravityBod != null)
                    {
                        // This section runs independently of the Bod section. An object that has
                        // both is passed to AddToPhysics once by each section.
                        OldID = CurrentLevel.WorldObjects[i].PointGravityBod.id;

                        OldBod_Mass = CurrentLevel.WorldObjects[i].PointGravityBod.Mass;

                        OldBod_LinearDragCoefficient = CurrentLevel.WorldObjects[i].PointGravityBod.LinearDragCoefficient;
                        OldBod_RotationalDragCoefficient = CurrentLevel.WorldObjects[i].PointGravityBod.RotationalDragCoefficient;
                        OldBod_IsQuadraticDragEnabled = CurrentLevel.WorldObjects[i].PointGravityBod.IsQuadraticDragEnabled;
                        OldBod_QuadraticDragCoefficient = CurrentLevel.WorldObjects[i].PointGravityBod.QuadraticDragCoefficient;
                        OldBod_Tag = CurrentLevel.WorldObjects[i].PointGravityBod.Tag;
                        OldBod_IgnoreGravity = CurrentLevel.WorldObjects[i].PointGravityBod.IgnoreGravity;

                        OldBod_IsStatic = CurrentLevel.WorldObjects[i].PointGravityBod.IsStatic;
                        OldBod_ActivationDistance = CurrentLevel.WorldObjects[i].PointGravityBod.ActivationDistance;

                        OldBod_Position = CurrentLevel.WorldObjects[i].PointGravityBod.Position;
                        OldBod_Rotation = CurrentLevel.WorldObjects[i].PointGravityBod.Rotation;

                        // Built from Brush.Vertices like the main body, so a point-gravity object
                        // also needs a non-null Brush.
                        CurrentLevel.WorldObjects[i].PointGravityBod = CyviRex.Phys.Factories.BodyFactory.Instance.CreatePolygonBody(CurrentLevel.WorldObjects[i].Brush.Vertices, CurrentLevel.WorldObjects[i].PointGravityBod.Mass);

                        CurrentLevel.WorldObjects[i].PointGravityBod.id = OldID;

                        CurrentLevel.WorldObjects[i].PointGravityBod.Mass = OldBod_Mass;

                        CurrentLevel.WorldObjects[i].PointGravityBod.LinearDragCoefficient = OldBod_LinearDragCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityBod.RotationalDragCoefficient = OldBod_RotationalDragCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityBod.IsQuadraticDragEnabled = OldBod_IsQuadraticDragEnabled;
                        CurrentLevel.WorldObjects[i].PointGravityBod.QuadraticDragCoefficient = OldBod_QuadraticDragCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityBod.Tag = OldBod_Tag;
                        CurrentLevel.WorldObjects[i].PointGravityBod.IgnoreGravity = OldBod_IgnoreGravity;
                        CurrentLevel.WorldObjects[i].PointGravityBod.IsStatic = OldBod_IsStatic;

                        CurrentLevel.WorldObjects[i].PointGravityBod.ActivationDistance = OldBod_ActivationDistance;

                        CurrentLevel.WorldObjects[i].PointGravityBod.Position = OldBod_Position;
                        CurrentLevel.WorldObjects[i].PointGravityBod.Rotation = OldBod_Rotation;

                        CurrentLevel.WorldObjects[i].PointGravityBod.Tag = CurrentLevel.WorldObjects[i];


                        // The point-gravity shape is a single geometry, not a list. Its materials
                        // are captured from it directly before it is replaced.
                        OldRED = CurrentLevel.WorldObjects[i].PointGravityGeo.RestitutionCoefficient;
                        OldFrictionCoefficient = CurrentLevel.WorldObjects[i].PointGravityGeo.FrictionCoefficient;
                        OldCollisionCategories = CurrentLevel.WorldObjects[i].PointGravityGeo.CollisionCategories;
                        OldCollidesWith = CurrentLevel.WorldObjects[i].PointGravityGeo.CollidesWith;

                        CurrentLevel.WorldObjects[i].PointGravityGeo = CyviRex.Phys.Factories.GeomFactory.Instance.CreatePolygonGeom(CurrentLevel.WorldObjects[i].PointGravityBod,
                                            CurrentLevel.WorldObjects[i].Brush.Vertices,
                                            0, g_Game.GET.physicsSimulator);

                        CurrentLevel.WorldObjects[i].PointGravityGeo.RestitutionCoefficient = OldRED;
                        CurrentLevel.WorldObjects[i].PointGravityGeo.FrictionCoefficient = OldFrictionCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityGeo.CollisionCategories = OldCollisionCategories;
                        CurrentLevel.WorldObjects[i].PointGravityGeo.CollidesWith = OldCollidesWith;

                        CurrentLevel.WorldObjects[i].PointGravityGeo.Tag = CurrentLevel.WorldObjects[i];

                        // XmlSerializer does not store event subscribers, so the collision handler
                        // must be attached again to the new geometry. Without it, collisions would
                        // no longer reach OnPointGravityCollsion.
                        CurrentLevel.WorldObjects[i].PointGravityGeo.OnCollision += new CollisionEventHandler(CurrentLevel.WorldObjects[i].OnPointGravityCollsion);

                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                    //New drawable object
                    if (CurrentLevel.WorldObjects[i].Brush != null)
                    {
                        // A new brush is built from the deserialized brush's fields and then
                        // loaded against the camera's graphics device, which must exist by now.
                        CurrentLevel.WorldObjects[i].Brush = new PolygonBrush(CurrentLevel.WorldObjects[i].Brush.Vertices,
                                                                              CurrentLevel.WorldObjects[i].Brush.Color,
                                                                              CurrentLevel.WorldObjects[i].Brush.BorderColor,
                                                                              CurrentLevel.WorldObjects[i].Brush.BorderThickness,
                                                                              CurrentLevel.WorldObjects[i].Brush.Layer,
                                                                              CurrentLevel.WorldObjects[i].Brush.MyTexture);
                        CurrentLevel.WorldObjects[i].Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
                    }

                    ////New Camera Object
                    if (CurrentLevel.WorldObjects[i].CameraTrack != null)
                    {
                        // Refills the camera list that was cleared at the start of this method.
                        CurrentLevel.WorldObjects[i].AddCameraObject();
                    }

                }

                //Remake springs
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    // Springs are rebuilt in a separate pass after the object loop, so every body,
                    // with its saved id restored, has already been passed to AddToPhysics before
                    // the id lookups run.
                    if (CurrentLevel.WorldObjects[i].Spring != null)
                    {
                        CyviRex.Phys.Dynamics.Body FirstBody = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Spring.FirstObjectID);
                        CyviRex.Phys.Dynamics.Body SecondBody = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Spring.SecondObjectID);

                        if (FirstBody == null || SecondBody == null)
                        {
                            // An object whose spring cannot find both bodies is dropped from the
                            // level. --i makes the loop visit the next object, which has shifted
                            // into slot i: removing index 3 of 6 makes i 2, and the loop's i++
                            // then reads the former index 4.
                            CurrentLevel.WorldObjects.RemoveAt(i);
                            --i;
                            continue;
                        }

                        // Rest length and the render flag are saved here and set on the new spring
                        // after the constructor, so the new spring keeps the saved values.
                        bool Renderwhenrunning = CurrentLevel.WorldObjects[i].Spring.renderwhenrunning;
                        float Restlen = CurrentLevel.WorldObjects[i].Spring.RestLength;

                        // The constructor arguments are read from the old deserialized spring
                        // before the assignment replaces it.
                        CurrentLevel.WorldObjects[i].Spring = new CyviRex.Phys.Dynamics.Springs.LinearSpring(FirstBody,
                                                                CurrentLevel.WorldObjects[i].Spring.AttachPoint1,
                                                                SecondBody,
                                                                CurrentLevel.WorldObjects[i].Spring.AttachPoint2,
                                                                CurrentLevel.WorldObjects[i].Spring.SpringConstant,
                                                                CurrentLevel.WorldObjects[i].Spring.DampingConstant,
                                                                CurrentLevel.WorldObjects[i].Spring.Breakpoint);

                        CurrentLevel.WorldObjects[i].Spring.RestLength = Restlen;

                        CurrentLevel.WorldObjects[i].Spring.renderwhenrunning = Renderwhenrunning;

                        CurrentLevel.WorldObjects[i].Spring.Tag = CurrentLevel.WorldObjects[i];
                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                }
                //Make all fixed spring joints
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    // Fixed pins need only one body. A pin whose body is not found removes its
                    // object, in the same way as the spring loop.
                    if (CurrentLevel.WorldObjects[i].FixedPin != null)
                    {

                        CyviRex.Phys.Dynamics.Body Object = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].FixedPin.FirstObjectID);

                        if (Object == null)
                        {
                            CurrentLevel.WorldObjects.RemoveAt(i);
                            --i;
                            continue;
                        }

                        CyviRex.Phys.Dynamics.Joints.FixedRevoluteJoint Hold = null;
                        CyviRex.Phys.Dynamics.Joints.FixedRevoluteJoint.Clone(ref CurrentLevel.WorldObjects[i].FixedPin, out Hold);
                        // Body is set after the Clone call, so the pin ends up attached to the
                        // body found by its saved FirstObjectID.
                        CurrentLevel.WorldObjects[i].FixedPin.Body = Object;


                        CurrentLevel.WorldObjects[i].FixedPin.Tag = CurrentLevel.WorldObjects[i];
                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                }

                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    if (CurrentLevel.WorldObjects[i].Pin != null)
                    {

                        // The pin's settings are captured before the RevoluteJoint is rebuilt,
                        // then applied by the object initializer below.
                        Single Bias = CurrentLevel.WorldObjects[i].Pin.BiasFactor;
                        Single BreakPoint = CurrentLevel.WorldObjects[i].Pin.Breakpoint;
                        bool HasMotor = CurrentLevel.WorldObjects[i].Pin.HasAMotor;
                        bool Motor_Enabled = CurrentLevel.WorldObjects[i].Pin.Motor_Enabled;
                        Single Motor_MaxTourqe = CurrentLevel.WorldObjects[i].Pin.Motor_MaxTorque;
                        bool Motor_Direction = CurrentLevel.WorldObjects[i].Pin.Motor_Direction;


                        CyviRex.Phys.Dynamics.Body FirstObject = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Pin.FirstObjectID);

                        CyviRex.Phys.Dynamics.Body SecondObject = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Pin.SecondObjectID);

                        if (FirstObject == null || SecondObject == null)
                        {
                            CurrentLevel.WorldObjects.RemoveAt(i);
                            --i;
                            continue;
                        }


                        // Anchor is read from the old pin before the field is overwritten. The
                        // initializer's values are set after the constructor runs.
                        CurrentLevel.WorldObjects[i].Pin = new CyviRex.Phys.Dynamics.Joints.RevoluteJoint(
                                                                    FirstObject,
                                                                    SecondObject,
                                                                    CurrentLevel.WorldObjects[i].Pin.Anchor
                                                            )
                        {
                            BiasFactor = Bias,
                            Breakpoint = BreakPoint,
                            HasAMotor = HasMotor,
                            Motor_Enabled = Motor_Enabled,
                            Motor_MaxTorque = Motor_MaxTourqe,
                            Motor_Direction = Motor_Direction,
                            Tag = CurrentLevel.WorldObjects[i]
                        };


                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                }

                //Add Spin Motor Joints
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    // Unlike the joint loops, a missing target does not remove the object; the
                    // deserialized motor is simply left in place. No AddToPhysics call is made
                    // here for the motor.
                    if (CurrentLevel.WorldObjects[i].UnfixedMotor != null)
                    {
                        CyviRex.Phys.Dynamics.Body Target = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].UnfixedMotor.TargetID);

                        if (Target != null)
                        {
                            CurrentLevel.WorldObjects[i].UnfixedMotor = new SpinMotor(Target,
                                                                                    CurrentLevel.WorldObjects[i].UnfixedMotor.AnchorPoint,
                                                                                    CurrentLevel.WorldObjects[i].UnfixedMotor.MaxMotorTorque,
                                                                                    CurrentLevel.WorldObjects[i].UnfixedMotor.TargetMotorSpeed);
                        }
                    }
                }

                // Only LoadTempSave runs this emitter pass; LoadGame leaves spawn templates as
                // they were deserialized.
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    if (CurrentLevel.WorldObjects[i].PhysicsEmitter != null)
                    {
                        // Emitters are given CollisionCategory.None as their collision layer.
                        CurrentLevel.WorldObjects[i].CollisionLayer = CollisionCategory.None;

                        // The spawn template is rebuilt like a world object but always with a
                        // polygon body. It is not passed to AddToPhysics here.
                        if (CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn != null)
                        {
                            OldID = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.id;
                            OldBod_ActivationDistance = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.ActivationDistance;

                            OldBod_Mass = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Mass;

                            OldBod_LinearDragCoefficient = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.LinearDragCoefficient;
                            OldBod_RotationalDragCoefficient = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.RotationalDragCoefficient;
                            OldBod_IsQuadraticDragEnabled = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.IsQuadraticDragEnabled;
                            OldBod_QuadraticDragCoefficient = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.QuadraticDragCoefficient;
                            OldBod_Tag = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Tag;
                            OldBod_IgnoreGravity = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.IgnoreGravity;
                            OldBod_IsStatic = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.IsStatic;
                            OldBod_Position = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Position;
                            OldBod_Rotation = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Rotation;

                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod = CyviRex.Phys.Factories.BodyFactory.Instance.CreatePolygonBody(CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Vertices, CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Mass);


                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.ActivationDistance = OldBod_ActivationDistance;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.id = OldID;

                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Mass = OldBod_Mass;

                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.LinearDragCoefficient = OldBod_LinearDragCoefficient;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.RotationalDragCoefficient = OldBod_RotationalDragCoefficient;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.IsQuadraticDragEnabled = OldBod_IsQuadraticDragEnabled;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.QuadraticDragCoefficient = OldBod_QuadraticDragCoefficient;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Tag = OldBod_Tag;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.IgnoreGravity = OldBod_IgnoreGravity;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.IsStatic = OldBod_IsStatic;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Position = OldBod_Position;
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Rotation = OldBod_Rotation;

                            // The template's body Tag points at the template itself, not at the
                            // emitter that owns it.
                            CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod.Tag = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn;



                            OldRED = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[0].RestitutionCoefficient;
                            OldFrictionCoefficient = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[0].FrictionCoefficient;
                            OldCollisionCategories = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[0].CollisionCategories;
                            OldCollidesWith = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[0].CollidesWith;


                            // The same type test as the main loop: CIRCLE and ELIPSE templates get
                            // a single polygon geometry, and all others get the SAT list.
                            if (CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.BodyType == BodyType.CIRCLE || CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.BodyType == BodyType.ELIPSE)
                            {
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo = new List<Geom>(0);

                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo.Add(CyviRex.Phys.Factories.GeomFactory.Instance.CreatePolygonGeom(CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod,
                                               CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Vertices,
                                               0, g_Game.GET.physicsSimulator));
                            }
                            else
                            {
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo = CyviRex.Phys.Factories.GeomFactory.Instance.CreateSATPolygonGeom(CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Bod,
                                                        CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Vertices,
                                                        CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Vertices.Count / 2, g_Game.GET.physicsSimulator);
                            }

                            // Every template geometry copies the captured material and is tagged
                            // with the template.
                            for (int j = 0; j < CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo.Count; j++)
                            {
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[j].RestitutionCoefficient = OldRED;
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[j].FrictionCoefficient = OldFrictionCoefficient;
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[j].CollisionCategories = OldCollisionCategories;
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[j].CollidesWith = OldCollidesWith;

                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Geo[j].Tag = CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn;
                            }

                            // The template's brush vertices were already used above to build its
                            // body, so this check only guards the brush rebuild.
                            if (CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush != null)
                            {
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush = new PolygonBrush(CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Vertices,
                                                                              CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Color,
                                                                              CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.BorderColor,
                                                                              CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.BorderThickness,
                                                                              CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Layer,
                                                                              CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.MyTexture);
                                // The template brush is loaded against the camera's graphics
                                // device in the same way as the world objects' brushes.
                                CurrentLevel.WorldObjects[i].PhysicsEmitter.ObjectToSpawn.Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
                            }

                        }
                    }
                }
                // A full collection is forced once the deserialized bodies, geometries and brushes
                // have been replaced by new ones.
                GC.Collect();
                #endregion

                 // Runs after every removal loop, so only the objects that survived are updated.
                 for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                 {
                     CurrentLevel.WorldObjects[i].UpdateRenderLayer();
                 }

                return true;
            }

            // Reached only when there is no storage device. Any wipe requested earlier has already
            // happened.
            GC.Collect();
            return false;
        }
        /// <summary>
        /// Loads a named .sav file into CurrentLevel, rebuilding everything in the same order as
        /// LoadTempSave. It always wipes editor history, the simulator and the world list first.
        /// Unlike LoadTempSave, it does not call EndPlayMode, does not clear the camera list and
        /// has no emitter pass.
        /// </summary>
        public bool LoadGame(String in_FileName)
        {
            #region Lost All Memory, reload basically
            GameStateManagement.g_EditorStats.GET.UndoActions.Clear();
            GameStateManagement.g_EditorStats.GET.RedoActions.Clear();
            GameStateManagement.g_EditorStats.GET.UndoList.Clear();
            GameStateManagement.g_EditorStats.GET.RedoList.Clear();
            GameStateManagement.g_EditorStats.GET.SelectedObjectsList.Clear();
            g_Game.GET.physicsSimulator.Clear();
            g_Game.GET.ResetPhysics();
            // SecondsSpent is zeroed only when the world list already existed. The deserialized
            // level brings its own value in any case.
            if (g_Game.GET.WorldObjects != null)
            {
                g_Game.GET.WorldObjects.Clear();
                g_SaveManager.GET.CurrentLevel.SecondsSpent = (Single)0;
            }
            else
            {
                g_Game.GET.WorldObjects = new List<PhysicsObject>();
            }
            #endregion 

            // Open a storage container.
            if (StorageDeviceManager.GetDevice != null)
            {
                StorageDevice device = StorageDeviceManager.GetDevice;
                String fileName = in_FileName;


                StorageContainer Container = device.OpenContainer(ContainerName);

                string filePath = Path.Combine(Container.Path, fileName + ".sav");

                // The wipe above has already run, so a missing file returns false with an empty
                // editor.
                if (!File.Exists(filePath))
                {
                    Container.Dispose();
                    return false;
                }

                FileStream file = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                XmlSerializer x = new XmlSerializer(typeof(Level));
                // As in LoadTempSave, DTDs are ignored and no resolver is set while reading the
                // level.
                XmlReader reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
                CurrentLevel = (Level)x.Deserialize(reader);
                file.Close();
                Container.Dispose();




                // One Addition undo entry per loaded object, counted before any object is removed
                // by the joint loops.
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    GameStateManagement.g_EditorStats.GET.UndoActions.Add(new GameStateManagement.UndoActionPlacement(GameStateManagement.UndoAction.Addition));
                }

                #region Old Remake
                // Shared holders, reused and fully overwritten by each section that reads them.
                int OldID = -99999;

                Single OldBod_Mass = 0f;

                Single OldBod_LinearDragCoefficient = 0f;
                Single OldBod_RotationalDragCoefficient = 0f;
                bool OldBod_IsQuadraticDragEnabled = false;
                Single OldBod_QuadraticDragCoefficient = 0f;
                Object OldBod_Tag = null;
                Boolean OldBod_IgnoreGravity = false;
                Boolean OldBod_IsStatic = false;
                Single OldBod_ActivationDistance = 0f;

                Microsoft.Xna.Framework.Vector2 OldBod_Position;
                Single OldBod_Rotation;

                Single OldRED = 0f;
                Single OldFrictionCoefficient = 0f;
                CyviRex.Phys.CollisionCategory OldCollisionCategories = CollisionCategory.None;
                CyviRex.Phys.CollisionCategory OldCollidesWith = CollisionCategory.None;

                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    //Physical Objects
                    if (CurrentLevel.WorldObjects[i].Bod != null)
                    {
                        OldID = CurrentLevel.WorldObjects[i].Bod.id;

                        OldBod_Mass = CurrentLevel.WorldObjects[i].Bod.Mass;

                        OldBod_LinearDragCoefficient = CurrentLevel.WorldObjects[i].Bod.LinearDragCoefficient;
                        OldBod_RotationalDragCoefficient = CurrentLevel.WorldObjects[i].Bod.RotationalDragCoefficient;
                        OldBod_IsQuadraticDragEnabled = CurrentLevel.WorldObjects[i].Bod.IsQuadraticDragEnabled;
                        OldBod_QuadraticDragCoefficient = CurrentLevel.WorldObjects[i].Bod.QuadraticDragCoefficient;
                        OldBod_Tag = CurrentLevel.WorldObjects[i].Bod.Tag;
                        OldBod_IgnoreGravity = CurrentLevel.WorldObjects[i].Bod.IgnoreGravity;
                        OldBod_IsStatic = CurrentLevel.WorldObjects[i].Bod.IsStatic;
                        OldBod_ActivationDistance = CurrentLevel.WorldObjects[i].Bod.ActivationDistance;

                        OldBod_Position = CurrentLevel.WorldObjects[i].Bod.Position;
                        OldBod_Rotation = CurrentLevel.WorldObjects[i].Bod.Rotation;

                        // Only the factory call depends on the emitter test. The property copy
                        // below is shared by both kinds of body.
                        if (CurrentLevel.WorldObjects[i].PhysicsEmitter == null)
                        {
                            CurrentLevel.WorldObjects[i].Bod = CyviRex.Phys.Factories.BodyFactory.Instance.CreatePolygonBody(CurrentLevel.WorldObjects[i].Brush.Vertices, CurrentLevel.WorldObjects[i].Bod.Mass);
                        }
                        else
                        {
                            CurrentLevel.WorldObjects[i].Bod = CyviRex.Phys.Factories.BodyFactory.Instance.CreateCircleBody(32, 10f);
                        }

                        CurrentLevel.WorldObjects[i].Bod.ActivationDistance = OldBod_ActivationDistance;

                        // The saved id is restored so the spring, pin and motor lookups further
                        // down can match this body.
                        CurrentLevel.WorldObjects[i].Bod.id = OldID;

                        CurrentLevel.WorldObjects[i].Bod.Mass = OldBod_Mass;

                        CurrentLevel.WorldObjects[i].Bod.LinearDragCoefficient = OldBod_LinearDragCoefficient;
                        CurrentLevel.WorldObjects[i].Bod.RotationalDragCoefficient = OldBod_RotationalDragCoefficient;
                        CurrentLevel.WorldObjects[i].Bod.IsQuadraticDragEnabled = OldBod_IsQuadraticDragEnabled;
                        CurrentLevel.WorldObjects[i].Bod.QuadraticDragCoefficient = OldBod_QuadraticDragCoefficient;
                        CurrentLevel.WorldObjects[i].Bod.Tag = OldBod_Tag;
                        CurrentLevel.WorldObjects[i].Bod.IgnoreGravity = OldBod_IgnoreGravity;
                        CurrentLevel.WorldObjects[i].Bod.IsStatic = OldBod_IsStatic;
                        CurrentLevel.WorldObjects[i].Bod.Position = OldBod_Position;
                        CurrentLevel.WorldObjects[i].Bod.Rotation = OldBod_Rotation;

                        // This replaces the Tag copied just above, so the body's Tag ends up
                        // pointing at its owning object.
                        CurrentLevel.WorldObjects[i].Bod.Tag = CurrentLevel.WorldObjects[i];

                        // Geo must hold at least one entry, because only Geo[0]'s material is
                        // kept.
                        OldRED = CurrentLevel.WorldObjects[i].Geo[0].RestitutionCoefficient;
                        OldFrictionCoefficient = CurrentLevel.WorldObjects[i].Geo[0].FrictionCoefficient;
                        OldCollisionCategories = CurrentLevel.WorldObjects[i].Geo[0].CollisionCategories;
                        OldCollidesWith = CurrentLevel.WorldObjects[i].Geo[0].CollidesWith;


                        // Body type is tested before emitter status, so a circle or ellipse
                        // emitter still gets a polygon geometry from its vertices.
                        if (CurrentLevel.WorldObjects[i].BodyType == BodyType.CIRCLE || CurrentLevel.WorldObjects[i].BodyType == BodyType.ELIPSE)
                        {
                            CurrentLevel.WorldObjects[i].Geo = new List<Geom>(0);

                            CurrentLevel.WorldObjects[i].Geo.Add(CyviRex.Phys.Factories.GeomFactory.Instance.CreatePolygonGeom(CurrentLevel.WorldObjects[i].Bod,
                                           CurrentLevel.WorldObjects[i].Brush.Vertices,
                                           0, g_Game.GET.physicsSimulator));
                        }
                        else if (CurrentLevel.WorldObjects[i].PhysicsEmitter == null)
                        {
                            CurrentLevel.WorldObjects[i].Geo = CyviRex.Phys.Factories.GeomFactory.Instance.CreateSATPolygonGeom(CurrentLevel.WorldObjects[i].Bod,
                                                    CurrentLevel.WorldObjects[i].Brush.Vertices,
                                                    CurrentLevel.WorldObjects[i].Brush.Vertices.Count / 2, g_Game.GET.physicsSimulator);
                        }
                        else
                        {
                            // For emitters, only entry 0 is swapped for a circle geometry; the
                            // rest of the deserialized list is kept.
                            CurrentLevel.WorldObjects[i].Geo[0] = CyviRex.Phys.Factories.GeomFactory.Instance.CreateCircleGeom(CurrentLevel.WorldObjects[i].Bod,
                                                                                           32,
                                                                                           8, g_Game.GET.physicsSimulator);
                        }

                        for (int j = 0; j < CurrentLevel.WorldObjects[i].Geo.Count; j++)
                        {
                            CurrentLevel.WorldObjects[i].Geo[j].RestitutionCoefficient = OldRED;
                            CurrentLevel.WorldObjects[i].Geo[j].FrictionCoefficient = OldFrictionCoefficient;
                            CurrentLevel.WorldObjects[i].Geo[j].CollisionCategories = OldCollisionCategories;
                            CurrentLevel.WorldObjects[i].Geo[j].CollidesWith = OldCollidesWith;

                            CurrentLevel.WorldObjects[i].Geo[j].Tag = CurrentLevel.WorldObjects[i];
                        }

                        // Added only after the body and geometries have been rebuilt.
                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                    //Physical Object with Point Gravity
                    if (CurrentLevel.WorldObjects[i].PointGravityBod != null)
                    {
                        OldID = CurrentLevel.WorldObjects[i].PointGravityBod.id;

                        OldBod_Mass = CurrentLevel.WorldObjects[i].PointGravityBod.Mass;

                        OldBod_LinearDragCoefficient = CurrentLevel.WorldObjects[i].PointGravityBod.LinearDragCoefficient;
                        OldBod_RotationalDragCoefficient = CurrentLevel.WorldObjects[i].PointGravityBod.RotationalDragCoefficient;
                        OldBod_IsQuadraticDragEnabled = CurrentLevel.WorldObjects[i].PointGravityBod.IsQuadraticDragEnabled;
                        OldBod_QuadraticDragCoefficient = CurrentLevel.WorldObjects[i].PointGravityBod.QuadraticDragCoefficient;
                        OldBod_Tag = CurrentLevel.WorldObjects[i].PointGravityBod.Tag;
                        OldBod_IgnoreGravity = CurrentLevel.WorldObjects[i].PointGravityBod.IgnoreGravity;

                        OldBod_IsStatic = CurrentLevel.WorldObjects[i].PointGravityBod.IsStatic;
                        OldBod_ActivationDistance = CurrentLevel.WorldObjects[i].PointGravityBod.ActivationDistance;

                        OldBod_Position = CurrentLevel.WorldObjects[i].PointGravityBod.Position;
                        OldBod_Rotation = CurrentLevel.WorldObjects[i].PointGravityBod.Rotation;

                        // Rebuilt from the brush vertices, so Brush must be non-null for
                        // point-gravity objects too.
                        CurrentLevel.WorldObjects[i].PointGravityBod = CyviRex.Phys.Factories.BodyFactory.Instance.CreatePolygonBody(CurrentLevel.WorldObjects[i].Brush.Vertices, CurrentLevel.WorldObjects[i].PointGravityBod.Mass);

                        CurrentLevel.WorldObjects[i].PointGravityBod.id = OldID;

                        CurrentLevel.WorldObjects[i].PointGravityBod.Mass = OldBod_Mass;

                        CurrentLevel.WorldObjects[i].PointGravityBod.LinearDragCoefficient = OldBod_LinearDragCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityBod.RotationalDragCoefficient = OldBod_RotationalDragCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityBod.IsQuadraticDragEnabled = OldBod_IsQuadraticDragEnabled;
                        CurrentLevel.WorldObjects[i].PointGravityBod.QuadraticDragCoefficient = OldBod_QuadraticDragCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityBod.Tag = OldBod_Tag;
                        CurrentLevel.WorldObjects[i].PointGravityBod.IgnoreGravity = OldBod_IgnoreGravity;
                        CurrentLevel.WorldObjects[i].PointGravityBod.IsStatic = OldBod_IsStatic;

                        CurrentLevel.WorldObjects[i].PointGravityBod.ActivationDistance = OldBod_ActivationDistance;

                        CurrentLevel.WorldObjects[i].PointGravityBod.Position = OldBod_Position;
                        CurrentLevel.WorldObjects[i].PointGravityBod.Rotation = OldBod_Rotation;

                        CurrentLevel.WorldObjects[i].PointGravityBod.Tag = CurrentLevel.WorldObjects[i];


                        OldRED = CurrentLevel.WorldObjects[i].PointGravityGeo.RestitutionCoefficient;
                        OldFrictionCoefficient = CurrentLevel.WorldObjects[i].PointGravityGeo.FrictionCoefficient;
                        OldCollisionCategories = CurrentLevel.WorldObjects[i].PointGravityGeo.CollisionCategories;
                        OldCollidesWith = CurrentLevel.WorldObjects[i].PointGravityGeo.CollidesWith;

                        CurrentLevel.WorldObjects[i].PointGravityGeo = CyviRex.Phys.Factories.GeomFactory.Instance.CreatePolygonGeom(CurrentLevel.WorldObjects[i].PointGravityBod,
                                            CurrentLevel.WorldObjects[i].Brush.Vertices,
                                            0, g_Game.GET.physicsSimulator);

                        CurrentLevel.WorldObjects[i].PointGravityGeo.RestitutionCoefficient = OldRED;
                        CurrentLevel.WorldObjects[i].PointGravityGeo.FrictionCoefficient = OldFrictionCoefficient;
                        CurrentLevel.WorldObjects[i].PointGravityGeo.CollisionCategories = OldCollisionCategories;
                        CurrentLevel.WorldObjects[i].PointGravityGeo.CollidesWith = OldCollidesWith;

                        CurrentLevel.WorldObjects[i].PointGravityGeo.Tag = CurrentLevel.WorldObjects[i];

                        // The collision handler is attached again, since the serialized geometry
                        // carries no subscribers.
                        CurrentLevel.WorldObjects[i].PointGravityGeo.OnCollision += new CollisionEventHandler(CurrentLevel.WorldObjects[i].OnPointGravityCollsion);

                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }

                    //New drawable object
                    if (CurrentLevel.WorldObjects[i].Brush != null)
                    {
                        CurrentLevel.WorldObjects[i].Brush = new PolygonBrush(CurrentLevel.WorldObjects[i].Brush.Vertices,
                                                                              CurrentLevel.WorldObjects[i].Brush.Color,
                                                                              CurrentLevel.WorldObjects[i].Brush.BorderColor,
                                                                              CurrentLevel.WorldObjects[i].Brush.BorderThickness,
                                                                              CurrentLevel.WorldObjects[i].Brush.Layer,
                                                                              CurrentLevel.WorldObjects[i].Brush.MyTexture);
                        // Each rebuilt brush is loaded against the camera's graphics device before
                        // it is drawn.
                        CurrentLevel.WorldObjects[i].Brush.Load(CastleCrushers.Cameras.g_Camera.GET.Graphics.GraphicsDevice);
                    }

                    ////New Camera Object
                    if (CurrentLevel.WorldObjects[i].CameraTrack != null)
                    {
                        CurrentLevel.WorldObjects[i].AddCameraObject();
                    }

                }

                //Remake springs
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    // Runs after every body has been rebuilt and added, so spring lookups by saved
                    // id can succeed.
                    if (CurrentLevel.WorldObjects[i].Spring != null)
                    {
                        CyviRex.Phys.Dynamics.Body FirstBody = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Spring.FirstObjectID);
                        CyviRex.Phys.Dynamics.Body SecondBody = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Spring.SecondObjectID);

                        if (FirstBody == null || SecondBody == null)
                        {
                            // Removing the object and stepping i back keeps the loop from skipping
                            // the object that shifts into slot i.
                            CurrentLevel.WorldObjects.RemoveAt(i);
                            --i;
                            continue;
                        }

                        bool Renderwhenrunning = CurrentLevel.WorldObjects[i].Spring.renderwhenrunning;
                        float Restlen = CurrentLevel.WorldObjects[i].Spring.RestLength;

                        // Constructor arguments come from the old spring before this assignment
                        // replaces it. Rest length and the render flag are set again afterwards.
                        CurrentLevel.WorldObjects[i].Spring = new CyviRex.Phys.Dynamics.Springs.LinearSpring(FirstBody,
                                                                CurrentLevel.WorldObjects[i].Spring.AttachPoint1,
                                                                SecondBody,
                                                                CurrentLevel.WorldObjects[i].Spring.AttachPoint2,
                                                                CurrentLevel.WorldObjects[i].Spring.SpringConstant,
                                                                CurrentLevel.WorldObjects[i].Spring.DampingConstant,
                                                                CurrentLevel.WorldObjects[i].Spring.Breakpoint);

                        CurrentLevel.WorldObjects[i].Spring.RestLength = Restlen;

                        CurrentLevel.WorldObjects[i].Spring.renderwhenrunning = Renderwhenrunning;

                        CurrentLevel.WorldObjects[i].Spring.Tag = CurrentLevel.WorldObjects[i];
                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                }
                //Make all fixed spring joints
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    if (CurrentLevel.WorldObjects[i].FixedPin != null)
                    {

                        CyviRex.Phys.Dynamics.Body Object = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].FixedPin.FirstObjectID);

                      

                        // A fixed pin whose body is not found drops its object from the level.
                        if (Object == null)
                        {
                            CurrentLevel.WorldObjects.RemoveAt(i);
                            --i;
                            continue;
                        }

                        CyviRex.Phys.Dynamics.Joints.FixedRevoluteJoint Hold = null;
                        CyviRex.Phys.Dynamics.Joints.FixedRevoluteJoint.Clone(ref CurrentLevel.WorldObjects[i].FixedPin, out Hold);
                        // The pin is attached to the body looked up by its saved FirstObjectID.
                        CurrentLevel.WorldObjects[i].FixedPin.Body = Object;


                        CurrentLevel.WorldObjects[i].FixedPin.Tag = CurrentLevel.WorldObjects[i];
                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                }

                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    if (CurrentLevel.WorldObjects[i].Pin != null)
                    {

                        Single Bias = CurrentLevel.WorldObjects[i].Pin.BiasFactor;
                        Single BreakPoint = CurrentLevel.WorldObjects[i].Pin.Breakpoint;
                        bool HasMotor = CurrentLevel.WorldObjects[i].Pin.HasAMotor;
                        bool Motor_Enabled = CurrentLevel.WorldObjects[i].Pin.Motor_Enabled;
                        Single Motor_MaxTourqe = CurrentLevel.WorldObjects[i].Pin.Motor_MaxTorque;
                        bool Motor_Direction = CurrentLevel.WorldObjects[i].Pin.Motor_Direction;


                        CyviRex.Phys.Dynamics.Body FirstObject = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Pin.FirstObjectID);

                        CyviRex.Phys.Dynamics.Body SecondObject = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].Pin.SecondObjectID);

                        // A pin missing either body drops its object, as in the spring loop.
                        if (FirstObject == null || SecondObject == null)
                        {
                            CurrentLevel.WorldObjects.RemoveAt(i);
                            --i;
                            continue;
                        }

                        


                        CurrentLevel.WorldObjects[i].Pin = new CyviRex.Phys.Dynamics.Joints.RevoluteJoint(
                                                                    FirstObject,
                                                                    SecondObject,
                                                                    CurrentLevel.WorldObjects[i].Pin.Anchor
                                                            );
                        // The same settings as LoadTempSave's object initializer, applied one by
                        // one after construction.
                        CurrentLevel.WorldObjects[i].Pin.BiasFactor = Bias;
                        CurrentLevel.WorldObjects[i].Pin.Breakpoint = BreakPoint;
                        CurrentLevel.WorldObjects[i].Pin.HasAMotor = HasMotor;
                        CurrentLevel.WorldObjects[i].Pin.Motor_Enabled = Motor_Enabled;
                        CurrentLevel.WorldObjects[i].Pin.Motor_MaxTorque = Motor_MaxTourqe;
                        CurrentLevel.WorldObjects[i].Pin.Motor_Direction = Motor_Direction;
                        CurrentLevel.WorldObjects[i].Pin.Tag = CurrentLevel.WorldObjects[i];

                        CurrentLevel.WorldObjects[i].AddToPhysics(g_Game.GET.physicsSimulator);
                    }
                }

                //Add Spin Motor Joints
                for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                {
                    if (CurrentLevel.WorldObjects[i].UnfixedMotor != null)
                    {
                        CyviRex.Phys.Dynamics.Body Target = Tutorials.Source.g_Game.GET.physicsSimulator.GetBodyFromIDInAddList(CurrentLevel.WorldObjects[i].UnfixedMotor.TargetID);

                        if (Target != null)
                        {
                            // A missing target leaves the deserialized motor in place and keeps
                            // the object.
                            CurrentLevel.WorldObjects[i].UnfixedMotor = new SpinMotor(Target,
                                                                                    CurrentLevel.WorldObjects[i].UnfixedMotor.AnchorPoint,
                                                                                    CurrentLevel.WorldObjects[i].UnfixedMotor.MaxMotorTorque,
                                                                                    CurrentLevel.WorldObjects[i].UnfixedMotor.TargetMotorSpeed);
                        }
                    }
                }

                // Forces a collection once the deserialized physics and drawing objects have been
                // replaced.
                GC.Collect();
                #endregion

                 // Updated only after the removal loops, so dropped objects are not touched.
                 for (int i = 0; i < CurrentLevel.WorldObjects.Count; i++)
                 {
                     CurrentLevel.WorldObjects[i].UpdateRenderLayer();
                 }

                return true;
            }

            // Reached only without a storage device; the level has already been wiped at this
            // point.
            GC.Collect();
            return false;
        }


        /// <summary>
        /// Returns true only when "TempFileSave.sav" existed and was deleted, and false with no
        /// device, an unopenable container or no file. SaveTempSave calls it when the game world is
        /// empty.
        /// </summary>
        public bool DeleteTempSave()
        {

            if (StorageDeviceManager.GetDevice != null)
            {
                StorageDevice device = StorageDeviceManager.GetDevice;
                StorageContainer Container;

                //hacky
                try
                {
                    // A failure to open the container returns false before CurrentLevel.Name is
                    // changed.
                    Container = device.OpenContainer(ContainerName);
                }
                catch (Exception e)
                {
                    return false;
                }

                /////Load at a specific id, so a temp file
                CurrentLevel.Name = "TempFileSave";
                // CurrentLevel.Name has just been set to the temp name, and it stays that way even
                // when no file is found.
                string filePath = Path.Combine(Container.Path, CurrentLevel.Name + ".sav");

                bool redc = false;

                if (File.Exists(filePath))
                {
                    redc = true;
                    File.Delete(filePath);
                }
                // The container is released whether or not a file was deleted.
                Container.Dispose();

                return redc;
            }
            return false;

        }
        
    }
}
