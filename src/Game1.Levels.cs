/*
 * Prepares each level of the shooting game and runs the update and draw steps for the splash,
 * intro and title screens, all through fields shared across the partial Game1 class. Init_Level
 * moves the level counters forward and tightens the timers. It then sets the zoom scales, the
 * stage art and the walkway spans that the crowd walks, spawns the crowd and cars, and switches
 * State to play. The splash, intro and title screens each pair a _Nav method, which reads pads and
 * advances counters, with a _Draw method that renders from those same fields. Screen changes go
 * through FadeTo, and the title menu listens only to the pad that pressed Start.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace Head_Shot_Z
{
    public partial class Game1:Game
    {      
        #region INIT_LEVEL

        /// <summary>
        /// Resets the per-round flags, advances the level, and builds the stage, crowd, cars and
        /// round counters for it, ending with State set to play. Level picks the layout and wraps
        /// back to 1 after 10, while Stage.Level keeps counting and only drives the tutorial voice
        /// cues near the end. Every branch below tests the already-incremented Level, so the first
        /// call with Level at 0 sets up layout 1.
        /// </summary>
        private void Init_Level()
        {
            Win = false;
            Lose = false;
            Slow_Mo_On = false;
            Pause = false;
            Guide_Paused = false;
            Panic = false;
            Highscore_Entered = false;

            // Runs before the counters change, so the score update still sees the level that just
            // ended.
            Update_Player_Score();

            Level++;
            Stage.Level++;
            #region HACK

            // Trial builds play this cue when the fifth layout starts; the level still loads as
            // normal.
            if (Guide.IsTrialMode == true && Level == 5)
            {
                MySoundBank.PlayCue("sniper_trial");
            }
            // After layout 10 the cycle restarts at 1, and each restart cuts the time limit by 60
            // while it is above 120. For example, 240 becomes 180, then 120, and after that it
            // stays at 120.
            if (Level == 11)
            {
                Level = 1;
                
                if (Max_Seconds > 120)
                {
                    Max_Seconds -= 60;
                }
            }
            // Unlike the time limit, this shrinks on every level while it is above 300. For
            // example, 480 becomes 420, 360 and then 300, where it stops.
            if (Bite_Timer_Max > 300)
            {
                Bite_Timer_Max -= 60;
            }
            #endregion
            // The base zoom starts at its minimum of 0.5, and the factor is its inverse, 2.
            Scale_Min = 0.5f;
            Scale = Scale_Min;
            Scale_Factor = 1f / Scale_Min;

            // The second zoom is 1.25 times the base on layouts 1 to 8, giving Scale_Min2 = 0.625
            // and Scale_Factor2 = 1.6. Layouts 9 and 10 use 1 times the base, giving 0.5 and 2.
            if (Level == 1)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 2)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 3)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 4)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 5)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 6)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 7)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 8)
            {
                Scale_Min2 = Scale_Min * 1.25f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 9)
            {
                Scale_Min2 = Scale_Min * 1f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            if (Level == 10)
            {
                Scale_Min2 = Scale_Min * 1f;
                Scale2 = Scale_Min2;
                Scale_Factor2 = 1f / Scale_Min2;
            }
            // Centres the stage on the 1280x720 screen.
            Stage.Position = new Vector2(640, 360);

            // A new list is built each level so walkways from the previous layout never carry
            // over.
            Stage.Walkway = new List<Vector3>();

            Vector2 p1;
            Vector2 p2;

            if (Level == 1)
            {
                Stage.Image_Back = image_stage6back;
                Stage.Image_Front = image_stage6front;
                // Each walkway is a horizontal span at one floor height. The y value is the floor
                // line minus half a person's height, so people, drawn from their centre, stand on
                // the floor. Both ends go through Find_Point, and the span is stored as X = left
                // end x, Y = right end x and Z = the height.
                p1 = new Vector2(286, 900 - People[0].Height / 2);
                p2 = new Vector2(2274, 900 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 2)
            {
                Stage.Image_Back = image_stage1back;
                Stage.Image_Front = image_stage1front;
                p1 = new Vector2(286, 850 - People[0].Height / 2);
                p2 = new Vector2(2274, 850 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 3)
            {
                Stage.Image_Back = image_stage8back;
                Stage.Image_Front = image_stage8front;
                p1 = new Vector2(286, 1064 - People[0].Height / 2);
                p2 = new Vector2(2274, 1064 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 4)
            {
                // This layout has a long low span on the left and a shorter high span on the
                // right, stored as two separate walkways.
                Stage.Image_Back = image_stage3back;
                Stage.Image_Front = image_stage3front;
                p1 = new Vector2(286, 1134 - People[0].Height / 2);
                p2 = new Vector2(1640, 1134 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                p1 = new Vector2(1666, 494 - People[0].Height / 2);
                p2 = new Vector2(2274, 494 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 5)
            {
                // This layout has two walkways at slightly different heights, separated by a gap
                // in x.
                Stage.Image_Back = image_stage10back;
                Stage.Image_Front = image_stage10front;
                p1 = new Vector2(270, 985 - People[0].Height / 2);
                p2 = new Vector2(1161, 985 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                p1 = new Vector2(1461, 930 - People[0].Height / 2);
                p2 = new Vector2(2290, 930 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            // Layouts 6, 7 and 8 each have two full-width walkways, one upper and one lower.
            if (Level == 6)
            {
                Stage.Image_Back = image_stage2back;
                Stage.Image_Front = image_stage2front;
                p1 = new Vector2(286, 666 - People[0].Height / 2);
                p2 = new Vector2(2274, 666 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                p1 = new Vector2(286, 1170 - People[0].Height / 2);
                p2 = new Vector2(2274, 1170 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 7)
            {
                Stage.Image_Back = image_stage4back;
                Stage.Image_Front = image_stage4front;
                p1 = new Vector2(286, 646 - People[0].Height / 2);
                p2 = new Vector2(2258, 646 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                p1 = new Vector2(286, 950 - People[0].Height / 2);
                p2 = new Vector2(2258, 950 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 8)
            {
                Stage.Image_Back = image_stage5back;
                Stage.Image_Front = image_stage5front;
                p1 = new Vector2(286, 557 - People[0].Height / 2);
                p2 = new Vector2(2274, 557 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                p1 = new Vector2(286, 1239 - People[0].Height / 2);
                p2 = new Vector2(2274, 1239 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 9)
            {
                // Layouts 9 and 10 assign a single combined image to Image_Back.
                Stage.Image_Back = image_stage9frontandback;
                p1 = new Vector2(348, 564 - People[0].Height / 2);
                p2 = new Vector2(2180, 564 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                p1 = new Vector2(348, 914 - People[0].Height / 2);
                p2 = new Vector2(2180, 914 - People[0].Height / 2);
                p1 = Find_Point(p1);
                p2 = Find_Point(p2);
                Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
            }
            if (Level == 10)
            {
                Stage.Image_Back = image_stage7frontandback;
                // Layout 10 has six possible half-width walkways, numbered 0 to 5: left and right
                // at three heights. Four of them are used each time.
                List<int> list = new List<int>();
                list.Add(0);
                list.Add(1);
                list.Add(2);
                list.Add(3);
                list.Add(4);
                list.Add(5);
                List<int> list2 = new List<int>();

                int index;
                // Each pass takes a random index within the remaining list and removes that entry.
                // This way the four chosen slots are always distinct. For example, if the draws
                // give indices 2, 0, 3 and 1, list2 gets 2, 0, 4 and 3.
                for(int i=0;i<4;i++)
                {
                    index = MyMath.GetRandomInteger(0, list.Count-1);
                    list2.Add(list[index]);
                    list.RemoveAt(index);
                }
                // Adds the walkway for each chosen slot. The order of list2 sets the order of
                // Stage.Walkway.
                for (int i = 0; i < 4; i++)
                {
                    if (list2[i] == 0)
                    {
                        p1 = new Vector2(286, 548 - People[0].Height / 2);
                        p2 = new Vector2(1080, 548 - People[0].Height / 2);
                        p1 = Find_Point(p1);
                        p2 = Find_Point(p2);
                        Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                    }
                    if (list2[i] == 1)
                    {
                        p1 = new Vector2(1480, 548 - People[0].Height / 2);
                        p2 = new Vector2(2274, 548 - People[0].Height / 2);
                        p1 = Find_Point(p1);
                        p2 = Find_Point(p2);
                        Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                    }
                    if (list2[i] == 2)
                    {
                        p1 = new Vector2(286, 930 - People[0].Height / 2);
                        p2 = new Vector2(1080, 930 - People[0].Height / 2);
                        p1 = Find_Point(p1);
                        p2 = Find_Point(p2);
                        Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                    }
                    if (list2[i] == 3)
                    {
                        p1 = new Vector2(1480, 930 - People[0].Height / 2);
                        p2 = new Vector2(2274, 930 - People[0].Height / 2);
                        p1 = Find_Point(p1);
                        p2 = Find_Point(p2);
                        Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                    }
                    if (list2[i] == 4)
                    {
                        p1 = new Vector2(286, 1316 - People[0].Height / 2);
                        p2 = new Vector2(1080, 1316 - People[0].Height / 2);
                        p1 = Find_Point(p1);
                        p2 = Find_Point(p2);
                        Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                    }
                    if (list2[i] == 5)
                    {
                        p1 = new Vector2(1480, 1316 - People[0].Height / 2);
                        p2 = new Vector2(2274, 1316 - People[0].Height / 2);
                        p1 = Find_Point(p1);
                        p2 = Find_Point(p2);
                        Stage.Walkway.Add(new Vector3(p1.X, p2.X, p1.Y));
                    }
                }
            }

            // Crowd size is proportional to the total walkway width, Y minus X summed over all
            // spans, at Max_People per 1280 units. For example, spans totalling 2560 units give
            // twice Max_People, and 640 units give half. The result is truncated to an int.
            float walkway_length = 0;
            float scale = Max_People / 1280f;
            for (int i = 0; i < Stage.Walkway.Count; i++)
            {
                walkway_length += ((Stage.Walkway[i].Y - Stage.Walkway[i].X)); 
            }
            Crowd_Create((int)(walkway_length * scale));
            // Blood, cars, scope and the end-of-level screen are recreated so nothing from the
            // last round carries over.
            Blood = new List<blood>();
            Car = new List<car>();
            Scope = new scope();
            Endlevel = new endlevel();
         
            // Only layouts 2 and 8 have cars: one on layout 2 and ten on layout 8.
            if (Level == 2)
            {
                Car_Create(1);
            }
            if (Level == 8)
            {
                Car_Create(10);
            }
            // Casualties, per-round accuracy and the civilian streak reset here, but the score
            // does not.
            Casualties = 0;
            Accuracy.Round_Hits = 0;
            Accuracy.Round_Misses = 0;

            Civ_Ina_Row = 0;

            // A new ambient cue is fetched only when the previous one has stopped, so the music
            // keeps running across levels.
            if (Music.IsPlaying == false)
            {
                Music = MySoundBank.GetCue("ambient");
                Music.Play();
            }

            // Tests Stage.Level, not Level, so these how-to-play cues play on the first two stages
            // of a run and not again when the layouts wrap.
            if (Stage.Level == 1)
            {
                MySoundBank.PlayCue("HeadshotZ_HowToPlay1a");
            }
            if (Stage.Level == 2)
            {
                MySoundBank.PlayCue("HeadshotZ_HowToPlay2");
            }


            // State changes last, so the play loop only sees a fully built stage.
            State = state.Play;
        }
        #endregion
        #region NAV_DRAW

        #region SPLASH

        /// <summary>
        /// Counts update calls. On exactly the 180th it fades to the intro and starts the voice and
        /// reload cues; the equality test makes this fire once.
        /// </summary>
        private void Splash_Nav()
        {
            Splash_Counter++;
            if (Splash_Counter == 180)
            {
                FadeTo(state.Intro);
                Voice.Play();
                MySoundBank.PlayCue("reload");
            }
            // When the Silver cue has stopped, Shoot_Silver latches true and the sniper cue plays
            // once. From then on the draw method shows the bloodied coin.
            if (!Silver.IsPlaying && !Shoot_Silver)
            {
                Shoot_Silver = true;
                MySoundBank.PlayCue("sniper");
            }
        }
        /// <summary>
        /// Draws the spinning coin, rotated by Coin degrees about its centre, under the logo at
        /// screen centre. Both versions of the coin use the plain coin's size for their origin.
        /// </summary>
        private void Splash_Draw()
        {
            if (!Shoot_Silver)
                spriteBatch.Draw(image_mirovia_coin, new Vector2(640, 360), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1f, SpriteEffects.None, 0);
            else
                spriteBatch.Draw(image_mirovia_coin_blood, new Vector2(640, 360), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1f, SpriteEffects.None, 0);
            spriteBatch.Draw(image_mirovia_logo, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_logo.Width / 2, image_mirovia_logo.Height / 2), 1f, SpriteEffects.None, 0);
        }
        #endregion
        #region INTRO

        /// <summary>
        /// Steps the intro through five stages. Stage 0 waits 60 updates. Stage 1 fades in the
        /// windows. Stage 2 waits another 60. Stage 3 grows the second image set up to Scale_Max.
        /// Stage 4 keeps zooming and, after 180 updates, fades to the title.
        /// </summary>
        private void Intro_Nav()
        {
            if (Intro.Stage == 0)
            {
                Intro.Counter++;
                if (Intro.Counter >= 60)
                {
                    Intro.Stage = 1;
                    Intro.Counter = 0;
                }
            }
            else if (Intro.Stage == 1)
            {
                // Each window first counts down its own delay and only then raises Fade toward
                // Fade_Max, so windows with larger starting counters appear later. The stage moves
                // on once window 3 is fully faded in, which needs at least four windows.
                for (int i = 0; i < Intro.Window.Length; i++)
                {
                    if (Intro.Window[i].Counter > 0)
                    {
                        Intro.Window[i].Counter--;
                    }
                    else
                    {
                        if (Intro.Window[i].Fade < Intro.Window[i].Fade_Max)
                        {
                            Intro.Window[i].Fade++;
                        }
                    }
                    if (Intro.Window[3].Fade == Intro.Window[3].Fade_Max)
                    {
                        Intro.Stage = 2;
                    }
                }
            }
            else if (Intro.Stage == 2)
            {
                Intro.Counter++;
                if (Intro.Counter >= 60)
                {
                    Intro.Stage = 3;
                    Intro.Counter = 0;
                }
            }
            else if (Intro.Stage == 3)
            {
                // In stage 3 the draw uses Scale / Scale_Max for both the alpha and the size,
                // lerped from 0.5 to 1.
                Intro.Scale++;
                if (Intro.Scale >= Intro.Scale_Max)
                {
                    Intro.Stage = 4;
                    Intro.Scale = 1;
                    Intro.Counter = 0;
                }
            }
            else if (Intro.Stage == 4)
            {
                // Scale is reset to 1 on entering stage 4 and then grows by a step that shrinks by
                // 1% each update. For example, a step of 0.01 is followed by 0.0099, so the zoom
                // slows down without quite stopping.
                Intro.Scale += Intro.Scale_Inc;
                Intro.Scale_Inc *= 0.99f;

                Intro.Counter++;
                if (Intro.Counter >= 180)
                {
                    FadeTo(state.Title);
                }
            }

            // A or Start on any of the four pads skips to the title. Start_Pressed is set so the
            // title screen ignores the button until it is released.
            for (int i = 0; i < 4; i++)
            {
                Control = GamePad.GetState((PlayerIndex)i);
                if (Control.Buttons.A == ButtonState.Pressed || Control.Buttons.Start == ButtonState.Pressed)
                {
                    Start_Pressed = true;
                    FadeTo(state.Title);
                }
            }
        }
        /// <summary>
        /// For each window it draws the old image, the first new image faded in by Fade / Fade_Max,
        /// and in stages 3 and 4 the second new image. The frame is drawn last, over all of them.
        /// </summary>
        private void Intro_Draw()
        {
            for (int i = 0; i < Intro.Window.Length; i++)
            {
                spriteBatch.Draw(image_old[i], Intro.Window[i].Position, null, Color.White, 0, new Vector2(image_old[i].Width / 2, image_old[i].Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_new_a[i], Intro.Window[i].Position, null, Color.Lerp(Color.Transparent, Color.White, Intro.Window[i].Fade / Intro.Window[i].Fade_Max), 0, new Vector2(image_new_a[i].Width / 2, image_new_a[i].Height / 2), 1, SpriteEffects.None, 0);
                if (Intro.Stage == 3)
                {
                    spriteBatch.Draw(image_new_b[i], Intro.Window[i].Position, null, Color.Lerp(Color.Transparent, Color.White, Intro.Scale / Intro.Scale_Max), 0, new Vector2(image_new_b[i].Width / 2, image_new_b[i].Height / 2), MathHelper.Lerp(0.5f, 1, Intro.Scale / Intro.Scale_Max), SpriteEffects.None, 0);
                }
                else if (Intro.Stage == 4)
                {
                    spriteBatch.Draw(image_new_b[i], Intro.Window[i].Position, null, Color.White, 0, new Vector2(image_new_b[i].Width / 2, image_new_b[i].Height / 2), Intro.Scale, SpriteEffects.None, 0);
                }                
            }
            spriteBatch.Draw(image_frame, Vector2.Zero, Color.White);
        }
        #endregion
        #region TITLE

        /// <summary>
        /// Runs two modes. The press-start screen waits for any pad's Start to claim control. The
        /// main menu then reads only Primary_Pad. Back and Start must be fully released on all four
        /// pads before a new press counts, so a button still held from the previous screen is
        /// ignored.
        /// </summary>
        private void Title_Nav()
        {
            if (Press_Start)
            {
                if ((GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed
                    || GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed
                    || GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed
                    || GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed) == false)
                {
                    Back_Pressed = false;
                }
                if ((GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed
                    || GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed
                    || GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed
                    || GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed) == false)
                {
                    Start_Pressed = false;
                }
                if (Back_Pressed == false && Start_Pressed == false)
                {
                    // Checks the pads in order and stops at the first one that presses Start. That
                    // pad becomes Primary_Pad, and the sign-in, data and storage flags are cleared
                    // so they are gathered again for this player. Back on any pad exits the game.
                    for (int i = 0; i < 4; i++)
                    {
                        Control = GamePad.GetState((PlayerIndex)i);
                        if (Control.Buttons.Start == ButtonState.Pressed)
                        {
                            Create_Set();
                            Signed_In = false;
                            DataLoaded = false;
                            StorageDeviceSelected = false;
                            Menu_Selection = 0;
                            Press_Start = false;
                            Start_Pressed = true;
                            Primary_Pad = i;
                            MySoundBank.PlayCue("click"); 
                            break;
                        }
                        if (Control.Buttons.Back == ButtonState.Pressed)
                        {
                            Exit();
                        }
                    }
                }
            }
            else if (Signed_In && DataLoaded && storagedevice != null && storagedevice.IsConnected && SaveGameRequested == 0)
            {               
                // The menu is live only when the player is signed in, data is loaded, a storage
                // device is connected and no save is pending.
                Control = GamePad.GetState((PlayerIndex)Primary_Pad);
                // Move_Pressed limits movement to one step per push. It is cleared only when both
                // D-pad directions are released and the stick's Y is exactly zero.
                if (Control.DPad.Down == ButtonState.Released && Control.DPad.Up == ButtonState.Released && Control.ThumbSticks.Left.Y == 0)
                {
                    Move_Pressed = false;
                }
                if (Control.Buttons.A == ButtonState.Released)
                {
                    A_Pressed = false;
                }
                if (Control.DPad.Down == ButtonState.Pressed || Control.ThumbSticks.Left.Y < 0)
                {
                    if (Move_Pressed == false)
                    {
                        Menu_Selection++;

                        // Trial mode has six entries (0 to 5, the last being the purchase entry),
                        // and the full game has five (0 to 4). Moving past the end wraps to 0, and
                        // moving up from 0 wraps to the last entry.
                        if (Guide.IsTrialMode && Menu_Selection == 6 || !Guide.IsTrialMode && Menu_Selection == 5)
                        {
                            Menu_Selection = 0;
                        }

                        MySoundBank.PlayCue("move");
                        Move_Pressed = true;
                    }
                }
                else if (Control.DPad.Up == ButtonState.Pressed || Control.ThumbSticks.Left.Y > 0)
                {
                    if (Move_Pressed == false)
                    {
                        Menu_Selection--;

                        if (Menu_Selection == -1)
                        {
                            if (Guide.IsTrialMode)
                                Menu_Selection = 5;
                            else
                                Menu_Selection = 4;
                        }

                        MySoundBank.PlayCue("move");
                        Move_Pressed = true;
                    }
                }
                else if (Control.Buttons.A == ButtonState.Pressed)
                {
                    if (A_Pressed == false)
                    {
                        if (Menu_Selection == 0)
                        {
                            // A stopped XNA Cue cannot be played again, so fresh voice and title
                            // cues are fetched and held for later use.
                            Voice.Stop(AudioStopOptions.Immediate);
                            Voice = MySoundBank.GetCue("HeadshotZ_Title");
                            Title.Stop(AudioStopOptions.Immediate);
                            Title = MySoundBank.GetCue("title");
                            FadeTo(state.Play);
                        }
                        else if (Menu_Selection == 1)
                        {
                            // Hardcore starts a run at Stage.Level 20, so Init_Level raises it to
                            // 21 and the tutorial cues are skipped. It also starts with 130000
                            // points, 120 fewer seconds and the bite timer at 300. When the mode
                            // is locked, nothing happens but the click.
                            if (Hardcore_Unlocked)
                            {
                                Voice.Stop(AudioStopOptions.Immediate);
                                Voice = MySoundBank.GetCue("HeadshotZ_Title");
                                Stage.Level = 20;
                                Player_Score = 130000;
                                Max_Seconds -= 120;
                                Bite_Timer_Max = 300;
                                Title.Stop(AudioStopOptions.Immediate);
                                Title = MySoundBank.GetCue("title");
                                FadeTo(state.Play);
                            }
                        }
                        else if (Menu_Selection == 2)
                        {
                            FadeTo(state.Highscores);
                        }
                        else if (Menu_Selection == 3)
                        {
                            Voice.Stop(AudioStopOptions.Immediate);
                            Voice = MySoundBank.GetCue("HeadshotZ_Title");
                            FadeTo(state.Sdg);
                        }
                        else if (Menu_Selection == 4)
                        {
                            // Toggles the music between full and zero volume through the Volume
                            // category.
                            if (Music_Is_On)
                            {
                                Music_Is_On = false;
                                Volume.SetVolume(0);
                            }
                            else
                            {
                                Music_Is_On = true;
                                Volume.SetVolume(1);
                            }
                        }
                        else if (Menu_Selection == 5)
                        {
                            // The marketplace opens only when the primary pad's profile is signed
                            // in to LIVE and may purchase content. Otherwise a message box
                            // explains what is required.
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                            {
                                MySoundBank.PlayCue("click");
                                Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                            }
                            else
                            {
                                Error_Call((PlayerIndex)Primary_Pad,
                                    "MESSAGE FOR PLAYER " + (Primary_Pad + 1).ToString(),
                                    "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.",
                                    new List<string>() { "Ok" }, Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.Alert);
                            }
                        }
                        MySoundBank.PlayCue("click");
                        A_Pressed = true;
                    }
                }
                else if (Control.Buttons.Back == ButtonState.Pressed)
                {
                    // Back returns to the press-start screen. Back_Pressed is set so the held
                    // button is not read there as an exit.
                    Press_Start = true;
                    MySoundBank.PlayCue("click");
                    Back_Pressed = true;
                }
            }

            // The background zoom eases toward 0.5 by 1/500 of the remaining gap per update. For
            // example, 1.0 becomes 0.999, then about 0.998.
            Back_Zoom += (0.5f - Back_Zoom) / 500f;
            Pulse += 0.1f;
            if (Pulse >= 360)
            {
                Pulse -= 360;
            }
        }
        /// <summary>
        /// Draws the zoomed stage background and the title art. Then it draws either the pulsing
        /// PRESS START text or the menu, which appears only when the same conditions as the menu
        /// input are met, apart from the storage check. Last comes the Back hint in the
        /// bottom-left.
        /// </summary>
        private void Title_Draw()
        {
            spriteBatch.Draw(image_stage6back, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_stage6back.Width / 2, image_stage6back.Height / 2), Back_Zoom, SpriteEffects.None, 0);
            spriteBatch.Draw(image_title, Vector2.Zero, Color.White);

            // The text scale is 0.75 + sin(Pulse)/20, so it breathes between 0.70 and 0.80.
            if (Press_Start)
                spriteBatch.DrawString(Font, "PRESS START", new Vector2(425, 252 + 40), Color.White, 0, new Vector2(Font.MeasureString("PRESS START").X / 2, Font.MeasureString("0").Y / 2), 0.75f + (float)(Math.Sin(Pulse)) / 20f, SpriteEffects.None, 0);
            else if (Signed_In && DataLoaded && SaveGameRequested == 0)
                Draw_Main_Menu();


            // Back exits from the press-start screen, but from the menu it returns there so
            // another pad can take over. The hint's label follows Press_Start to match.
            spriteBatch.Draw(image_control_back, new Vector2(128, 720 - 72 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);            
            if (Press_Start)
                spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 720 - 72 - image_control_back.Height / 2 + 3), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.7f, SpriteEffects.None, 0);
            else
                spriteBatch.DrawString(Font, "NEW PROFILE", new Vector2(128 + image_control_back.Width + 5, 720 - 72 - image_control_back.Height / 2 + 3), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.7f, SpriteEffects.None, 0);
        }
        #endregion
        #endregion
    }
}
