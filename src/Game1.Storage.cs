/*
 * Draws the main menu, runs screen fades and pausing, queues Guide message boxes, and drives the
 * profile and storage-device flow that loads and saves the high-score table and hardcore flag as
 * XML. Check_Profile is polled and does one step per call: it secures a signed-in profile on the
 * primary pad, then drives LoadData, which opens the storage selector asynchronously and reads or
 * creates the save file. Error_Call only records a request; Error_Show opens the box later and
 * reacts to its result by resetting the flags that make Check_Profile retry. Create_Set, Load_Set
 * and Save_Set copy the table between Score and savegamedata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Head_Shot_Z
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Entries are centred on x = 640, one row every 40 pixels from y = 400, so entry 2 sits at
        /// y = 480; the selected row gets a pointer on each side.
        /// </summary>
        private void Draw_Main_Menu()
        {
            int x = 640;
            int spacing = 40;
            int top = 400;
            int count;
            // Trial mode draws six entries of Menu_Items, the full game only the first five.
            if (Guide.IsTrialMode)
                count = 6;
            else
                count = 5;

            for (int i = 0; i < count; i++)
            {
                string text = Menu_Items[i];
                // A locked Hardcore entry shows its unlock condition instead of its name, and
                // Music shows its current on/off state.
                if (Menu_Items[i] == "Hardcore")
                {
                    if (!Hardcore_Unlocked)
                        text = "Hardcore (win level 20)";
                }
                else if (Menu_Items[i] == "Music")
                {
                    if (Music_Is_On)
                        text = Menu_Items[i] + " (on)";
                    else
                        text = Menu_Items[i] + " (off)";
                }

                // Half the width as origin centres the text on x; half the height of "0" as origin
                // Y centres each row vertically on its y.
                float halfWidth = Font.MeasureString(text).X / 2f;
                spriteBatch.DrawString(Font, text, new Vector2(x, i * spacing + top), Color.White, 0f,
                    new Vector2(halfWidth, Font.MeasureString("0").Y / 2f), 1f, SpriteEffects.None, 0f);

                if (i == Menu_Selection)
                {
                    // Sin(Pulse) stays between -1 and 1, so each pointer drifts at most one pixel,
                    // the two moving in opposite directions.
                    float wobble = (float)Math.Sin(Pulse);
                    // Subtracting half the pointer height centres it on the same row as the text.
                    float pointerY = i * spacing + top - image_menu_pointer.Height / 2;

                    // The left pointer's right edge sits 5 pixels left of the text.
                    spriteBatch.Draw(image_menu_pointer,
                        new Vector2(x - halfWidth - image_menu_pointer.Width - 5f + wobble, pointerY), Color.White);
                    // The right pointer is mirrored with FlipHorizontally and starts 5 pixels
                    // right of the text.
                    spriteBatch.Draw(image_menu_pointer,
                        new Vector2(x + halfWidth + 5f - wobble, pointerY), null, Color.White, 0f, Vector2.Zero, 1f,
                        SpriteEffects.FlipHorizontally, 0f);
                }
            }
        }

        /// <summary>
        /// Only starts a fade out; the state changes when FadeScreen brings Fade up to 255.
        /// </summary>
        private void FadeTo(state next_state)
        {
            TargetState = next_state;
            FadeTarget = 255;
        }

        /// <summary>
        /// Fade moves 15 per call, so 0 to 255 takes 17 calls. On reaching the target the pending
        /// state becomes current, its init method runs, and FadeTarget drops to 0 so the screen
        /// fades back in.
        /// </summary>
        private void FadeScreen()
        {
            if (Fade < FadeTarget)
            {
                Fade += 15;
                if (Fade >= FadeTarget)
                {
                    Fade = FadeTarget;
                    State = TargetState;
                    if (State == state.Title) Init_Title();
                    if (State == state.Highscores) Highscores_Init();
                    if (State == state.Sdg) SDG_Init();
                    if (State == state.Play) Init_Level();
                    FadeTarget = 0;
                }
            }
            // This runs in the same call as the switch, so the fade-in starts at once (255 becomes
            // 240); at rest with both at 0 the clamp keeps Fade at 0.
            if (Fade >= FadeTarget)
            {
                Fade -= 15;
                if (Fade <= FadeTarget) Fade = FadeTarget;
            }
        }

        /// <summary>
        /// Music and Wind are paused rather than stopped so UnPause_Game can resume them where they
        /// were.
        /// </summary>
        private void Pause_Game()
        {
            Pause = true;
            if (Music.IsPlaying) Music.Pause();
            if (Wind.IsPlaying) Wind.Pause();
        }

        private void UnPause_Game()
        {
            // When save data is in use, the game stays paused until the storage device is
            // connected and the primary pad is signed in to the same gamertag as before.
            if (!Uses_Data
                || (storagedevice != null && storagedevice.IsConnected
                    && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null
                    && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag == Primary_Player_Name))
            {
                Pause = false;
                Guide_Paused = false;
                if (Music.IsPaused) Music.Resume();
                if (Wind.IsPaused) Wind.Resume();
                player.Stop();
            }
        }

        /// <summary>
        /// Only records the box's contents and sets Show and Requested; Error_Show opens it on a
        /// later call.
        /// </summary>
        private void Error_Call(PlayerIndex player, string title, string text, List<string> buttons, MessageBoxIcon alert)
        {
            Error.Player = player;
            Error.Show = true;
            Error.Requested = true;
            Error.Title = title;
            Error.Text = text;
            Error.Buttons = buttons;
            Error.Alert = alert;
        }

        private void Error_Show()
        {
            if (!Error.Show) return;

            // The box opens only while no other Guide screen is visible; if BeginShowMessageBox
            // throws, Requested stays true and the attempt repeats on a later call.
            if (!Guide.IsVisible && Error.Requested)
            {
                try
                {
                    Error.Result = Guide.BeginShowMessageBox(Error.Player, Error.Title, Error.Text, Error.Buttons, 0, Error.Alert, null, null);
                    Error.Requested = false;
                }
                catch
                {
                }
            }

            // Show is cleared once the box finishes, so each result is handled once.
            if (!Error.Requested && Error.Result.IsCompleted)
            {
                // For "WARNING", button index 1 stops all sound, resets Music to the "ambient" cue
                // and fades to the title screen.
                if (Error.Title == "WARNING")
                {
                    int? choice = Guide.EndShowMessageBox(Error.Result);
                    if (choice.HasValue && choice.Value == 1)
                    {
                        player.Stop();
                        Music.Stop(AudioStopOptions.Immediate);
                        Music = MySoundBank.GetCue("ambient");
                        FadeTo(state.Title);
                    }
                }
                else if (Error.Title == "Select Storage Device" || Error.Title == "Memory Unit Removed")
                {
                    // Clearing DataLoaded and StorageDeviceSelected makes the next LoadData reopen
                    // the selector; after a removed memory unit, No_Load also skips reading the
                    // file on that pass, keeping the scores in memory.
                    if (Error.Title == "Memory Unit Removed") Error.No_Load = true;
                    DataLoaded = false;
                    StorageDeviceSelected = false;
                }
                else
                {
                    Guide.EndShowMessageBox(Error.Result);
                }
                Error.Show = false;
            }
        }

        /// <summary>
        /// Falls back to a default table and clears sign-in and storage flags; Press_Start makes
        /// Check_Profile return early, so no retry happens while it is set.
        /// </summary>
        private void Load_Failed()
        {
            Create_Set();
            Signed_In = false;
            DataLoaded = false;
            StorageDeviceSelected = false;
            Press_Start = true;
            Error_Call((PlayerIndex)Primary_Pad, "FILE LOAD ERROR",
                "The SAVE file may have become corrupted.  Restarting the game may correct this.  If that fails, use the Dashboard to remove the file named '" + File_Name + "' from the Storage Device.",
                new List<string> { "Ok" }, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Polled until DataLoaded is set: the first call opens the storage selector, later calls
        /// wait for it, then read or create the save file. The data parameter is not read.
        /// </summary>
        private void LoadData(Game1.SaveGameData data)
        {
            if (Guide.IsVisible) return;

            if (!StorageDeviceSelected)
            {
                try
                {
                    iasyncresult = Guide.BeginShowStorageDeviceSelector((PlayerIndex)Primary_Pad, null, null);
                    // Set before the selector finishes so later calls poll iasyncresult instead of
                    // opening another selector.
                    StorageDeviceSelected = true;
                }
                catch
                {
                    // If the selector cannot be opened, the flags reset and Press_Start is set, as
                    // after a load failure.
                    Signed_In = false;
                    DataLoaded = false;
                    StorageDeviceSelected = false;
                    Press_Start = true;
                }
            }

            if (StorageDeviceSelected && iasyncresult.IsCompleted)
            {
                // A cancelled selection leaves storagedevice null; DataLoaded is still set below,
                // and Check_Profile then asks for a device, whose message box resets the flags for
                // another try.
                storagedevice = Guide.EndShowStorageDeviceSelector(iasyncresult);
                if (storagedevice != null && storagedevice.IsConnected)
                {
                    if (!Error.No_Load)
                    {
                        try
                        {
                            container = storagedevice.OpenContainer(File_Name);
                        }
                        catch
                        {
                            // Load_Failed clears StorageDeviceSelected, so the check below skips
                            // the file and DataLoaded stays false.
                            Load_Failed();
                        }

                        if (StorageDeviceSelected)
                        {
                            string path = Path.Combine(container.Path, File_Name + ".sav");
                            // First run on this device: the file is created, defaults are built,
                            // and a save is queued with Save_Game rather than written here.
                            if (!File.Exists(path))
                            {
                                filestream = File.Open(path, FileMode.CreateNew);
                                Create_Set();
                                Save_Game("SAVING");
                            }
                            else
                            {
                                try
                                {
                                    filestream = File.Open(path, FileMode.Open);
                                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                                    XmlReader reader = XmlReader.Create(filestream);
                                    // Any failure opening, parsing or copying, including a saved
                                    // table shorter than Score, reaches Load_Failed.
                                    savegamedata = (SaveGameData)serializer.Deserialize(reader);
                                    Load_Set();
                                }
                                catch
                                {
                                    Load_Failed();
                                }
                            }
                            // The stream and container are released after either branch, including
                            // after a failed parse.
                            if (filestream != null) filestream.Close();
                            container.Dispose();
                        }
                    }
                    // No_Load suppresses only a single pass.
                    Error.No_Load = false;
                }
                if (StorageDeviceSelected) DataLoaded = true;
            }
        }

        /// <summary>
        /// Saves only when the primary pad is signed in, the selector call has completed and the
        /// device is connected; otherwise it returns without writing.
        /// </summary>
        private void SaveData()
        {
            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) return;
            if (!iasyncresult.IsCompleted) return;
            if (storagedevice == null || !storagedevice.IsConnected) return;

            StorageContainer saveContainer = null;
            try
            {
                saveContainer = storagedevice.OpenContainer(File_Name);
                string path = Path.Combine(saveContainer.Path, File_Name + ".sav");
                // FileMode.Create replaces any existing file, so each save is a full rewrite.
                filestream = File.Open(path, FileMode.Create);
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                Save_Set();
                serializer.Serialize(filestream, savegamedata);
                filestream.Close();
                saveContainer.Dispose();
            }
            catch
            {
                // Errors are swallowed: the save is dropped and the stream and container are
                // released.
                if (filestream != null) filestream.Close();
                if (saveContainer != null) saveContainer.Dispose();
            }
        }

        /// <summary>
        /// Every slot gets the name "........" with score and level 0, and hardcore is locked.
        /// </summary>
        private void Create_Set()
        {
            for (int i = 0; i < Score.Length; i++)
            {
                Score[i].Name = "........";
                Score[i].Score = 0;
                Score[i].Level = 0;
            }
            Hardcore_Unlocked = false;
        }

        private void Load_Set()
        {
            // Copies Score.Length entries, so the loaded array needs at least that many.
            for (int i = 0; i < Score.Length; i++)
            {
                Score[i].Name = savegamedata.Score[i].Name;
                Score[i].Score = savegamedata.Score[i].Score;
                Score[i].Level = savegamedata.Score[i].Level;
            }
            Hardcore_Unlocked = savegamedata.Hardcore_Unlocked;
            // Refreshes the high-score screen from the loaded table.
            Highscores_Init();
        }

        private void Save_Set()
        {
            // Mirror of Load_Set; savegamedata.Score needs at least Score.Length entries.
            for (int i = 0; i < Score.Length; i++)
            {
                savegamedata.Score[i].Name = Score[i].Name;
                savegamedata.Score[i].Score = Score[i].Score;
                savegamedata.Score[i].Level = Score[i].Level;
            }
            savegamedata.Hardcore_Unlocked = Hardcore_Unlocked;
        }

        /// <summary>
        /// Skipped when save data is unused, while waiting for Start, or on the load and splash
        /// screens. Order of checks: a valid profile first, then loading, then a present and
        /// connected device.
        /// </summary>
        private void Check_Profile()
        {
            if (!Uses_Data || Press_Start || State == state.Load || State == state.Splash) return;

            SignedInGamer gamer = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad];

            // Triggers when the pad has no gamer or, once signed in, when the gamertag changed or
            // the accepted profile is a guest.
            if (gamer == null || (Signed_In && (gamer.Gamertag != Primary_Player_Name || Is_Guest)))
            {
                // Alternates across calls: the first shows a warning and sets Warned, the next
                // opens the sign-in screen.
                if (!Error.Warned)
                {
                    Error.Warned = true;
                    if (Signed_In)
                    {
                        if (Is_Guest)
                        {
                            if (gamer == null || gamer.IsGuest)
                            {
                                Error_Call((PlayerIndex)Primary_Pad, "Sign In",
                                    "GUEST Profiles are NOT supported in this game.  Please Sign In to a LOCAL Profile.  You can create a new LOCAL profile by pressing [Y] at the Sign In screen.",
                                    new List<string> { "Ok" }, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                // A guest replaced by a non-guest profile is adopted as the
                                // primary player without a warning.
                                Is_Guest = false;
                                Primary_Player_Name = gamer.Gamertag;
                                Error.Warned = false;
                            }
                        }
                        else
                        {
                            Error_Call((PlayerIndex)Primary_Pad, "Sign In",
                                "You must Sign In to the Profile '" + Primary_Player_Name + "' to continue",
                                new List<string> { "Ok" }, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        Error_Call((PlayerIndex)Primary_Pad, "Sign In",
                            "You must Sign In to continue.  You can create a new profile by pressing [Y] at the Sign In screen.",
                            new List<string> { "Ok" }, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    try
                    {
                        // Warned is cleared before ShowSignIn, so if it throws the next pass shows
                        // the warning again; the arguments ask for one pane and allow offline
                        // profiles.
                        Error.Warned = false;
                        Guide.ShowSignIn(1, false);
                        if (State == state.Title) Press_Start = true;
                    }
                    catch
                    {
                    }
                }
            }
            else if (!Signed_In)
            {
                // The first profile seen becomes the primary player; a guest is flagged so the
                // branch above later asks for a local profile.
                Signed_In = true;
                if (gamer.IsGuest) Is_Guest = true;
                Primary_Player_Name = gamer.Gamertag;
            }
            else if (!DataLoaded)
            {
                LoadData(savegamedata);
            }
            else if (storagedevice == null)
            {
                // The completion of this box in Error_Show clears the flags so LoadData opens the
                // selector again.
                Error_Call((PlayerIndex)Primary_Pad, "Select Storage Device",
                    "You must select a Storage Device to continue.",
                    new List<string> { "Ok" }, MessageBoxIcon.Warning);
                if (State == state.Title) Press_Start = true;
            }
            else if (!storagedevice.IsConnected)
            {
                // A disconnected device gets the same retry, and its box also sets No_Load so the
                // next selection does not reread the file.
                Error_Call((PlayerIndex)Primary_Pad, "Memory Unit Removed",
                    "The Memory Unit was removed.  You must select a Storage Device to continue.  Please replace the Memory Unit or the Hard Drive will automatically be selected as the new Storage Device.",
                    new List<string> { "Ok" }, MessageBoxIcon.Warning);
                if (State == state.Title) Press_Start = true;
            }
        }

        /// <summary>
        /// Runs once after purchase; resetting Menu_Selection keeps it inside the five entries the
        /// full game draws.
        /// </summary>
        private void Check_Trial_Mode()
        {
            if (!Guide.IsTrialMode && !I_Bought_The_Game)
            {
                Menu_Selection = 0;
                I_Bought_The_Game = true;
            }
        }

        private void Save_Game(string text)
        {
            // Only queues the save by setting the counter and message; no file is written here.
            SaveGameRequested = 30;
            Save_Text = text;
        }

        /// <summary>
        /// XmlSerializer writes the public fields; Score starts with 10 slots, but deserialising
        /// replaces it with the array the file holds.
        /// </summary>
        [Serializable]
        public class SaveGameData
        {
            public bool Hardcore_Unlocked;
            public score[] Score = new score[10];
        }
    }
}
