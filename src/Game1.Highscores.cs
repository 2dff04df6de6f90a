/*
 * Runs two menu screens of the game class, each as an Init, Nav and Draw trio: a high-score table
 * and a carousel of game covers. Highscores_Init turns the Score entries into display strings and
 * per-row name scales, and Highscores_Draw reads those arrays, so Init has to run before drawing
 * whenever Score changes. SDG_Nav reads the primary gamepad on each update and advances the
 * slide-and-zoom state held in SDG (Image, Move_Duration, Move_Amount, Zoom_Timer). SDG_Draw
 * renders from that same state. Both Nav methods share Back_Pressed to debounce the Back button,
 * and both leave through FadeTo(state.Title).
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Linq;
#endregion

namespace Head_Shot_Z
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Highscores section

        #region Init - Sets the score text and name size of each row
        /// <summary>
        /// Highscores_Display and Highscores_Scale are indexed in step with Score, so both arrays
        /// must hold at least Score.Length entries.
        /// </summary>
        private void Highscores_Init()
        {
            for (int i = 0; i < Score.Length; i++)
            {
                // The score is formatted once here rather than on every frame in Highscores_Draw.
                Highscores_Display[i] = Score[i].Score.ToString();

                //Shrinks a long name so it stays inside the 128 margin
                Highscores_Scale[i] = 0.75f;
                // The name is measured at the base row scale of 0.75 to get its on-screen width.
                float width = Font_Large.MeasureString(Score[i].Name).X * Highscores_Scale[i];
                // The name column is right-aligned at x=540 (640-100), and the limit of 412 pixels
                // keeps its left edge at or right of x=128. For example, a name 600 pixels wide at
                // scale 1 measures 450 pixels here, so the scale becomes 0.75*412/450 ≈ 0.687 and
                // the drawn width is exactly 412.
                if (width > (1280 / 2) - 100 - 128)
                    Highscores_Scale[i] *= ((1280 / 2) - 100 - 128) / width;
            }
        }
        #endregion
        #region Nav - Navigation
        /// <summary>
        /// Called each update while the high-score screen is active. It only handles leaving the
        /// screen and easing the background zoom.
        /// </summary>
        private void Highscores_Nav()
        {
            // Polls the pad chosen as primary and stores the result in the shared Control field.
            Control = GamePad.GetState((PlayerIndex)(Primary_Pad));

            //To stop button happening again on one press
            if (!(Control.Buttons.Back == ButtonState.Pressed))
                Back_Pressed = false;
            // A flag clears only once its button is released, so a press that is held down
            // triggers at most one action.
            if (!(Control.Buttons.B == ButtonState.Pressed))
                B_Pressed = false;



            // While SaveGameRequested is non-zero, input cannot leave the screen, and
            // Highscores_Draw hides the Back prompt to match.
            if (SaveGameRequested == 0)
            {
                // Either Back or B leaves the screen, as long as that button's flag is clear.
                if (((Control.Buttons.Back == ButtonState.Pressed) & (Back_Pressed == false)) || ((Control.Buttons.B == ButtonState.Pressed) & (B_Pressed == false)))
                {
                    FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                    // Both flags are set, not just the one for the button pressed, so the other
                    // button cannot fire a second exit on the next frame.
                    Back_Pressed = true;
                    B_Pressed = true;
                }
            }
            // Moves Back_Zoom toward 0.5 by 1/500 of the remaining gap on each call, which gives a
            // slow ease-out. For example, 1.0 becomes 0.999 after one call.
            Back_Zoom = Back_Zoom + ((0.5f - Back_Zoom) / 500);

        }
        #endregion
        #region Draw - Draws highscores
        /// <summary>
        /// Lays out three columns around the screen centre. Names are right-aligned at x=540,
        /// scores are centred at x=640, and levels are left-aligned at x=740. Each text origin uses
        /// half the height of "0" so that text is centred vertically on its row y.
        /// </summary>
        private void Highscores_Draw()
        {
            //Draws background
            spriteBatch.Draw(image_stage5back,
               new Vector2(1280 / 2, 720 / 2),
               null,
               Color.White,
               0.0f,
               new Vector2((image_stage5back.Width / 2), (image_stage5back.Height / 2)),
               Back_Zoom,
               SpriteEffects.None, //sprite option
               0f);

            //Draws Highscores graphic
            spriteBatch.Draw(image_highscores,
                new Vector2(1280 / 2, 72),
                null,
                Color.White,
                0.0f,
                new Vector2((image_highscores.Width / 2), 0),
                1,
                SpriteEffects.None, //sprite option
                0f);

            //Draws the headings
            spriteBatch.DrawString(Font_Large, "NAME", new Vector2((1280 / 2) - 100, 213), new Color(128, 0, 0),
                0f,
                new Vector2(Font_Large.MeasureString("NAME").X, Font_Large.MeasureString("0").Y / 2),
                0.6f,
                SpriteEffects.None,
                0f);

            // Header and rows share x positions and origin rules, so each heading lines up with
            // its column.
            spriteBatch.DrawString(Font_Large, "SCORE", new Vector2(1280 / 2, 213), new Color(128, 0, 0),
                0f,
                new Vector2(Font_Large.MeasureString("SCORE").X / 2, Font_Large.MeasureString("0").Y / 2),
                0.6f,
                SpriteEffects.None,
                0f);

            // An origin x of 0 makes this column grow to the right from x=740.
            spriteBatch.DrawString(Font_Large, "LEVEL", new Vector2((1280 / 2) + 100, 213), new Color(128, 0, 0),
                0f,
                new Vector2(0, Font_Large.MeasureString("0").Y / 2),
                0.6f,
                SpriteEffects.None,
                0f);

            // Rows start at y=255 and step down by 42 pixels. Only the name uses the per-row scale
            // from Highscores_Init; scores and levels stay at 0.75.
            for (int i = 0; i < Score.Length; i++)
            {
                //Draws name
                spriteBatch.DrawString(Font_Large, Score[i].Name, new Vector2((1280 / 2) - 100, (i * 42) + 255), Color.White,
                    0f,
                    new Vector2(Font_Large.MeasureString(Score[i].Name).X,Font_Large.MeasureString("0").Y/2),
                    Highscores_Scale[i],
                    SpriteEffects.None,
                    0f);

                //Draws score
                spriteBatch.DrawString(Font_Large, Highscores_Display[i], new Vector2(1280 / 2, (i * 42) + 255), Color.White,
                    0f,
                    new Vector2(Font_Large.MeasureString(Highscores_Display[i]).X / 2, Font_Large.MeasureString("0").Y / 2),
                    0.75f,
                    SpriteEffects.None,
                    0f);

                //Draws level
                spriteBatch.DrawString(Font_Large, Score[i].Level.ToString(), new Vector2((1280 / 2) + 100, (i * 42) + 255), Color.White,
                    0f,
                    new Vector2(0, Font_Large.MeasureString("0").Y / 2),
                    0.75f,
                    SpriteEffects.None,
                    0f);
            }

            // The icon's right edge sits at x=1152. The "BACK" label is placed 5 pixels to its
            // left, offset by its own width at 0.75 scale so that it ends there.
            if (SaveGameRequested == 0)
            {
                //Draw buttons
                spriteBatch.Draw(image_control_back,
                    new Vector2(1152 - image_control_back.Width, 648 - image_control_back.Height / 2),
                    null,
                    Color.White,
                    0.0f,
                    new Vector2(0, image_control_back.Height / 2),
                    1,
                    SpriteEffects.None, //sprite option
                    0f);

                //Draw words
                spriteBatch.DrawString(Font, "BACK", new Vector2(((1152 - image_control_back.Width) -5) - (Font.MeasureString("BACK").X * 0.75f), (648 - image_control_back.Height / 2)+2), Color.White,
                    0f,
                    new Vector2(0, Font.MeasureString("0").Y / 2),
                    0.75f,
                    SpriteEffects.None,
                    0f);
            }


        }
        #endregion
        #endregion


        #region Games showcase


        #region Init - Initialize screen (Happens once on loading screen)
        /// <summary>
        /// Run once before the carousel is shown. Selection starts on the middle cover, for example
        /// index 2 of 5 covers.
        /// </summary>
        private void SDG_Init()
        {
            //Set layout
            SDG.Image = image_covers.Length / 2;
            // This is integer division of the 1152-pixel strip, which spans x=64 to x=1216 in
            // SDG_Draw, into one slot per cover. Five covers give 230 pixels each.
            SDG.Width = 1152 / image_covers.Length;
            // The thumbnail scale used for the small strip and for placing the arrow in SDG_Draw.
            SDG.Scale = SDG.Width / 1280;
        }
        #endregion
        #region Nav - Navigation
        /// <summary>
        /// Called each update. An unfinished slide is advanced first, then at most one input is
        /// handled through the else-if chain, and last the zoom timer is stepped.
        /// </summary>
        private void SDG_Nav()
        {
            // Reads the primary pad into Control, which is shared with the other Nav methods.
            Control = GamePad.GetState((PlayerIndex)(Primary_Pad));

            //To stop button happening again on one press
            if (!(Control.Buttons.Back == ButtonState.Pressed))
                Back_Pressed = false;
            // The A and B flags live in SDG, but Back uses the shared Back_Pressed flag.
            if (!(Control.Buttons.A == ButtonState.Pressed))
                SDG.A_Pressed = false;
            if (!(Control.Buttons.B == ButtonState.Pressed))
                SDG.B_Pressed = false;

            //Start moving until reach set duration
            if (SDG.Move_Duration > 0)
            {
                //Deduct from set duration
                SDG.Move_Duration -= Math.Abs(SDG.Move_Speed);

                //Move slowly to new level
                SDG.Move_Amount += SDG.Move_Speed;
                
                //Stop when done
                if (SDG.Move_Duration == 0)
                {
                    // The selection changes only when Move_Duration lands on exactly 0. With
                    // Duration_Max 200 and speed 10, for example, that happens after 20 updates,
                    // by which point Move_Amount has reached ±200. That equals the spacing of
                    // covers in SDG_Draw, so the row has shifted by one slot.
                    if (SDG.Move_Speed < 0)
                    {
                        //Move to left
                        SDG.Image++;
                        // A negative speed steps Image forward and wraps past the last cover to 0.
                        if (SDG.Image > image_covers.Length - 1)
                            SDG.Image = 0;
                    }
                    else
                    {
                        //Move to right
                        SDG.Image--;
                        // Any other speed steps Image back and wraps below 0 to the last cover.
                        if (SDG.Image < 0)
                            SDG.Image = image_covers.Length - 1;
                    }

                    // The offset is cleared in the same update that Image changes, so SDG_Draw
                    // sees the new centre at zero offset.
                    SDG.Move_Amount = 0;
                }
            }
            else
                SDG.Move_Amount = 0;

            //Controls
            if (Control.DPad.Left == ButtonState.Pressed)
            {
                //Left
                if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                {
                    // A new slide starts only when fully zoomed out (Zoom_Timer 0) and no slide is
                    // running. Holding the D-pad therefore starts another slide each time the last
                    // one ends.
                    SDG.Move_Duration = SDG.Duration_Max;
                    // Left uses Speed_Dpad and right uses its negation. The sign decides, when the
                    // slide ends, which way Image steps.
                    SDG.Move_Speed = SDG.Speed_Dpad;
                    SDG.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.DPad.Right == ButtonState.Pressed)
            {
                //Right
                if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                {
                    SDG.Move_Duration = SDG.Duration_Max;
                    SDG.Move_Speed = -SDG.Speed_Dpad;
                    SDG.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.ThumbSticks.Left.X != 0)
            {
                //Analog stick
                if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                {
                    // Any non-zero stick X counts as a press, with no dead zone. The stick uses
                    // Speed_LS instead of Speed_Dpad.
                    if (Control.ThumbSticks.Left.X < 0)
                    {
                        SDG.Move_Duration = SDG.Duration_Max;
                        SDG.Move_Speed = SDG.Speed_LS;
                        SDG.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                    if (Control.ThumbSticks.Left.X > 0)
                    {
                        SDG.Move_Duration = SDG.Duration_Max;
                        SDG.Move_Speed = -SDG.Speed_LS;
                        SDG.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                }
            }
            else if (Control.Buttons.Back == ButtonState.Pressed)
            {
                //Exit
                if (Back_Pressed == false)
                {
                    // Back while zoomed and not sliding only starts the zoom-out. Leaving the
                    // screen also needs Zoom_Timer at 0.
                    if (SDG.Move_Duration == 0 && SDG.Is_Zoomed == true)
                    {
                        //Just go back
                        SDG.Is_Zoomed = false;
                    }
                    else if (SDG.Zoom_Timer == 0)
                    {
                        FadeTo(state.Title);
                    }
                    
                    // The click plays on every fresh Back press, including one that does neither
                    // action because a zoom is still winding down.
                    MySoundBank.PlayCue("click");
                    Back_Pressed = true;
                }
            }
            else if (Control.Buttons.A == ButtonState.Pressed)
            {
                //Zoom in
                if ((SDG.Move_Duration == 0) & (SDG.A_Pressed == false))
                {
                    // A toggles the zoom, but only when no slide is running and the button was
                    // released since its last use.
                    if (SDG.Is_Zoomed == false)
                    {
                        //Zooms in
                        SDG.Is_Zoomed = true;
                        // Zooming in restarts Zoom_Timer from 0, so the zoom animation begins
                        // again from the small size.
                        SDG.Zoom_Timer = 0; //If zoomed in before done, reset timer
                    }
                    else
                    {
                        //Zooms out
                        SDG.Is_Zoomed = false;
                    }
                    MySoundBank.PlayCue("click");
                    SDG.A_Pressed = true;
                }
            }
            else if (Control.Buttons.B == ButtonState.Pressed)
            {
                //Zoom out
                if ((SDG.Move_Duration == 0) & (SDG.B_Pressed == false))
                {
                    // B only zooms out. When not zoomed, it neither plays a sound nor sets its
                    // flag.
                    if (SDG.Is_Zoomed == true)
                    {
                        //Zooms out
                        SDG.Is_Zoomed = false;

                        // The flag is set only here, so B_Pressed stays clear while B is held with
                        // no zoom to undo.
                        MySoundBank.PlayCue("click");
                        SDG.B_Pressed = true;
                    }
                }
            }

            //Zoom in or out
            if (SDG.Is_Zoomed)
            {
                // Zoom_Timer climbs to Zoom_Timer_Max while zoomed and falls back to 0 otherwise.
                // It drives the zoom animation in SDG_Draw and blocks sliding until it returns to
                // 0.
                if (SDG.Zoom_Timer < SDG.Zoom_Timer_Max)
                    SDG.Zoom_Timer++;
            }
            else
            {
                // Keeps the timer from going below 0.
                if (SDG.Zoom_Timer > 0)
                    SDG.Zoom_Timer--;
            }

        }
        #endregion
        #region Draw - Draws SDG
        /// <summary>
        /// Draws in layered order. The background, coin and logo come first, then the title bar,
        /// the cover row, the centre cover, the thumbnail strip with its arrow, the prompts, and
        /// last the zoomed cover so it sits on top.
        /// </summary>
        private void SDG_Draw()
        {
            //Arbitrary vars
            int middle_y = 300;
            // The thumbnail strip is centred vertically on this y.
            int middle_y_tag = 154; //Tag along with middle_y, same but smaller

            //Draw back
            spriteBatch.Draw(image_mirovia_back, Vector2.Zero, new Color(255, 255, 255, 255));

            //Draws rotating coin
            spriteBatch.Draw(image_mirovia_coin,
                new Vector2(1280 / 2, 467),
                null,
                Color.White,
                MathHelper.ToRadians(Coin),
                new Vector2((image_mirovia_coin.Width / 2), (image_mirovia_coin.Height / 2)),
                1.0f,
                SpriteEffects.None, //sprite option
                0f);

            //Draws logo
            spriteBatch.Draw(image_mirovia_logo,
                new Vector2(1280 / 2, 467),
                null,
                Color.White,
                0.0f,
                new Vector2((image_mirovia_logo.Width / 2), (image_mirovia_logo.Height / 2)),
                1.0f,
                SpriteEffects.None, //sprite option
                0f);

            //Draw white bar
            spriteBatch.Draw(image_mirovia_bar, new Vector2(1280 / 2 - image_mirovia_bar.Width / 2, 72), Color.White);

            //Draws title
            spriteBatch.DrawString(Font, Titles[SDG.Image], new Vector2(1280 / 2, 72 + (image_mirovia_bar.Height / 2) + 2), Color.White,
            0f,
            new Vector2(Font.MeasureString(Titles[SDG.Image]).X / 2, Font.MeasureString("0").Y / 2),
            1.0f,
            SpriteEffects.None,
            0f);

            //Draw images
            for (int i = 0; i < image_covers.Length; i++)
            {
                // Each cover's x is 640 + (i - Image) * Duration_Max + Move_Amount. Its base scale
                // is 0.25 minus 0.0001 per pixel of distance from the centre, so a cover 200
                // pixels away draws at 0.23. During a slide, the selected cover and the neighbour
                // it moves toward blend between that scale and 0.3 using t = Move_Duration /
                // Duration_Max, which falls from 1 to 0.
                if (SDG.Move_Duration > 0)
                {
                    //Special stuff for moving
                    if (i == SDG.Image)
                    {
                        //Incoming image
                        spriteBatch.Draw(image_covers[i],new Vector2(0, 0) + new Vector2((1280 / 2) + (i*SDG.Duration_Max) - (SDG.Image*SDG.Duration_Max) + SDG.Move_Amount, middle_y),
                            null,
                            Color.White,
                            0.0f,
                            new Vector2((image_covers[i].Width / 2), (image_covers[i].Height / 2)),
                            MathHelper.Lerp(0.25f - (0.0001f * Math.Abs(1280 / 2 + i* SDG.Duration_Max - SDG.Image* SDG.Duration_Max + SDG.Move_Amount - 1280/2)), 0.3f, SDG.Move_Duration / (float)SDG.Duration_Max),
                            SpriteEffects.None, //sprite option
                            0f);
                    }
                    else if (SDG.Move_Amount < 0 && i == SDG.Image + 1)
                    {
                        //Right image when going to left
                        spriteBatch.Draw(image_covers[i], new Vector2(0, 0) + new Vector2((1280 / 2) + (i * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, middle_y),
                           null,
                           Color.White,
                           0.0f,
                           new Vector2((image_covers[i].Width / 2), (image_covers[i].Height / 2)),
                           MathHelper.Lerp(0.3f, 0.25f - (0.0001f * Math.Abs(1280 / 2 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 1280/2)), SDG.Move_Duration / (float)SDG.Duration_Max),
                           SpriteEffects.None, //sprite option
                           0f);
                    }
                    else if (SDG.Move_Amount > 0 && i == SDG.Image - 1)
                    {
                        //Left image when going to right
                        spriteBatch.Draw(image_covers[i], new Vector2(0, 0) + new Vector2((1280 / 2) + (i * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, middle_y),
                           null,
                           Color.White,
                           0.0f,
                           new Vector2((image_covers[i].Width / 2), (image_covers[i].Height / 2)),
                           MathHelper.Lerp(0.3f, 0.25f - (0.0001f * Math.Abs(1280 / 2 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 1280/2)), SDG.Move_Duration / (float)SDG.Duration_Max),
                           SpriteEffects.None, //sprite option
                           0f);
                    }
                    else
                    {
                        //Standard drawing
                        spriteBatch.Draw(image_covers[i], new Vector2(0, 0) + new Vector2((1280 / 2) + (i * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, middle_y),
                            null,
                            Color.White,
                            0.0f,
                            new Vector2((image_covers[i].Width / 2), (image_covers[i].Height / 2)),
                            0.25f - (0.0001f * Math.Abs(1280 / 2 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 1280/2)),
                            SpriteEffects.None, //sprite option
                            0f);
                    }
                }
                else
                {
                    //Standard drawing
                    spriteBatch.Draw(image_covers[i], new Vector2(0, 0) + new Vector2((1280 / 2) + (i * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, middle_y),
                        null,
                        Color.White,
                        0.0f,
                        new Vector2((image_covers[i].Width / 2), (image_covers[i].Height / 2)),
                        0.25f - (0.0001f * Math.Abs(1280 / 2 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 1280/2)),
                        SpriteEffects.None, //sprite option
                        0f);
                }
            }

            //Draw big (and above EVERYTHING THAT'S GOING ON)
            if (SDG.Move_Duration == 0)
            {
                //Standard drawing
                spriteBatch.Draw(image_covers[SDG.Image], new Vector2(1280 / 2, middle_y),
                    null,
                    Color.White,
                    0.0f,
                    new Vector2((image_covers[SDG.Image].Width / 2), (image_covers[SDG.Image].Height / 2)),
                    0.3f,
                    SpriteEffects.None, //sprite option
                    0f);
            }
            else
            {
                //Incoming image is the big one
                int i;

                // Picks the cover that will become selected when this slide ends: the next index
                // for negative speed, otherwise the previous one.
                if (SDG.Move_Speed < 0) i = SDG.Image + 1;
                else i = SDG.Image - 1;
                // The unwrapped index fixes the position, so the incoming cover slides in from
                // just past the end of the row even when its texture index wraps.
                int place = i; //Position before wrapping

                // Wraps only the texture index. For example, with 5 covers, Image 4 and negative
                // speed give place 5 but texture 0.
                if (i < 0) i = image_covers.Length - 1;
                if (i > image_covers.Length - 1) i = 0;

                // The scale starts at 0.3 while Move_Duration is full and moves toward the
                // distance-based scale as Move_Duration runs out.
                spriteBatch.Draw(image_covers[i], new Vector2(0, 0) + new Vector2((1280 / 2) + (place * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, middle_y),
                    null,
                    Color.White,
                    0.0f,
                    new Vector2((image_covers[i].Width / 2), (image_covers[i].Height / 2)),
                    MathHelper.Lerp(0.3f, 0.25f - (0.0001f * Math.Abs(1280 / 2 + place * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 1280/2)), SDG.Move_Duration / (float)SDG.Duration_Max),
                    SpriteEffects.None, //sprite option
                    0f);
            }

            //Draw small
            for (int i = 0; i < image_covers.Length; i++)
            {
                // Each thumbnail's left edge is at 64 + i * Width and its vertical centre at
                // y=154. The arrow below uses cover 0's size to find the middle of the selected
                // slot and its bottom edge, and hangs beneath it from a top-centre origin.
                spriteBatch.Draw(image_covers[i], new Vector2((0 + (i*SDG.Width)) + 64, middle_y_tag),
                    null,
                    Color.White,
                    0.0f,
                    new Vector2((0), (image_covers[i].Height / 2)),
                    SDG.Scale,
                    SpriteEffects.None, //sprite option
                    0f);
            }

            //Draw arrow
            spriteBatch.Draw(image_mirovia_arrow,new Vector2((64 + (image_covers[0].Width / 2 * SDG.Scale)) + (SDG.Image * SDG.Width), ((middle_y_tag + (image_covers[0].Height/2*SDG.Scale)))),
                null,
                Color.LightGreen,
                0.0f,
                new Vector2((image_mirovia_arrow.Width / 2), (0)),
                1,
                SpriteEffects.None, //sprite option
                0f);

            //Draw controls
            spriteBatch.Draw(image_mirovia_controls, new Vector2(1280/2, 648 - image_mirovia_controls.Height),
                null,
                Color.White,
                0.0f,
                new Vector2((image_mirovia_controls.Width / 2), (0)),
                1,
                SpriteEffects.None, //sprite option
                0f);

            //Draw back button
            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - image_control_back.Height / 2),
                null,
                Color.White,
                0.0f,
                new Vector2(0, image_control_back.Height / 2),
                1,
                SpriteEffects.None, //sprite option
                0f);
            // The label sits 5 pixels right of the Back icon, which is at x=128 on this screen
            // rather than at the right edge as on the high-score screen. Below, while Zoom_Timer
            // is above 0, the selected cover is drawn last. It moves from (640,300) to the screen
            // centre and grows from 0.3 to full size in proportion to Zoom_Timer / Zoom_Timer_Max.
            spriteBatch.DrawString(Font, "BACK", new Vector2((128)+image_control_back.Width+5, (648 - image_control_back.Height / 2) + 2), Color.White,
            0f,
            new Vector2(0, Font.MeasureString("0").Y / 2),
            0.75f,
            SpriteEffects.None,
            0f);

            //Draw zoomed
            if (SDG.Zoom_Timer > 0)
                spriteBatch.Draw(image_covers[SDG.Image],Vector2.Lerp(new Vector2(1280/2, middle_y),new Vector2(1280/2,720/2), SDG.Zoom_Timer / SDG.Zoom_Timer_Max),
                    null,
                    Color.White,
                    0.0f,
                    new Vector2((image_covers[SDG.Image].Width / 2), (image_covers[SDG.Image].Height / 2)),
                    MathHelper.Lerp(0.3f, 1f, SDG.Zoom_Timer / SDG.Zoom_Timer_Max),
                    SpriteEffects.None, //sprite option
                    0f);
        }
        #endregion


        #endregion
    }
}
