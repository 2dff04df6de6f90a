/*
 * Builds, advances and draws one level of a crowd in which hidden zombies bite walkers on their
 * own walkway while the player aims through a zoomed scope. Crowd_Create fills the Person list,
 * picks which people are zombies, and lays out the Humans and Zombies2 tally icons. Person_Move
 * runs each frame over that list: it walks people along walkways, runs the bite cycle that turns
 * victims into zombies and can end the level, and sets Scope.Target to whoever is under the
 * crosshair. Play_Draw then renders the stage layers zoomed around the scope, the crowd, the scope
 * mask and reload bar, or the pause screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Head_Shot_Z
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Draws the live scene in back-to-front order when not paused, otherwise the pause screen,
        /// unless the system guide has paused the game.
        /// </summary>
        private void Play_Draw()
        {
            if (!Pause)
            {
                // Each stage layer is drawn at Scope.Position with its origin offset by the
                // scope's distance from the view corner, times the zoom factor. So the texture
                // magnifies around the crosshair rather than the screen corner. The back layer
                // uses Scale_Factor2 and Scale2, while the other layers share Scale_Factor and
                // Scale.
                if (Level != 9) spriteBatch.Draw(Stage.Image_Back, Scope.Position, null, Color.White, 0, (Scope.Position - (Stage.Position - new Vector2(1280, 720) / Scale_Factor2)) * Scale_Factor2, Scale2, SpriteEffects.None, 0);
                if (Level == 6) spriteBatch.Draw(image_stage2extra, Scope.Position, null, Color.White, 0, (Scope.Position - (Stage.Position - new Vector2(1280, 720) / Scale_Factor)) * Scale_Factor, Scale, SpriteEffects.None, 0);
                if (Level == 7) spriteBatch.Draw(image_stage4extra, Scope.Position, null, Color.White, 0, (Scope.Position - (Stage.Position - new Vector2(1280, 720) / Scale_Factor)) * Scale_Factor, Scale, SpriteEffects.None, 0);
                if (Level == 5) spriteBatch.Draw(image_stage10extra, Scope.Position, null, Color.White, 0, (Scope.Position - (Stage.Position - new Vector2(1280, 720) / Scale_Factor)) * Scale_Factor, Scale, SpriteEffects.None, 0);
                Person_Draw();
                Blood_Draw();
                Car_Draw();
                if (Level != 9 && Level != 10) spriteBatch.Draw(Stage.Image_Front, Scope.Position, null, Color.White, 0, (Scope.Position - (Stage.Position - new Vector2(1280, 720) / Scale_Factor)) * Scale_Factor, Scale, SpriteEffects.None, 0);
                if (Level == 9) spriteBatch.Draw(Stage.Image_Back, Scope.Position, null, Color.White, 0, (Scope.Position - (Stage.Position - new Vector2(1280, 720) / Scale_Factor2)) * Scale_Factor2, Scale2, SpriteEffects.None, 0);
                // Outside slow motion, the scope opens when the left trigger is at 0. In slow
                // motion, while Slow_Mo > 0, a bullet is drawn instead, lerped by
                // Slow_Mo/Slow_Mo_Max. At the maximum it sits at y = 648 minus half its height and
                // is full size. At 0 it reaches the scope centre at scale 0.25, so halfway gives
                // scale 0.625.
                if (!Slow_Mo_On)
                {
                    if (Control.Triggers.Left == 0)
                        spriteBatch.Draw(image_scope_open, Scope.Position, null, Color.White, 0, new Vector2(image_scope_open.Width / 2, image_scope_open.Height / 2), 1, SpriteEffects.None, 0);
                    else
                    {
                        spriteBatch.Draw(image_scope, Scope.Position, null, Color.White, 0, new Vector2(image_scope.Width / 2, image_scope.Height / 2), 1, SpriteEffects.None, 0);
                        // Four black boxes cover everything outside the square of half-size
                        // Scope.Width around the scope: left, top, right, then bottom. Each
                        // extends 25 px past the 1280x720 screen so no edge shows.
                        spriteBatch.Draw(image_box, new Rectangle(-25, -25, (int)(Scope.Position.X - Scope.Width + 25), 770), Color.Black);
                        spriteBatch.Draw(image_box, new Rectangle(-25, -25, 1280 + 25 * 2, (int)(Scope.Position.Y - Scope.Width + 25)), Color.Black);
                        spriteBatch.Draw(image_box, new Rectangle((int)(Scope.Position.X + Scope.Width), -25, (int)(1280 - (Scope.Position.X + Scope.Width) + 25), 770), Color.Black);
                        spriteBatch.Draw(image_box, new Rectangle(-25, (int)(Scope.Position.Y + Scope.Width), 1280 + 25 * 2, (int)(720 - (Scope.Position.Y + Scope.Width) + 25)), Color.Black);
                    }
                }
                else if (Slow_Mo > 0) spriteBatch.Draw(image_bullet, Vector2.Lerp(Scope.Position, new Vector2(Scope.Position.X, 648 - image_bullet.Height / 2), Slow_Mo / Slow_Mo_Max), null, Color.White, MathHelper.ToRadians(Bullet_Rotation), new Vector2(image_bullet.Width / 2, image_bullet.Height / 2), MathHelper.Lerp(0.25f, 1, Slow_Mo / Slow_Mo_Max), SpriteEffects.None, 0);
                // In trial mode, level 4 always shows the unlock banner, centred on the screen.
                if (Guide.IsTrialMode && Level == 4)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - image_mirovia_bar.Width / 2, 360 - image_mirovia_bar.Height / 2), Color.White);
                    spriteBatch.Draw(image_unlock, new Vector2(640 - image_unlock.Width / 2, 360 - image_unlock.Height / 2), Color.White);
                }
                // The reload bar only shows when not in slow motion and while Scope.Reload is
                // above 0. It sits 25 px below the scope when unzoomed and 50 px when zoomed,
                // matching the RELOAD text.
                if (Slow_Mo == 0 && Scope.Reload > 0)
                {
                    if (Control.Triggers.Left == 0)
                    {
                        spriteBatch.Draw(image_box, new Rectangle((int)(Scope.Position.X - Bar - 2), (int)Scope.Position.Y - 5 - 2 + 25 + image_control_a.Height / 2, Bar * 2 + 4, 14), Color.Black);
                        // Fill width is Bar*2*(1 - Reload/Reload_Max): empty at Reload =
                        // Reload_Max, full at 0. For example, Bar 40 with Reload half of
                        // Reload_Max gives 40 px. The black box behind it is 2 px larger on every
                        // side.
                        spriteBatch.Draw(image_box, new Rectangle((int)(Scope.Position.X - Bar), (int)Scope.Position.Y - 5 + 25 + image_control_a.Height / 2, (int)MathHelper.Lerp(Bar * 2, 0, Scope.Reload / (float)Scope.Reload_Max), 10), Color.Yellow);
                        if (Scope.LIVE && !Scope.A_Pressed) spriteBatch.Draw(image_control_a, new Vector2(Scope.Position.X, Scope.Position.Y + 25 + image_control_a.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, SpriteEffects.None, 0);
                        else spriteBatch.Draw(image_grey_a, new Vector2(Scope.Position.X, Scope.Position.Y + 25 + image_control_a.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 0.9f, SpriteEffects.None, 0);
                        // The miss cross blinks: it shows only during the first half of each Flash
                        // cycle while Scope.Missed is set.
                        if (Scope.Missed && Scope.Flash < Scope.Flash_Max / 2) spriteBatch.Draw(image_X, new Vector2(Scope.Position.X, Scope.Position.Y + 25 + image_control_a.Height / 2), null, Color.White, 0, new Vector2(image_X.Width / 2, image_X.Height / 2), 0.5f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(image_box, new Rectangle((int)(Scope.Position.X - Bar - 2), (int)Scope.Position.Y - 5 - 2 + 50 + image_control_a.Height / 2, Bar * 2 + 4, 14), Color.Black);
                        spriteBatch.Draw(image_box, new Rectangle((int)(Scope.Position.X - Bar), (int)Scope.Position.Y - 5 + 50 + image_control_a.Height / 2, (int)MathHelper.Lerp(Bar * 2, 0, Scope.Reload / (float)Scope.Reload_Max), 10), Color.Yellow);
                        if (Scope.LIVE && !Scope.A_Pressed) spriteBatch.Draw(image_control_a, new Vector2(Scope.Position.X, Scope.Position.Y + 50 + image_control_a.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, SpriteEffects.None, 0);
                        else spriteBatch.Draw(image_grey_a, new Vector2(Scope.Position.X, Scope.Position.Y + 50 + image_control_a.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 0.9f, SpriteEffects.None, 0);
                        if (Scope.Missed && Scope.Flash < Scope.Flash_Max / 2) spriteBatch.Draw(image_X, new Vector2(Scope.Position.X, Scope.Position.Y + 50 + image_control_a.Height / 2), null, Color.White, 0, new Vector2(image_X.Width / 2, image_X.Height / 2), 0.5f, SpriteEffects.None, 0);
                    }
                }
                // RELOAD is drawn every unpaused frame, but its alpha is 255*Quick/Quick_Max, so
                // it is invisible while Quick is 0.
                if (Control.Triggers.Left == 0) spriteBatch.DrawString(Font, "RELOAD", new Vector2(Scope.Position.X, Scope.Position.Y + 25 + image_control_a.Height / 2), new Color(Color.LightGreen.R, Color.LightGreen.G, Color.LightGreen.B, (byte)MathHelper.Lerp(0, 255, Scope.Quick / Scope.Quick_Max)), 0, new Vector2(Font.MeasureString("RELOAD").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else spriteBatch.DrawString(Font, "RELOAD", new Vector2(Scope.Position.X, Scope.Position.Y + 50 + image_control_a.Height / 2), new Color(Color.LightGreen.R, Color.LightGreen.G, Color.LightGreen.B, (byte)MathHelper.Lerp(0, 255, Scope.Quick / Scope.Quick_Max)), 0, new Vector2(Font.MeasureString("RELOAD").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                Man_Zom_Draw();
                // The end-of-level panel goes over the scene once either Win or Lose is set. On
                // Stage.Level 1 the help banner shows only while neither is set.
                if (Win || Lose) EndLevel_Draw();
                if (Stage.Level == 1 && !Win && !Lose) spriteBatch.Draw(image_help, new Vector2(640, 72), null, Color.White, 0, new Vector2(image_help.Width / 2, 0), 1, SpriteEffects.None, 0);
            }
            else if (!Guide_Paused)
            {
                // The last video frame is kept in videoTexture, so a stopped player still shows
                // its final texture.
                if (player.State != MediaState.Stopped) videoTexture = player.GetTexture();
                if (videoTexture != null) spriteBatch.Draw(videoTexture, new Vector2(640, 360), null, Color.White, 0, new Vector2(videoTexture.Width / 2, videoTexture.Height / 2), 1, SpriteEffects.None, 0);
                // The rest of the pause layout is placed from the video frame's centre (640, 360)
                // and half height and width. This puts the button bar on the frame's lower edge
                // and the title and volume icon on its upper edge.
                spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - image_mirovia_bar.Width / 2, 360 + videoTexture.Height / 2 - image_mirovia_bar.Height / 2), Color.White);
                // PAUSE blinks; it is drawn only while Pause_Counter is below 15.
                if (Pause_Counter < 15) spriteBatch.DrawString(Font, "PAUSE", new Vector2(640 - Font.MeasureString("PAUSE").X / 2, 360 + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2 + 2), Color.Yellow, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_b, new Vector2(1152 - image_control_b.Width, 360 + videoTexture.Height / 2 - image_control_b.Height / 2), Color.White);
                spriteBatch.DrawString(Font, "RETURN TO GAME", new Vector2(1152 - image_control_b.Width - 5 - Font.MeasureString("RETURN TO GAME").X, 360 + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_back, new Vector2(128, 360 + videoTexture.Height / 2 - image_control_back.Height / 2), Color.White);
                spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 360 + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_raid_title, new Vector2(640, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(image_raid_title.Width / 2, image_raid_title.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_a, new Vector2(640 - videoTexture.Width / 2, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, SpriteEffects.None, 0);
                // The volume icon shows the muted image only when player.Volume is exactly 0.
                if (player.Volume == 0) spriteBatch.Draw(image_volume0, new Vector2(640 - videoTexture.Width / 2 + image_control_a.Width / 2 + 5, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(0, image_volume0.Height / 2), 1, SpriteEffects.None, 0);
                else spriteBatch.Draw(image_volume1, new Vector2(640 - videoTexture.Width / 2 + image_control_a.Width / 2 + 5, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(0, image_volume1.Height / 2), 1, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Marks the level won and swaps the wind cue for a freshly fetched one, because an XACT
        /// cue that has been stopped cannot be played again. It then plays the kill sounds and
        /// starts the end-of-level sequence.
        /// </summary>
        private void Win_Init()
        {
            Win = true;
            Wind.Stop(AudioStopOptions.Immediate);
            Wind = MySoundBank.GetCue("wind");
            // The extra "wound" cue plays only when the winning shot came during slow motion.
            if (Slow_Mo_On) MySoundBank.PlayCue("wound");
            MySoundBank.PlayCue("zombie");
            EndLevel_Init();
        }
        /// <summary>
        /// Unlocks hardcore mode once, when Stage.Level is 20, and saves straight away. The flag
        /// stops repeat saves on later calls.
        /// </summary>
        private void Check_Hardcore()
        {
            if (!Hardcore_Unlocked && Stage.Level == 20) { Hardcore_Unlocked = true; Save_Game("SAVING (HARDCORE MODE ULOCKED)"); }
        }
        /// <summary>
        /// Replaces the whole crowd and both tally icon lists. So it must run before Person_Move or
        /// Play_Draw use them for a new level.
        /// </summary>
        private void Crowd_Create(int number)
        {
            Person = new List<person>();
            // Level 2 ignores the requested count and always spawns 37 people.
            if (Level == 2) number = 37;
            for (int a = 0; a < number; a++)
            {
                Person.Add(new person(Bite_Timer_Max));
                // Each walkway stores its left and right X bounds in X and Y and its screen height
                // in Z. A person starts at a random X between the bounds, on that height.
                int b = MyMath.GetRandomInteger(0, Stage.Walkway.Count - 1);
                Person[Person.Count - 1].Walkway = Stage.Walkway[b];
                Person[Person.Count - 1].Position = new Vector2(MyMath.GetRandomInteger((int)Stage.Walkway[b].X, (int)Stage.Walkway[b].Y), Stage.Walkway[b].Z);
                float c = MyMath.Lerp(0.1f, 1.5f);
                // Speed comes from MyMath.Lerp(0.1f, 1.5f), and a coin flip decides whether the
                // person walks left or right.
                if (MyMath.GetRandomInteger(0, 1) == 0) Person[Person.Count - 1].Direction = new Vector2(c, 0);
                else Person[Person.Count - 1].Direction = new Vector2(-c, 0);
                // One index picks the normal, zombie and headless sprites. So Zombie and Headless
                // must be at least as long as People and in the same order.
                int d = MyMath.GetRandomInteger(0, People.Length - 1);
                Person[Person.Count - 1].Image = People[d];
                Person[Person.Count - 1].Zombie = Zombie[d];
                Person[Person.Count - 1].Headless = Headless[d];
            }
            // Integer division: 37 people allow 12 casualties. From Stage.Level 4 on there are
            // 37/5 = 7 zombies; levels 1 to 3 use fixed counts of 3, 4 and 5.
            Casualties_Max = number / 3;
            if (Stage.Level == 1) Zombies = 3;
            else if (Stage.Level == 2) Zombies = 4;
            else if (Stage.Level == 3) Zombies = 5;
            else Zombies = number / 5;
            Zombies_Left = Zombies;
            for (int a = 0; a < Zombies; a++)
            {
                // Rerolls until it finds someone not yet a zombie. This needs more people than
                // Zombies, or the loop never ends.
                int b; do { b = MyMath.GetRandomInteger(0, Person.Count - 1); } while (Person[b].Is_Zombie);
                Person[b].Is_Zombie = true;
                // Change_Delay is the number of frames a zombie walks as normal before it starts
                // hunting. It is at least 300 and grows with the zombie count.
                Person[b].Change_Delay = MyMath.GetRandomInteger(300, Max_Seconds * Zombies);
            }
            Humans = new List<Human>();
            for (int a = 0; a < Casualties_Max; a++)
            {
                Humans.Add(new Human(true));
                // Human icons are laid out at half scale from x = 128 rightwards, one half-width
                // apart. With a 40 px icon the slots are 138, 158, 178 and so on. Each icon starts
                // at x = 640, the screen centre.
                Humans[Humans.Count - 1].Target_X = 128 + image_innocent.Width / 2 * 0.5f + a * image_innocent.Width * 0.5f;
                Humans[Humans.Count - 1].X = 640;
            }
            Zombies2 = new List<Human>();
            for (int a = 0; a < Zombies_Left; a++)
            {
                Zombies2.Add(new Human(false));
                // Zombie icons are right-aligned to x = 1152, with index 0 rightmost. With a 40 px
                // icon and 3 zombies, the slots for a = 0, 1, 2 are 1142, 1122 and 1102.
                Zombies2[Zombies2.Count - 1].Target_X = 1152 - image_innocent.Width * Zombies_Left * 0.5f + image_innocent.Width / 2 * 0.5f + (Zombies_Left - 1 - a) * image_innocent.Width * 0.5f;
                Zombies2[Zombies2.Count - 1].X = 640;
            }
        }
        /// <summary>
        /// Scope.Target is reset to -1 and then set again within the same pass. So callers see -1
        /// when nobody is under the crosshair.
        /// </summary>
        private void Person_Move()
        {
            Scope.Target = -1;
            // Equivalent to !Slow_Mo_On || Slow_Mo == 0: the crowd freezes while a slow-motion
            // bullet is still in flight.
            if (!Slow_Mo_On || (Slow_Mo_On && Slow_Mo == 0))
            {
                for (int a = 0; a < Person.Count; a++)
                {
                    // Shot people stop moving. A shot zombie bleeds one particle per frame until
                    // Death_Counter runs out. A shot human only advances its flash cycle (0 to
                    // Flash_Max-1) and counts down its Flash_Counter and X_Counter.
                    if (Person[a].Is_Hit)
                    {
                        if (Person[a].Is_Zombie)
                        {
                            if (Person[a].Death_Counter > 0)
                            {
                                Person[a].Death_Counter--;
                                Blood_Create(image_blood, Person[a].Position, MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(-10, 10))) * MyMath.Lerp(0, 5), Color.Red);
                            }
                        }
                        else
                        {
                            Person[a].Flash++;
                            if (Person[a].Flash == Person[a].Flash_Max) Person[a].Flash = 0;
                            if (Person[a].Flash_Counter > 0) Person[a].Flash_Counter--;
                            if (Person[a].X_Counter > 0) Person[a].X_Counter--;
                        }
                    }
                    else
                    {
                        if (!Person[a].Is_Biting && !Person[a].Is_Being_Bitten)
                        {
                            // While Run_Counter lasts, the person moves 2 px per frame in the sign
                            // of Direction, ignoring its speed. Biters and people being bitten
                            // stand still.
                            if (Person[a].Run_Counter > 0)
                            {
                                Person[a].Run_Counter--;
                                if (Person[a].Direction.X < 0) Person[a].Position.X -= 2;
                                else Person[a].Position.X += 2;
                            }
                            else Person[a].Position += Person[a].Direction;
                        }
                        else if (Person[a].Is_Biting)
                        {
                            // When the bite ends, both sides are released: the victim can be
                            // targeted again and the biter looks for a new target.
                            Person[a].Bite_Timer--;
                            if (Person[a].Bite_Timer <= 0)
                            {
                                Person[Person[a].Target].Is_Being_Bitten = false;
                                Person[Person[a].Target].Is_Targeted = false;
                                Person[a].Is_Biting = false;
                                Person[a].Target = -1;
                            }
                            else
                            {
                                // Blood sprays from the midpoint between biter and victim, at the
                                // biter's height. One spray covers angles of -25 to 25 degrees at
                                // speed up to 3. The other covers 175 to 185 degrees at speed up
                                // to 1.
                                Blood_Create(image_blood, new Vector2(Person[a].Position.X + (Person[Person[a].Target].Position.X - Person[a].Position.X) / 2, Person[a].Position.Y), MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(-25, 25))) * MyMath.Lerp(0, 3), Color.Red);
                                Blood_Create(image_blood, new Vector2(Person[a].Position.X + (Person[Person[a].Target].Position.X - Person[a].Position.X) / 2, Person[a].Position.Y), MyMath.GetVector(MathHelper.ToRadians(MyMath.GetRandomInteger(175, 185))) * MyMath.Lerp(0, 1), Color.Red);
                            }
                        }
                        if (Person[a].Is_Zombie)
                        {
                            // A zombie first waits out Change_Delay, then Change, and only after
                            // both reach 0 starts hunting.
                            if (Person[a].Change_Delay > 0) Person[a].Change_Delay--;
                            else if (Person[a].Change > 0) Person[a].Change--;
                            else
                            {
                                if (Person[a].Target == -1)
                                {
                                    // This scan checks that some living, unshot, untargeted person
                                    // shares the zombie's walkway. Without it, the random pick
                                    // below would loop forever. Walkways are compared by value.
                                    bool Success = false;
                                    for (int b = 0; b < Person.Count; b++)
                                    {
                                        if (!Person[b].Is_Zombie && !Person[b].Is_Hit && !Person[b].Is_Targeted && Person[b].Walkway == Person[a].Walkway)
                                        {
                                            Success = true;
                                            break;
                                        }
                                    }
                                    if (!Success) Person[a].Target = -1;
                                    else
                                    {
                                        // The victim is marked as targeted, so no other zombie
                                        // picks the same person.
                                        int b;
                                        do
                                        {
                                            b = MyMath.GetRandomInteger(0, Person.Count - 1);
                                        } while (Person[b].Is_Zombie || Person[b].Is_Hit || Person[b].Is_Targeted || Person[b].Walkway != Person[a].Walkway);
                                        Person[a].Target = b;
                                        Person[b].Is_Targeted = true;
                                        Person[b].Attacker = a;
                                    }
                                }
                                else if(!Person[a].Is_Biting && !Person[a].Is_Being_Bitten)
                                {
                                    // After Hunger runs out, a bite starts only when the
                                    // horizontal gap to the target is strictly between 10 and 20
                                    // px. This method does not steer the zombie toward its target;
                                    // that depends on their walking.
                                    if (Person[a].Hunger > 0) Person[a].Hunger--;
                                    else if (Math.Abs(Person[a].Position.X - Person[Person[a].Target].Position.X) < 20 && Math.Abs(Person[a].Position.X - Person[Person[a].Target].Position.X) > 10)
                                    {
                                        Person[a].Is_Biting = true;
                                        Person[a].Bite_Timer = Bite_Timer_Max;
                                        Person[a].Hunger = Person[a].Hunger_Max;
                                        Person[Person[a].Target].Is_Being_Bitten = true;
                                        // The victim turns into a zombie at once, with full
                                        // Hunger. Because Is_Being_Bitten is set, it stands still
                                        // until the biter's timer releases it.
                                        Person[Person[a].Target].Is_Zombie = true;
                                        Person[Person[a].Target].Hunger = Person[Person[a].Target].Hunger_Max;

                                        // The level is lost the moment Casualties reaches
                                        // Casualties_Max. Lose is set first, so later bites
                                        // neither restart the end sequence nor play bite or panic
                                        // sounds. The ambient cue is only fetched here, not
                                        // played.
                                        Casualties++;
                                        if (!Lose && Casualties >= Casualties_Max)
                                        {
                                            Lose = true;
                                            EndLevel_Init();
                                            MySoundBank.PlayCue("bell");
                                            Music.Stop(AudioStopOptions.Immediate);
                                            Music = MySoundBank.GetCue("ambient");
                                        }

                                        // The rightmost human icon not marked as shot becomes a
                                        // zombie icon, keeping its current X so it can move from
                                        // its old slot to its new one.
                                        Zombies_Left++;
                                        for (int b = Humans.Count - 1; b > -1; b--)
                                        {
                                            if (!Humans[b].Is_Shot)
                                            {
                                                Zombies2.Add(new Human(true));
                                                Zombies2[Zombies2.Count - 1].X = Humans[b].X;
                                                Humans.RemoveAt(b);
                                                break;
                                            }
                                        }
                                        // All slots are recomputed after the move. The zombie row
                                        // uses Zombies_Left for its total width and the list index
                                        // for position, so both counts must stay equal.
                                        for (int b = 0; b < Zombies2.Count; b++) Zombies2[b].Target_X = 1152 - image_innocent.Width * Zombies_Left * 0.5f + image_innocent.Width / 2 * 0.5f + (Zombies2.Count - 1 - b) * image_innocent.Width * 0.5f;
                                        for (int b = 0; b < Humans.Count; b++) Humans[b].Target_X = 128 + image_innocent.Width / 2 * 0.5f + b * image_innocent.Width * 0.5f;
                                        if(!Lose) MySoundBank.PlayCue("bite");
                                        // The Panic flag makes the first bite of the level switch
                                        // to the panic music, and only that one.
                                        if (!Lose && !Panic)
                                        {
                                            Panic = true;
                                            Music.Stop(AudioStopOptions.Immediate);
                                            Music = MySoundBank.GetCue("panic");
                                            Music.Play();
                                        }
                                    }
                                }
                            }
                        }
                        // Walkers are clamped to their walkway's X bounds and reverse direction on
                        // contact. For example, at Y = 900 a person reaching 901.2 is set back to
                        // 900 and turned around.
                        if (Person[a].Position.X > Person[a].Walkway.Y) { Person[a].Position.X = Person[a].Walkway.Y; Person[a].Direction *= -1; }
                        if (Person[a].Position.X < Person[a].Walkway.X) { Person[a].Position.X = Person[a].Walkway.X; Person[a].Direction *= -1; }
                    }
                    if (!Person[a].Is_Hit)
                    {
                        // Maps the person into zoomed screen space with the same scope-centred
                        // scaling that Play_Draw uses for the stage layers.
                        Vector2 Person_Position = Man_Origin - (Scope.Position - (Person[a].Position - Man_Origin / Scale_Factor)) * Scale_Factor;
                        // The head hit circle sits 43*(1+Scale_Min) above the feet, with radius
                        // 28*(1+Scale_Min). If several heads overlap, the last one in the list
                        // wins Scope.Target.
                        if (Vector2.Distance(Scope.Position, new Vector2(Person[a].Position.X, Person[a].Position.Y - (43 + 43 * Scale_Min)) + Person_Position) < 28 + 28 * Scale_Min)
                        {
                            Laser_Position = new Vector2(Person[a].Position.X, Person[a].Position.Y - 43 * Scale_Min);
                            Scope.Target = a;
                        }
                    }
                }
            }
        }
    }
}
