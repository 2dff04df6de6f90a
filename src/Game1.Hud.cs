/*
 * Draws and animates the in-game tally of humans and zombies, maps a point to the screen, pads the
 * score for display, and draws the end-of-level results screen. Man_Zom_Move advances state each
 * frame: it eases each entry's X toward Target_X, counts down Shot_Counter on shot entries, and
 * removes an entry once its counter runs out. Man_Zom_Draw reads that same Shot_Counter to slide
 * and fade shot icons, so the two methods share the Humans and Zombies2 lists. EndLevel_Draw
 * reveals rows cumulatively as Endlevel.Stage rises, and Endlevel.Counter and the Wait values
 * drive its slides and fades. The draw methods call spriteBatch.Draw, so XNA requires them to run
 * between spriteBatch.Begin and End.
 */
#region Program
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Head_Shot_Z
{
    public partial class Game1 : Game
    {

        #region Objects

        #region Classes
        #region Game
        /// <summary>
        /// Draws the tally only while neither Win nor Lose is set, so it vanishes as soon as the
        /// end-level screen takes over. Humans use plain white icons and zombies green ones, all on
        /// one row at half scale.
        /// </summary>
        void Man_Zom_Draw()
        {
            if (!Win && !Lose)
            {
                spriteBatch.DrawString(Font, "ACCEPTABLE LOSSES", new Vector2(128, 72), Color.White, 0, Vector2.Zero, 0.7f, 0, 0);
                // Right-aligns the label to x = 1152 by subtracting its measured width at the same
                // 0.7 scale it is drawn with. 1152 is 1280 - 128, mirroring the left label's
                // 128-pixel margin.
                spriteBatch.DrawString(Font, "ZOMBIES REMAINING", new Vector2(1152 - Font.MeasureString("ZOMBIES REMAINING").X * 0.7f, 72), Color.White, 0, Vector2.Zero, 0.7f, 0, 0);
                for(int M = 0; M < Humans.Count; M++)
                {
                    if (Humans[M].Is_Shot)
                    {
                        // The shot animation is driven by t = Shot_Counter / Shot_Counter_Max. At
                        // t = 1 the icon sits on the normal row at full alpha. At t = 0 it is 50
                        // pixels lower and fully transparent, so the countdown in Man_Zom_Move
                        // makes it sink and fade.
                        spriteBatch.Draw(image_innocent, new Vector2(Humans[M].X, MathHelper.Lerp(72 + image_innocent.Height / 2 * 0.5f + 25 + 50, 72 + image_innocent.Height / 2 * 0.5f + 25, Humans[M].Shot_Counter / Humans[M].Shot_Counter_Max)), null, new Color(255, 255, 255, (int)MathHelper.Lerp(0, 255, Humans[M].Shot_Counter / Humans[M].Shot_Counter_Max)), 0, new Vector2(image_innocent.Width / 2, image_innocent.Height / 2), 0.5f, 0, 0);
                        // The X overlay uses the same position and alpha expressions as the icon
                        // beneath it, so both move and fade together. Its origin is its own
                        // centre, so it stays centred on the icon.
                        spriteBatch.Draw(image_X, new Vector2(Humans[M].X, MathHelper.Lerp(72 + image_innocent.Height / 2 * 0.5f + 25 + 50, 72 + image_innocent.Height / 2 * 0.5f + 25, Humans[M].Shot_Counter / Humans[M].Shot_Counter_Max)), null, new Color(255, 255, 255, (int)MathHelper.Lerp(0, 255, Humans[M].Shot_Counter / Humans[M].Shot_Counter_Max)), 0, new Vector2(image_X.Width / 2, image_X.Height / 2), 0.5f, 0, 0);
                    }
                    else
                    {
                        // The row's Y is 72 plus half the icon height at 0.5 scale, plus 25,
                        // placing the icons just below the labels drawn at y = 72.
                        spriteBatch.Draw(image_innocent, new Vector2(Humans[M].X, 72 + image_innocent.Height / 2 * 0.5f + 25), null, Color.White, 0, new Vector2(image_innocent.Width / 2, image_innocent.Height / 2), 0.5f, 0, 0);
                    }
                }
                for (int Z = 0; Z < Zombies2.Count; Z++)
                {
                    if (Zombies2[Z].Is_Shot)
                    {
                        // Shot zombies reuse the human icon tinted dark green (0, 128, 0), while
                        // the X overlay stays white.
                        spriteBatch.Draw(image_innocent, new Vector2(Zombies2[Z].X, MathHelper.Lerp(72 + image_innocent.Height / 2 * 0.5f + 25 + 50, 72 + image_innocent.Height / 2 * 0.5f + 25, Zombies2[Z].Shot_Counter / Zombies2[Z].Shot_Counter_Max)), null, new Color(0, 128, 0, (int)MathHelper.Lerp(0, 255, Zombies2[Z].Shot_Counter / Zombies2[Z].Shot_Counter_Max)), 0, new Vector2(image_innocent.Width / 2, image_innocent.Height / 2), 0.5f, 0, 0);
                        spriteBatch.Draw(image_X, new Vector2(Zombies2[Z].X, MathHelper.Lerp(72 + image_innocent.Height / 2 * 0.5f + 25 + 50, 72 + image_innocent.Height / 2 * 0.5f + 25, Zombies2[Z].Shot_Counter / Zombies2[Z].Shot_Counter_Max)), null, new Color(255, 255, 255, (int)MathHelper.Lerp(0, 255, Zombies2[Z].Shot_Counter / Zombies2[Z].Shot_Counter_Max)), 0, new Vector2(image_X.Width / 2, image_X.Height / 2), 0.5f, 0, 0);
                    }
                    else
                    {
                        // A zombie that has not been shot uses Color.Green, which distinguishes it
                        // from the white human icons on the same row.
                        spriteBatch.Draw(image_innocent, new Vector2(Zombies2[Z].X, 72 + image_innocent.Height / 2 * 0.5f + 25), null, Color.Green, 0, new Vector2(image_innocent.Width / 2, image_innocent.Height / 2), 0.5f, 0, 0);
                    }
                }
            }
        }
        void Man_Zom_Move()
        {
            for (int M = 0; M < Humans.Count; M++)
            {
                // Each call closes one fiftieth of the remaining gap, giving an ease-out. For
                // example, X = 100 with Target_X = 300 moves by 4 to 104, and the step shrinks as
                // X nears the target.
                Humans[M].X += (Humans[M].Target_X - Humans[M].X) / 50;
                if (Humans[M].Is_Shot)
                {
                    Humans[M].Shot_Counter--;
                    if (Humans[M].Shot_Counter <= 0)
                    {
                        // Removal happens only after the counter reaches zero, so the draw
                        // animation finishes first. Stepping M back one makes the loop revisit the
                        // entry that shifted into this index, which would otherwise be skipped.
                        Humans.RemoveAt(M);
                        M--;
                    }
                }
            }
            for (int Z = 0; Z < Zombies2.Count; Z++)
            {
                Zombies2[Z].X += (Zombies2[Z].Target_X - Zombies2[Z].X) / 50;
                if (Zombies2[Z].Is_Shot)
                {
                    Zombies2[Z].Shot_Counter--;
                    if (Zombies2[Z].Shot_Counter <= 0)
                    {
                        // Same countdown and removal as for Humans. Z is decremented so the next
                        // zombie is not skipped.
                        Zombies2.RemoveAt(Z);
                        Z--;
                    }
                }
            }
        }
        Vector2 Find_Point(Vector2 position)
        {
            // The result is the screen centre (640, 360) plus move_to scaled by the distance from
            // position to (1280, 720) and by Scale_Min. For example, position (1280, 720) gives
            // dist 0, so the result is the centre whatever move_to holds.
            Vector2 move_to = MyMath.PointTo(new Vector2(1280, 720), position);
            float dist = (new Vector2(1280, 720) - position).Length();
            return new Vector2(640, 360) + move_to * dist * Scale_Min;
        }
        
        void Update_Player_Score()
        {
            // Builds a seven-character, zero-padded string. For Player_Score = 345, len is 3, the
            // last three zeros are removed leaving "0000", and appending gives "0000345".
            string str = Player_Score.ToString();
            int len = str.Length;
            Show_Score = "0000000";
            // Remove starts at 7 - len, so a score longer than seven digits gives a negative start
            // index, and string.Remove throws ArgumentOutOfRangeException.
            Show_Score = Show_Score.Remove(Show_Score.Length - len, len);
            Show_Score += str;
        }
        #endregion

        #region End Level
        void EndLevel_Draw()
        {
            // The full-screen black overlay starts at alpha 200 when Endlevel.Counter is 0 and
            // reaches alpha 0 when Counter equals Counter_Max. Most of the elements below use the
            // same ratio, so they leave the screen together as the overlay clears.
            spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, (int)MathHelper.Lerp(200, 0, Endlevel.Counter / Endlevel.Counter_Max)));
            if (Win)
            {
                // As the ratio goes from 0 to 1, the results banner grows from scale 1 to 2 while
                // fading out.
                spriteBatch.Draw(image_results, new Vector2(640, 150), null, new Color(255, 255, 255, (int)MathHelper.Lerp(255, 0, Endlevel.Counter / Endlevel.Counter_Max)), 0, new Vector2(image_results.Width / 2, image_results.Height / 2), MathHelper.Lerp(1, 2, Endlevel.Counter / Endlevel.Counter_Max), 0, 0);
                // The score panel slides from y = 325 up until its centre sits half its height
                // above the top edge, which is just off screen. The SCORE label and value below
                // use matching end points (-35 and +3) so they stay aligned on the panel while it
                // moves.
                spriteBatch.Draw(image_score, new Vector2(640, MathHelper.Lerp(325, -image_score.Height / 2, Endlevel.Counter / Endlevel.Counter_Max)), null, Color.White, 0, new Vector2(image_score.Width / 2, image_score.Height / 2), 1, 0, 0);
                spriteBatch.DrawString(Font, "LEVEL" + Stage.Level, new Vector2(640, 195), new Color(175, 175, 175, (int)MathHelper.Lerp(255, 0, Endlevel.Counter / Endlevel.Counter_Max)), 0, new Vector2(Font.MeasureString("LEVEL" + Stage.Level).X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Counter / Endlevel.Counter_Max), 0, 0);//Level
                spriteBatch.DrawString(Font, "SCORE", new Vector2(640, MathHelper.Lerp(290, -image_score.Height / 2 - 35, Endlevel.Counter / Endlevel.Counter_Max)), Color.White, 0, new Vector2(Font.MeasureString("SCORE").X / 2, Font.MeasureString("0").Y / 2), 1, 0, 0);
                spriteBatch.DrawString(Font, Player_Score.ToString(), new Vector2(640, MathHelper.Lerp(328, -image_score.Height / 2 + 3, Endlevel.Counter / Endlevel.Counter_Max)), Color.Red, 0, new Vector2(Font.MeasureString(Player_Score.ToString()).X / 2, Font.MeasureString("0").Y / 2), 1, 0, 0);
                // One icon is drawn per unused allowed casualty, i.e. Casualties_Max - Casualties
                // icons.
                for (int S = 0; S < Casualties_Max - Casualties; S++)
                {
                    // The row is centred on x = 640. With 3 icons 40 pixels wide, the first is at
                    // 640 - (120 - 40) / 2 = 600, then 640 and 680. As the ratio rises, the row
                    // slides down past the bottom edge.
                    spriteBatch.Draw(image_innocent, new Vector2(640 - ((Casualties_Max - Casualties) * image_innocent.Width - image_innocent.Width) / 2 + S * image_innocent.Width, MathHelper.Lerp(387, (720 + image_innocent.Height / 2), Endlevel.Counter / Endlevel.Counter_Max)), null, Color.White, 0, new Vector2(image_innocent.Width / 2, image_innocent.Height / 2), 1, 0, 0);
                }
                // The label is drawn only when at least one icon is shown, 36 pixels under the
                // row, and it slides with the row.
                if (Casualties < Casualties_Max)
                {
                    spriteBatch.DrawString(Font, "ACCEPTABLE LOSSES", new Vector2(640, MathHelper.Lerp(387 + 36, (720 + image_innocent.Height / 2 + 36), Endlevel.Counter / Endlevel.Counter_Max)), Color.White, 0, new Vector2(Font.MeasureString("ACCEPTABLE LOSSES").X / 2, 0), 1, 0, 0);
                }
                // The bonus sits just right of the score panel at a fixed y = 328. It is shown
                // only for stages 2 to 8, so it does not follow the panel's slide.
                if (Endlevel.Stage >= 2 && Endlevel.Stage <= 8)
                {
                    spriteBatch.DrawString(Font, "+" + Endlevel.Bonus, new Vector2(640 + image_score.Width / 2 + 5, 328), Color.Yellow, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, 0, 0);
                }
                // From stage 3 each stage adds a bar row 54 pixels lower than the last, and
                // earlier rows stay on screen. Each row has its own Wait value: Wait = 0 draws it
                // opaque at scale 1, and Wait = 15 draws it at alpha 5 and double size.
                if (Endlevel.Stage >= 3)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 379), null, new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait2 / 15)), 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), MathHelper.Lerp(1, 2, Endlevel.Wait2 / 15), 0, 0);
                    spriteBatch.DrawString(Font, "STAGE ACCURACY " + Accuracy.Round + "%", new Vector2(640, 382), new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait2 / 15)), 0, new Vector2(Font.MeasureString("STAGE ACCURACY " + Accuracy.Round + "%").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait2 / 15), 0, 0);
                    // The displayed bonus is twice the stage accuracy, right-aligned to the same x
                    // = 1152 margin as the HUD.
                    spriteBatch.DrawString(Font, "+" + Accuracy.Round * 2, new Vector2(1152 - Font.MeasureString("+" + Accuracy.Round * 2).X, 382), new Color(255, 0, 0, (int)MathHelper.Lerp(255, 5, Endlevel.Wait2 / 15)), 0, new Vector2(0, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait2 / 15), 0, 0);
                }
                if (Endlevel.Stage >= 4)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 379 + 54), null, new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait3 / 15)), 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), MathHelper.Lerp(1, 2, Endlevel.Wait3 / 15), 0, 0);
                    // The second row shows overall accuracy with a bonus of Accuracy.Total * 2,
                    // timed by Wait3.
                    spriteBatch.DrawString(Font, "OVERALL ACCURACY " + Accuracy.Total + "%", new Vector2(640, 382 + 54), new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait3 / 15)), 0, new Vector2(Font.MeasureString("OVERALL ACCURACY " + Accuracy.Total + "%").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait3 / 15), 0, 0);
                    spriteBatch.DrawString(Font, "+" + Accuracy.Total * 2, new Vector2(1152 - Font.MeasureString("+" + Accuracy.Total * 2).X, 382 + 54), new Color(255, 0, 0, (int)MathHelper.Lerp(255, 5, Endlevel.Wait3 / 15)), 0, new Vector2(0, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait3 / 15), 0, 0);
                }
                if (Endlevel.Stage >= 5)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 379 + 108), null, new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait4 / 15)), 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), MathHelper.Lerp(1, 2, Endlevel.Wait4 / 15), 0, 0);
                    // The third row, timed by Wait4, depends on Accuracy.Casualties. Zero shows
                    // the achievement with a +4000 figure; any other count shows a grey FAILED
                    // line with no bonus.
                    if (Accuracy.Casualties == 0)
                    {
                        // The text is white for the first half of the Accuracy.Flash cycle and
                        // yellow for the second, so it blinks while Flash cycles.
                        if (Accuracy.Flash < Accuracy.Flash_Max / 2)
                        {
                            spriteBatch.DrawString(Font, "ZERO HUMAN CASUALTIES", new Vector2(640, 382 + 108), new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait4 / 15)), 0, new Vector2(Font.MeasureString("ZERO HUMAN CASUALTIES").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait4 / 15), 0, 0);
                        }
                        else
                        {
                            spriteBatch.DrawString(Font, "ZERO HUMAN CASUALTIES", new Vector2(640, 382 + 108), new Color(255, 255, 0, (int)MathHelper.Lerp(255, 5, Endlevel.Wait4 / 15)), 0, new Vector2(Font.MeasureString("ZERO HUMAN CASUALTIES").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait4 / 15), 0, 0);
                        }
                        spriteBatch.DrawString(Font, "+" + 4000, new Vector2(1152 - Font.MeasureString("+" + 4000).X, 382 + 108), new Color(255, 0, 0, (int)MathHelper.Lerp(255, 5, Endlevel.Wait4 / 15)), 0, new Vector2(0, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait4 / 15), 0, 0);
                    }
                    else
                    {
                        spriteBatch.DrawString(Font, "ZERO HUMAN CASUALTIES FAILED", new Vector2(640, 382 + 108), new Color(128, 128, 128, (int)MathHelper.Lerp(255, 5, Endlevel.Wait4 / 15)), 0, new Vector2(Font.MeasureString("ZERO HUMAN CASUALTIES FAILED").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait4 / 15), 0, 0);
                    }
                }
                if (Endlevel.Stage >= 6)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 379 + 108 + 54), null, new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait5 / 15)), 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), MathHelper.Lerp(1, 2, Endlevel.Wait5 / 15), 0, 0);
                    // The fourth row, timed by Wait5, shows +2000 only when the stage accuracy is
                    // exactly 100. Otherwise it shows a grey FAILED line.
                    if (Accuracy.Round == 100)
                    {
                        if (Accuracy.Flash < Accuracy.Flash_Max / 2)
                        {
                            spriteBatch.DrawString(Font, "PERFECT ACCURACY", new Vector2(640, 382 + 108 + 54), new Color(255, 255, 255, (int)MathHelper.Lerp(255, 5, Endlevel.Wait5 / 15)), 0, new Vector2(Font.MeasureString("PERFECT ACCURACY").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait5 / 15), 0, 0);
                        }
                        else
                        {
                            spriteBatch.DrawString(Font, "PERFECT ACCURACY", new Vector2(640, 382 + 108 + 54), new Color(255, 255, 0, (int)MathHelper.Lerp(255, 5, Endlevel.Wait5 / 15)), 0, new Vector2(Font.MeasureString("PERFECT ACCURACY").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait5 / 15), 0, 0);
                        }
                        spriteBatch.DrawString(Font, "+" + 2000, new Vector2(1152 - Font.MeasureString("+" + 2000).X, 382 + 108 + 54), new Color(255, 0, 0, (int)MathHelper.Lerp(255, 5, Endlevel.Wait5 / 15)), 0, new Vector2(0, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait5 / 15), 0, 0);
                    }
                    else
                    {
                        spriteBatch.DrawString(Font, "PERFECT ACCURACY FAILED", new Vector2(640, 382 + 108 + 54), new Color(128, 128, 128, (int)MathHelper.Lerp(255, 5, Endlevel.Wait5 / 15)), 0, new Vector2(Font.MeasureString("PERFECT ACCURACY FAILED").X / 2, Font.MeasureString("0").Y / 2), MathHelper.Lerp(1, 2, Endlevel.Wait5 / 15), 0, 0);
                    }
                }
            }
            else
            {
                // On a loss only the score panel and GAME OVER are shown, centred at y = 360
                // instead of 325. They use the same Counter ratio, with the panel leaving through
                // the top and GAME OVER through the bottom.
                spriteBatch.Draw(image_score, new Vector2(640, MathHelper.Lerp(360, -image_score.Height / 2, Endlevel.Counter / Endlevel.Counter_Max)), null, Color.White, 0, new Vector2(image_score.Width / 2, image_score.Height / 2), 1, 0, 0);
                spriteBatch.DrawString(Font, "SCORE", new Vector2(640, MathHelper.Lerp(325, -image_score.Height / 2 - 35, Endlevel.Counter / Endlevel.Counter_Max)), Color.White, 0, new Vector2(Font.MeasureString("SCORE").X / 2, Font.MeasureString("0").Y / 2), 1, 0, 0);
                spriteBatch.DrawString(Font, Player_Score.ToString(), new Vector2(640, MathHelper.Lerp(363, -image_score.Height / 2 + 3, Endlevel.Counter / Endlevel.Counter_Max)), Color.White, 0, new Vector2(Font.MeasureString(Player_Score.ToString()).X / 2, Font.MeasureString("0").Y / 2), 1, 0, 0);
                spriteBatch.DrawString(Font, "GAME OVER", new Vector2(640, MathHelper.Lerp(360 + 35 + 6, ((720 + Font.MeasureString("0").Y / 2)), Endlevel.Counter / Endlevel.Counter_Max)), Color.Red, 0, new Vector2(Font.MeasureString("GAME OVER").X / 2, Font.MeasureString("0").Y / 2), 1, 0, 0);
            }
            // The control prompt is drawn for both win and loss once Stage reaches 9. Because it
            // is positioned by its centre, 648 - Height / 2 puts its bottom edge at y = 648.
            if (Endlevel.Stage == 9)
            {
                spriteBatch.Draw(image_control_a, new Vector2(640, 648 - image_control_a.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, 0, 0);
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
