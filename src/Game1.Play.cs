/*
 * Runs one pass of the play-state logic for the controller at Primary_Pad: pause and mute
 * handling, the final-kill slow motion, aiming, the timed reload, shooting, end-of-level score
 * entry and the quit prompt. Buttons and triggers are edge-detected through the *_Pressed flags,
 * which are cleared on release and set on use, so holding an input acts once. Gameplay and the
 * movement updates run only while unpaused, and in trial mode only below level 4. Shots update
 * shared Person, Humans and Zombies2 state and the Casualties and Zombies_Left counters, which
 * drive Lose or the slow-motion path that ends in Win_Init.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Head_Shot_Z
{
    public partial class Game1 : Game
    {
        private void Play_Nav()
        {
            // The pad state is read once here, and every check below uses this same snapshot.
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            // The disconnect message appears only when the pad is missing and a gamer profile is
            // signed in on that index.
            if (!Control.IsConnected && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null)
            {
                Error_Call((PlayerIndex)Primary_Pad,"CONTROLLER " + (Primary_Pad + 1).ToString() + " DISCONNECTED","Your Xbox 360 Controller has become disconnected!",new List<string>()
                {
                    "Ok"
                },MessageBoxIcon.Alert);
            }
            if (Pause == false)
            {
                // The flag clears only on release, so a Start held from an earlier action cannot
                // pause the game again.
                if (Control.Buttons.Start != ButtonState.Pressed)
                    Start_Pressed = false;
                if (Control.Buttons.Start == ButtonState.Pressed && Start_Pressed == false)
                {
                    // Start_Pressed is set after pausing so that the held Start is not read as an
                    // unpause on the next call, since the paused branch also unpauses on Start.
                    Pause_Game();
                    MySoundBank.PlayCue("click");
                    player.Play(Raid);
                    Start_Pressed = true;
                }
            }
            else
            {
                // While paused, Start and B both unpause and A toggles the volume. Each flag
                // clears on release before the presses are checked.
                if (Control.Buttons.Start != ButtonState.Pressed)
                    Start_Pressed = false;
                if (Control.Buttons.B != ButtonState.Pressed)
                    B_Pressed = false;
                if (Control.Buttons.A != ButtonState.Pressed)
                    A_Pressed = false;
                if (Control.Buttons.Start == ButtonState.Pressed || Control.Buttons.B == ButtonState.Pressed)
                {
                    // Both flags are set together so that neither held button pauses or unpauses
                    // again until it is released.
                    if (Start_Pressed == false && B_Pressed == false)
                    {
                        UnPause_Game();
                        MySoundBank.PlayCue("click");
                        Start_Pressed = true;
                        B_Pressed = true;
                    }
                }
                else if (Control.Buttons.A == ButtonState.Pressed && A_Pressed == false)
                {
                    if (A_Pressed == false)
                    {
                        // Only an exact 1.0 mutes. Any other volume, including 0, is restored to
                        // 1.0.
                        if (player.Volume == 1.0f)
                            player.Volume = 0.0f;
                        else player.Volume = 1.0f;
                        MySoundBank.PlayCue("click");
                        A_Pressed = true;
                    }
                }
                // Pause_Counter cycles through 0..30 while paused and resets after it passes 30.
                Pause_Counter++;
                if (Pause_Counter > 30)
                    Pause_Counter = 0;
            }
            if (Pause == false)
            {
                // Slow motion runs after the last zombie is shot. Slow_Mo counts down from
                // Slow_Mo_Max by a step that grows 5% each call: 0.01, then 0.0105, then about
                // 0.011, so the countdown speeds up toward the end.
                if (Slow_Mo_On == true)
                {
                    if (Slow_Mo > 0.0f)
                    {
                        Slow_Mo -= Slow_Inc;
                        Slow_Inc *= 1.05f;
                        // The kill's gore and the win start are held back until the countdown
                        // crosses zero, instead of happening on the trigger pull.
                        if (Slow_Mo <= 0.0f)
                        {
                            // The burst is centred 43 units above the zombie's position, scaled by
                            // Scale_Min.
                            Vector2 BloodPosition = new Vector2(Person[Slow_Mo_Zombie].Position.X,Person[Slow_Mo_Zombie].Position.Y - 43.0f * Scale_Min);
                            // There are 100 red chunks from random indices below Chunk.Length - 4,
                            // scattered up to 14 units out and thrown within 45 degrees of angle
                            // zero at speeds up to 5.
                            for (int a = 0;a < 100;a++)
                                Blood_Create(Chunk[MyMath.GetRandomInteger(0,Chunk.Length - 4)],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,359))) * MyMath.Lerp(0.0f,14.0f),MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(-45,45))) * MyMath.Lerp(0.0f,5.0f),Color.Red);
                            // Each of those lower chunk indices is then also spawned once, thrown
                            // in a fully random direction.
                            for (int a = 0;a < Chunk.Length - 4;a++)
                                Blood_Create(Chunk[a],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,359))) * MyMath.Lerp(0.0f,14.0f),MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,359))) * MyMath.Lerp(0.0f,5.0f),Color.Red);
                            // Chunks 19, 20 and 21 are spawned white and offset at -90, 90 and 180
                            // degrees. Each drifts slowly within its own angle range.
                            Blood_Create(Chunk[19],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(-90.0f)) * 5.0f,MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(-45,0))) * MyMath.Lerp(0.0f,2.0f),Color.White);
                            Blood_Create(Chunk[20],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(90.0f)) * 5.0f,MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,45))) * MyMath.Lerp(0.0f,2.0f),Color.White);
                            Blood_Create(Chunk[21],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(180.0f)) * 8.0f,MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(135,225))) * MyMath.Lerp(0.0f,2.0f),Color.White);
                            // Slow_Mo is pinned to exactly 0 so the zoom below stays at its end
                            // value and this block does not run again.
                            Slow_Mo = 0.0f;
                            Win_Init();
                            // Music was switched to the ambient cue when slow motion began, and
                            // this resumes it after the kill.
                            if (Music.Name == "ambient")
                                Music.Resume();
                        }
                    }
                    // The zoom moves from the normal minimum toward 5 as the countdown runs.
                    // Slow_Mo / Slow_Mo_Max = 1 gives Scale_Min, 0.5 gives halfway, and 0 gives
                    // 5.0.
                    Scale = MathHelper.Lerp(5.0f,Scale_Min,Slow_Mo / Slow_Mo_Max);
                    Scale2 = MathHelper.Lerp(5.0f,Scale_Min2,Slow_Mo / Slow_Mo_Max);
                    // The bullet spins 10 degrees per call, wrapped back into the 0..360 range.
                    Bullet_Rotation += 10.0f;
                    Bullet_Rotation = MyMath.WrapAngle360(Bullet_Rotation);
                }
                // In trial mode, play only continues for levels 1 to 3. From level 4 on, control
                // moves to the purchase branch below.
                if (Guide.IsTrialMode == false || (Guide.IsTrialMode == true && Level < 4))
                {
                    // Manual aiming is locked during slow motion so the zoom computed above is not
                    // overwritten.
                    if (Slow_Mo_On == false)
                    {
                        // The load sound plays once when the left trigger first moves off zero. It
                        // plays again only after the trigger returns fully to zero.
                        if (Control.Triggers.Left == 0.0f)
                            LT_Pressed = false;
                        if (Control.Triggers.Left > 0.0f && LT_Pressed == false)
                        {
                            MySoundBank.PlayCue("load");
                            LT_Pressed = true;
                        }
                        // The left trigger zooms in analogously. At 0 the scale is Scale_Min, at
                        // 0.5 it is halfway, and at 1 it is 1.0.
                        Scale = MathHelper.Lerp(Scale_Min,1.0f,Control.Triggers.Left);
                        Scale2 = MathHelper.Lerp(Scale_Min2,1.0f,Control.Triggers.Left);
                        // Stick Y is negated because screen Y grows downward. Aim speed falls from
                        // 10 per unit of stick with the trigger released to 1.75 when fully
                        // pulled, so zoomed aiming is finer.
                        Scope.Position += new Vector2(Control.ThumbSticks.Left.X,-Control.ThumbSticks.Left.Y) * MathHelper.Lerp(10.0f,1.75f,Control.Triggers.Left);
                        // The crosshair is kept inside the 1280x720 screen.
                        Scope.Position = new Vector2(MathHelper.Clamp(Scope.Position.X,0.0f,1280.0f),MathHelper.Clamp(Scope.Position.Y,0.0f,720.0f));
                    }
                    // End-of-level input is taken only once the Endlevel sequence reaches stage 9.
                    if (Endlevel.Stage == 9)
                    {
                        if (Control.Buttons.A != ButtonState.Pressed)
                            A_Pressed = false;
                        // Highscore_Entered keeps this block running on later calls without a new
                        // A press, while the name entry and save steps finish.
                        if ((Control.Buttons.A == ButtonState.Pressed && A_Pressed == false) || Highscore_Entered == true)
                        {
                            if (Win == true || Lose == true)
                            {
                                if (Win == true)
                                {
                                    // After a win, the game fades back into the play state after
                                    // Check_Hardcore runs.
                                    Check_Hardcore();
                                    FadeTo(state.Play);
                                }
                                else if (Lose == true)
                                {
                                    // New_Highscore is recomputed only when no keyboard request is
                                    // pending. It is true only if the score beats the last, lowest
                                    // table entry and no entry is already underway.
                                    if (Keyboard_Result == null)
                                    {
                                        New_Highscore = false;
                                        if (Highscore_Entered == false)
                                        {
                                            if (Player_Score > Score[Score.Length - 1].Score)
                                            {
                                                Highscore_Entered = true;
                                                New_Highscore = true;
                                            }
                                        }
                                    }
                                    // This is reached on the call after the name has been stored,
                                    // when New_Highscore was recomputed as false while
                                    // Highscore_Entered is still true. The entry is finished and
                                    // the table is saved.
                                    if (New_Highscore == false && Highscore_Entered == true)
                                    {
                                        Highscore_Entered = false;
                                        Save_Game("SAVING");
                                    }
                                    if (New_Highscore == true)
                                    {
                                        // The name is gathered asynchronously. The first call
                                        // opens the keyboard with the gamertag, or "Player N", as
                                        // the default text, and later calls poll the result until
                                        // it completes.
                                        if (Keyboard_Result == null)
                                        {
                                            try
                                            {
                                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null)
                                                    Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad,"NEW HIGHSCORE!","Enter Name","Player " + (Primary_Pad + 1).ToString(),null,null);
                                                else Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad,"NEW HIGHSCORE!","Enter Name",Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag,null,null);
                                            }
                                            catch
                                            {
                                                // If the keyboard cannot be opened, the entry is
                                                // abandoned, and a later call will see New_Highscore
                                                // false and leave the level.
                                                Highscore_Entered = false;
                                            }
                                        }
                                        else //wait for user input
                                        {
                                            if (Keyboard_Result.IsCompleted == true)
                                            {
                                                string HighscoreName = Guide.EndShowKeyboardInput(Keyboard_Result);
                                                // A null result falls back to the same default name
                                                // that was offered.
                                                if (HighscoreName == null)
                                                {
                                                    if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null)
                                                        HighscoreName = "Player " + (Primary_Pad + 1).ToString();
                                                    else HighscoreName = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag;
                                                }
                                                // Names are cut to their first 15 characters. For
                                                // example, a 20-character name keeps characters 0 to
                                                // 14.
                                                if (HighscoreName.Length > 15)
                                                    HighscoreName = HighscoreName.Remove(15,HighscoreName.Length - 15);
                                                // The score is checked again before writing. The new
                                                // score overwrites the lowest slot and the table is
                                                // re-sorted, highest score first.
                                                if (Player_Score > Score[Score.Length - 1].Score)
                                                {
                                                    Score[Score.Length - 1].Name = HighscoreName;
                                                    Score[Score.Length - 1].Score = Player_Score;
                                                    Score[Score.Length - 1].Level = Stage.Level;
                                                    List<score> Temp_Score = new List<score>();
                                                    for (int a = 0;a < Score.Length;a++)
                                                        Temp_Score.Add(Score[a]);
                                                    // The comparer is reversed, s2 against s1, which
                                                    // gives descending order. Copying back keeps the
                                                    // array's length, so the table always holds the same
                                                    // number of entries.
                                                    Temp_Score.Sort
                                                    (
                                                        delegate(score s1,score s2)
                                                        {
                                                            return s2.Score.CompareTo(s1.Score);
                                                        }
                                                    );
                                                    for (int a = 0;a < Score.Length;a++)
                                                        Score[a] = Temp_Score[a];
                                                }
                                                // Clearing the handle lets the next call recompute
                                                // New_Highscore and reach the save step above.
                                                Keyboard_Result = null;
                                            }
                                        }
                                    }
                                    // While a name is being typed, nothing fades. When
                                    // SaveGameRequested equals 30 the game goes to the highscore
                                    // screen; otherwise, with no new highscore, it returns to the
                                    // title.
                                    if (New_Highscore == false || SaveGameRequested == 30)
                                    {
                                        if (SaveGameRequested == 30)
                                            FadeTo(state.Highscores);
                                        else
                                        {
                                            FadeTo(state.Title);
                                            MySoundBank.PlayCue("click");
                                        }
                                    }
                                }
                            }
                            A_Pressed = true;
                        }
                    }
                    // During a reload, a marker sweeps from 640 - Bar to 640 + Bar as Reload
                    // counts down. Scope.LIVE is true while the marker is inside image_control_a's
                    // width centred on x = 640.
                    if (Scope.Reload > 0)
                    {
                        Scope.Reload--;
                        if (Scope.Reload == 0)
                        {
                           MySoundBank.PlayCue("reload");
                        }
                        // Example with Bar 200, a 100-wide image and Reload_Max 60: the marker is
                        // 440 + 400 * (1 - Reload/60). It is live between 590 and 690, which is
                        // Reload from about 37 down to about 23.
                        if ((640 - Bar + MathHelper.Lerp(Bar * 2,0,Scope.Reload / (float)Scope.Reload_Max)) > (640 - image_control_a.Width / 2) && (640 - Bar + MathHelper.Lerp(Bar * 2,0,Scope.Reload / (float)Scope.Reload_Max)) < (640 + image_control_a.Width / 2))
                            Scope.LIVE = true;
                        else Scope.LIVE = false;
                        Scope.Flash++;
                        if (Scope.Flash >= Scope.Flash_Max)
                            Scope.Flash = 0;
                        if (Control.Buttons.A != ButtonState.Pressed)
                            A_Pressed = false;
                        // Only one quick-reload attempt is allowed per reload, because
                        // Scope.A_Pressed stays set until the next shot is fired.
                        if (Scope.A_Pressed == false)
                        {
                            if (Control.Buttons.A == ButtonState.Pressed)
                            {
                                if (A_Pressed == false)
                                {
                                    // A timely press ends the reload at once and starts the Quick
                                    // countdown. A mistimed press marks a miss and the reload
                                    // keeps running.
                                    if (Scope.LIVE == true)
                                    {
                                        Scope.Reload = 0;
                                        MySoundBank.PlayCue("reload");
                                        Scope.Quick = Scope.Quick_Max;
                                    }
                                    else
                                    {
                                        Scope.Missed = true;
                                        MySoundBank.PlayCue("miss");
                                    }
                                    Scope.A_Pressed = true;
                                    A_Pressed = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A shot needs the reload to be finished, a fresh right-trigger pull, no
                        // slow motion and no loss.
                        if (Control.Triggers.Right == 0.0f)
                            RT_Pressed = false;
                        if (Control.Triggers.Right > 0.0f && RT_Pressed == false && Slow_Mo_On == false && Lose == false)
                        {
                            // A target of -1 (nothing under the crosshair) and a civilian hit are
                            // both counted in Round_Misses.
                            if (Scope.Target == -1 || Person[Scope.Target].Is_Zombie == false)
                            {
                                if (Scope.Target != -1 && Person[Scope.Target].Is_Zombie == false)
                                {
                                    Person[Scope.Target].Is_Hit = true;
                                    // If a zombie was attacking this civilian, it stops biting and
                                    // is handed a new civilian on the same walkway. If there is
                                    // none, it gets -1.
                                    if (Person[Scope.Target].Is_Targeted == true)
                                    {
                                        Person[Person[Scope.Target].Attacker].Is_Biting = false;
                                        // The scan proves a valid civilian exists before the
                                        // random do-while search. Without it the loop below would
                                        // never end.
                                        bool Success = false;
                                        for (int a = 0;a < Person.Count;a++)
                                        {
                                            if (Person[a].Is_Zombie == false && Person[a].Is_Hit == false && Person[a].Is_Targeted == false && Person[a].Walkway == Person[Person[Scope.Target].Attacker].Walkway)
                                            {
                                                Success = true;
                                                break;
                                            }
                                        }
                                        if (Success == false)
                                            Person[Person[Scope.Target].Attacker].Target = -1;
                                        else
                                        {
                                            int TargetAttacker = 0;
                                            do
                                            {
                                                TargetAttacker = MyMath.GetRandomInteger(0,Person.Count - 1);
                                            } while (Person[TargetAttacker].Is_Zombie == true || Person[TargetAttacker].Is_Hit == true || Person[TargetAttacker].Is_Targeted == true || Person[TargetAttacker].Walkway != Person[Person[Scope.Target].Attacker].Walkway);
                                            Person[Person[Scope.Target].Attacker].Target = TargetAttacker;
                                            Person[TargetAttacker].Is_Targeted = true;
                                            Person[TargetAttacker].Attacker = Person[Scope.Target].Attacker;
                                        }
                                    }
                                    Casualties++;
                                    // The last Humans entry not yet marked shot is marked,
                                    // scanning from the end of the list.
                                    for (int a = Humans.Count - 1;a > -1;a--)
                                    {
                                        if (Humans[a].Is_Shot == false)
                                        {
                                            Humans[a].Is_Shot = true;
                                            break;
                                        }
                                    }
                                    // Reaching Casualties_Max ends the level as a loss once, and
                                    // the level music is swapped for the ambient cue.
                                    if (Lose == false && Casualties >= Casualties_Max)
                                    {
                                        Lose = true;
                                        EndLevel_Init();
                                        MySoundBank.PlayCue("bell");
                                        Music.Stop(AudioStopOptions.Immediate);
                                        Music = MySoundBank.GetCue("ambient");
                                    }
                                    // Civilians, and zombies still turning (Change_Delay > 0),
                                    // within 200 units of the hit person turn away from it and
                                    // start running.
                                    for (int a = 0;a < Person.Count;a++)
                                    {
                                        if ((Person[a].Is_Zombie == false || Person[a].Change_Delay > 0.0f) && Math.Abs(Person[a].Position.X - Person[Scope.Target].Position.X) < 200.0f)
                                        {
                                            if ((Person[a].Position.X < Person[Scope.Target].Position.X && Person[a].Direction.X > 0.0f) || (Person[a].Position.X > Person[Scope.Target].Position.X && Person[a].Direction.X < 0.0f))
                                                Person[a].Direction.X *= -1.0f;
                                            Person[a].Run_Counter = Person[a].Run_Counter_Max;
                                        }
                                    }
                                    // Every third civilian shot in a row plays one of two voice
                                    // cues at random and restarts the count. A zombie hit also
                                    // resets the count.
                                    Civ_Ina_Row++;
                                    if (Civ_Ina_Row == 3)
                                    {
                                        Civ_Ina_Row = 0;
                                        if (MyMath.GetRandomInteger(0,1) == 0)
                                            MySoundBank.PlayCue("HeadshotZ_ThreeCivilians1");
                                        else MySoundBank.PlayCue("HeadshotZ_ThreeCivilians2");
                                    }
                                }
                                Accuracy.Round_Misses++;
                            }
                            else
                            {
                                // Shooting the last zombie starts the slow-motion finale on it.
                                // Its gore, the win and the music resume happen when the countdown
                                // ends, in the block above.
                                if (Zombies_Left == 1)
                                {
                                    Slow_Mo_On = true;
                                    Slow_Mo = Slow_Mo_Max;
                                    Slow_Inc = 0.01f;
                                    Slow_Mo_Zombie = Scope.Target;
                                    Music.Stop(AudioStopOptions.Immediate);
                                    Music = MySoundBank.GetCue("ambient");
                                }
                                else
                                {
                                    Slow_Mo_On = false;
                                    Slow_Mo = 0.0f;
                                    Slow_Inc = 0.01f;
                                    // Any other zombie kill spawns the same gore burst at once and
                                    // plays the zombie cue.
                                    Vector2 BloodPosition = new Vector2(Person[Scope.Target].Position.X,Person[Scope.Target].Position.Y - 43.0f * Scale_Min);
                                    for (int a = 0;a < 100;a++)
                                        Blood_Create(Chunk[MyMath.GetRandomInteger(0,Chunk.Length - 4)],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,359))) * MyMath.Lerp(0.0f,14.0f),MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(-45,45))) * MyMath.Lerp(0.0f,5.0f),Color.Red);
                                    for (int a = 0;a < Chunk.Length - 4;a++)
                                        Blood_Create(Chunk[a],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,359))) * MyMath.Lerp(0.0f,14.0f),MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,359))) * MyMath.Lerp(0.0f,5.0f),Color.Red);
                                    Blood_Create(Chunk[19],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(-90.0f)) * 5.0f,MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(-45,0))) * MyMath.Lerp(0.0f,2.0f),Color.White);
                                    Blood_Create(Chunk[20],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(90.0f)) * 5.0f,MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(0,45))) * MyMath.Lerp(0.0f,2.0f),Color.White);
                                    Blood_Create(Chunk[21],BloodPosition + MyMath.GetVector(MathHelper.ToRadians(180.0f)) * 8.0f,MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(135,225))) * MyMath.Lerp(0.0f,2.0f),Color.White);
                                    MySoundBank.PlayCue("zombie");
                                }
                                // A hit zombie that was itself being targeted has its attacker
                                // retargeted. This uses the same search as the civilian case and
                                // is guarded in the same way.
                                Person[Scope.Target].Is_Hit = true;
                                if (Person[Scope.Target].Is_Targeted == true)
                                {
                                    Person[Person[Scope.Target].Attacker].Is_Biting = false;
                                    bool Success = false;
                                    for (int a = 0;a < Person.Count;a++)
                                    {
                                        if (Person[a].Is_Zombie == false && Person[a].Is_Hit == false && Person[a].Is_Targeted == false && Person[a].Walkway == Person[Person[Scope.Target].Attacker].Walkway)
                                        {
                                            Success = true;
                                            break;
                                        }
                                    }
                                    if (Success == false)
                                        Person[Person[Scope.Target].Attacker].Target = -1;
                                    else
                                    {
                                        int TargetAttacker = 0;
                                        do
                                        {
                                            TargetAttacker = MyMath.GetRandomInteger(0,Person.Count - 1);
                                        } while (Person[TargetAttacker].Is_Zombie == true || Person[TargetAttacker].Is_Hit == true || Person[TargetAttacker].Is_Targeted == true || Person[TargetAttacker].Walkway != Person[Person[Scope.Target].Attacker].Walkway);
                                        Person[Person[Scope.Target].Attacker].Target = TargetAttacker;
                                        Person[TargetAttacker].Is_Targeted = true;
                                        Person[TargetAttacker].Attacker = Person[Scope.Target].Attacker;
                                    }
                                }
                                // The zombie's own victim, if it had one, is released from being
                                // targeted and bitten.
                                if (Person[Scope.Target].Target != -1)
                                {
                                    Person[Person[Scope.Target].Target].Is_Targeted = false;
                                    Person[Person[Scope.Target].Target].Is_Being_Bitten = false;
                                }
                                Zombies_Left--;
                                // The last unshot Zombies2 entry is marked shot, scanning from the
                                // end of the list.
                                for (int a = Zombies2.Count - 1;a > -1;a--)
                                {
                                    if (Zombies2[a].Is_Shot == false)
                                    {
                                        Zombies2[a].Is_Shot = true;
                                        break;
                                    }
                                }
                                Accuracy.Round_Hits++;
                                Civ_Ina_Row = 0;
                            }
                            // When slow motion has just started, the slowed shot cue and the wind
                            // sound play. Otherwise the normal shot sound plays.
                            if (Slow_Mo_On == true)
                            {
                                MySoundBank.PlayCue("sniper_slow");
                                Wind.Play();
                            }
                            else MySoundBank.PlayCue("sniper");
                            // Each shot starts a full reload and re-arms the one-attempt quick
                            // reload.
                            Scope.Reload = Scope.Reload_Max;
                            Scope.A_Pressed = false;
                            Scope.Missed = false;
                            RT_Pressed = true;
                        }
                    }
                    // These updates run only while the game is unpaused and not trial-locked, so
                    // the whole scene freezes while paused.
                    Person_Move();
                    Car_Move();
                    Blood_Move();
                    Man_Zom_Move();
                    // Quick counts down by one per call toward zero.
                    if (Scope.Quick > 0.0f)
                        Scope.Quick--;
                }
                else
                {
                    if (Control.Buttons.B != ButtonState.Pressed)
                        B_Pressed = false;
                    // When trial-locked, B opens the Marketplace, but only for a profile signed in
                    // to LIVE that is allowed to purchase. Otherwise it shows an explanation.
                    if (Control.Buttons.B == ButtonState.Pressed && B_Pressed == false)
                    {
                        if (Control.Buttons.B == ButtonState.Pressed && Guide.IsVisible == false && Guide.IsTrialMode == true)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive == true && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent == true)
                            {
                                MySoundBank.PlayCue("click");
                                Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                            }
                            else
                            {
                                Error_Call((PlayerIndex)Primary_Pad,"MESSAGE FOR PLAYER " + (Primary_Pad + 1).ToString(),"A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.",new List<string>()
                                {
                                    "Ok"
                                },MessageBoxIcon.Alert);
                            }
                        }
                        B_Pressed = true;
                    }
                }
                // The end-level sequence advances whenever the level is won or lost, including in
                // the trial-locked branch.
                if (Win == true || Lose == true)
                    EndLevel_Move();
            }
            // Back opens the quit confirmation whether or not the game is paused, once per press.
            if (Control.Buttons.Back != ButtonState.Pressed)
                Back_Pressed = false;
            if (Control.Buttons.Back == ButtonState.Pressed && Back_Pressed == false)
            {
                Error_Call((PlayerIndex)Primary_Pad,"WARNING","QUIT GAME?",new List<string>()
                {
                    "Keep Playing","Return To Title Screen"
                },MessageBoxIcon.Warning);
                MySoundBank.PlayCue("click");
                Back_Pressed = true;
            }
        }
    }
}
