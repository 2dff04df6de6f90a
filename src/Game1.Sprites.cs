/*
 * Draws and animates people, blood drops and vehicles for a zoomable scope view, and runs the
 * end-of-level bonus count. Every draw call puts the sprite at Scope.Position and sets its origin
 * to the scope's offset from the sprite's anchor, multiplied by Scale_Factor, so drawing at Scale
 * magnifies the world around the scope point. Blood_Move, Car_Move and some jitter effects stop
 * while slow motion is on and Slow_Mo is non-zero. EndLevel_Init must run before EndLevel_Move,
 * because the bonus steps read the accuracy percentages and casualty snapshot it stores.
 * EndLevel_Move is a state machine keyed on Endlevel.Stage that advances one step per call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Head_Shot_Z
{
    public partial class Game1 : Game
    {
        #region PERSON DRAW

        /// <summary>
        /// Chooses texture, tint and shake for each person from its flags: zombie or civilian, hit
        /// or not, biting or being bitten, and whether it is Scope.Target. The anchor is Position
        /// minus Man_Origin / Scale_Factor, and that value goes into the origin formula shared by
        /// every draw here. A random offset from GetRandomInteger(-1, 1) on each axis makes biting,
        /// bitten or dying sprites shake.
        /// </summary>
        void Person_Draw()
        {
            for (int i = 0; i < Person.Count; i++)
            {
                if (Person[i].Is_Zombie)
                {
                    if (Person[i].Is_Hit)
                    {
                        // The slow-motion zombie draws its zombie texture and then the person
                        // Image on top, untinted. The Image's alpha is Lerp(0, 255, Change /
                        // Bite_Timer_Max), so it is 0 when Change is 0 and fully opaque when
                        // Change equals Bite_Timer_Max.
                        if (Slow_Mo > 0 && Slow_Mo_Zombie == i)
                        {
                            spriteBatch.Draw(Person[i].Zombie, Scope.Position, null, Color.White, 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            spriteBatch.Draw(Person[i].Image, Scope.Position, null, new Color(255, 255, 255, (int)MathHelper.Lerp(0, 255, Person[i].Change / Bite_Timer_Max)), 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        }
                        else
                        {
                            // A hit zombie is drawn headless, tinted by Lerp(Red, White,
                            // Death_Counter / Death_Counter_Max). It is white when the counter is
                            // at its maximum and red when it reaches 0. It shakes only while the
                            // counter runs and slow motion is not freezing the scene.
                            if (Person[i].Death_Counter > 0 && (!Slow_Mo_On || Slow_Mo_On && Slow_Mo == 0))
                                spriteBatch.Draw(Person[i].Headless, Scope.Position, null, Color.Lerp(Color.Red, Color.White, Person[i].Death_Counter / Person[i].Death_Counter_Max), 0, ((Scope.Position - ((Person[i].Position + new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1))) - (Man_Origin / Scale_Factor))) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            else
                                spriteBatch.Draw(Person[i].Headless, Scope.Position, null, Color.Lerp(Color.Red, Color.White, Person[i].Death_Counter / Person[i].Death_Counter_Max), 0, ((Scope.Position - ((Person[i].Position) - (Man_Origin / Scale_Factor))) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        }
                    }
                    else
                    {
                        // The targeted zombie takes Target_Colour on both layers. It shakes only
                        // while biting, and the person Image layered above it never shakes.
                        if (Scope.Target == i)
                        {
                            if(!Person[i].Is_Biting)
                                spriteBatch.Draw(Person[i].Zombie, Scope.Position, null, Target_Colour, 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            else
                                spriteBatch.Draw(Person[i].Zombie, Scope.Position, null, Target_Colour, 0, ((Scope.Position - ((Person[i].Position + new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1))) - (Man_Origin / Scale_Factor))) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            // Keeps the RGB of Target_Colour and casts the lerped alpha to byte,
                            // so the overlay fades in with the same tint as the zombie under it.
                            spriteBatch.Draw(Person[i].Image, Scope.Position, null, new Color(Target_Colour.R, Target_Colour.G, Target_Colour.B, (byte)MathHelper.Lerp(0, 255, Person[i].Change / Bite_Timer_Max)), 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        }
                        else
                        {
                            if (!Person[i].Is_Biting)
                                spriteBatch.Draw(Person[i].Zombie, Scope.Position, null, Color.White, 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            else
                                spriteBatch.Draw(Person[i].Zombie, Scope.Position, null, Color.White, 0, ((Scope.Position - ((Person[i].Position + new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1))) - (Man_Origin / Scale_Factor))) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            spriteBatch.Draw(Person[i].Image, Scope.Position, null, new Color(255, 255, 255, (int)MathHelper.Lerp(0, 255, Person[i].Change / Bite_Timer_Max)), 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        }
                    }
                }
                else
                {
                    // A hit civilian is drawn only while Flash_Counter is above 0, so nothing at
                    // all is drawn once it reaches 0.
                    if (Person[i].Is_Hit)
                    {
                        //KILL SPLAT
                        if (Person[i].Flash_Counter > 0)
                        {
                            // The body shows only in the first half of each Flash cycle, which
                            // makes it blink.
                            if (Person[i].Flash < Person[i].Flash_Max / 2)
                                spriteBatch.Draw(Person[i].Image, Scope.Position, null, new Color(255, 255, 255), 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);

                            // The kill mark is centred 43 * Scale_Min above the person's position.
                            Vector2 X_Position = new Vector2(Person[i].Position.X, Person[i].Position.Y - (43 * Scale_Min));
                            // As X_Counter runs from 0 to X_Counter_Max, the mark fades and grows.
                            // At 0 it has alpha 255 and scale Scale; at X_Counter_Max it has alpha
                            // 0 and scale Scale * 3. The origin uses half the texture size, so the
                            // mark grows around its centre.
                            spriteBatch.Draw(image_X, Scope.Position, null, new Color(255, 255, 255, (int)MathHelper.Lerp(255, 0, Person[i].X_Counter / Person[i].X_Counter_Max)), 0, ((Scope.Position - (X_Position - new Vector2((image_X.Width / 2), image_X.Height / 2) / Scale_Factor)) * Scale_Factor), MathHelper.Lerp(Scale, Scale * 3, Person[i].X_Counter / Person[i].X_Counter_Max), SpriteEffects.None, 0f);
                        }

                    }
                    else
                    {
                        // A civilian being bitten shakes and keeps the target tint when aimed at.
                        if (Person[i].Is_Being_Bitten)
                        {
                            if (Scope.Target == i)
                                spriteBatch.Draw(Person[i].Image, Scope.Position, null, Target_Colour, 0, ((Scope.Position - ((Person[i].Position + new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1))) - (Man_Origin / Scale_Factor))) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            else
                                spriteBatch.Draw(Person[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - ((Person[i].Position + new Vector2(MyMath.GetRandomInteger(-1, 1), MyMath.GetRandomInteger(-1, 1))) - (Man_Origin / Scale_Factor))) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        }
                        else
                        {
                            // An idle civilian is drawn still, in Target_Colour if targeted and
                            // otherwise in white.
                            if (Scope.Target == i)
                                spriteBatch.Draw(Person[i].Image, Scope.Position, null, Target_Colour, 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                            else
                                spriteBatch.Draw(Person[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - (Person[i].Position - Man_Origin / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        }
                    }
                }
            }

            // The laser sight is drawn only at unzoomed Scale 1.0, and its own scale is fixed at
            // 1.0f.
            if (Scale == 1.0f)
            {
                // A Scope.Target of -1 means no target, so the sight is hidden.
                if (Scope.Target != -1)
                {
                    // A random pick each draw chooses full or half alpha (128), which makes the
                    // dot flicker.
                    if (MyMath.GetRandomInteger(0, 1) == 0)
                        spriteBatch.Draw(image_sight, Scope.Position, null, Color.White, 0, ((Scope.Position - (Laser_Position - new Vector2(image_sight.Width / 2, image_sight.Height / 2) / Scale_Factor)) * Scale_Factor), 1.0f, SpriteEffects.None, 0f);
                    else
                        spriteBatch.Draw(image_sight, Scope.Position, null, new Color(255, 255, 255, 128), 0, ((Scope.Position - (Laser_Position - new Vector2(image_sight.Width / 2, image_sight.Height / 2) / Scale_Factor)) * Scale_Factor), 1.0f, SpriteEffects.None, 0f);
                }
            }
        }

        /// <summary>
        /// Appends one drop and fills its fields through the last index, Blood.Count - 1.
        /// Blood_Move and Blood_Draw then process it until it is removed.
        /// </summary>
        void Blood_Create(Texture2D image, Vector2 position, Vector2 direction, Color colour)
        {
            Blood.Add(new blood());
            Blood[Blood.Count - 1].Position = position;
            Blood[Blood.Count - 1].Direction = direction;
            Blood[Blood.Count - 1].Image = image;
            Blood[Blood.Count - 1].Colour = colour;
        }

        /// <summary>
        /// The guard skips movement only when slow motion is on and Slow_Mo is non-zero. The drops
        /// stay where they are, and Blood_Draw keeps drawing them.
        /// </summary>
        void Blood_Move()
        {
            if (!Slow_Mo_On || Slow_Mo_On && Slow_Mo == 0)
            {
                for (int i = 0; i < Blood.Count; i++)
                {
                    // Moves the drop first, then adds 0.05 of downward gravity to its velocity.
                    // For example, a drop with Direction (2, -3) stops rising after 60 moves.
                    Blood[i].Position += Blood[i].Direction;
                    Blood[i].Direction += new Vector2(0, 0.05f);

                    // A drop is removed once its Y passes 720, the value used here as the bottom
                    // edge.
                    if (Blood[i].Position.Y > 720)
                    {
                        Blood.RemoveAt(i);
                        // Steps i back so that the drop shifted into slot i by RemoveAt is not
                        // skipped.
                        i--;
                    }
                }
            }
        }

        void Blood_Draw()
        {
            for (int i = 0; i < Blood.Count; i++)
            {
                // The origin is centred on the drop texture. Drawing has no slow-motion check, so
                // frozen drops stay visible.
                spriteBatch.Draw(Blood[i].Image, Scope.Position, null, Blood[i].Colour, 0, ((Scope.Position - (Blood[i].Position - new Vector2(Blood[i].Image.Width / 2, Blood[i].Image.Height / 2) / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// Only Level 2 and Level 8 spawn anything; other levels add nothing. Level 2 adds one
        /// boat, and Level 8 adds one car on each of the first two walkways, so Stage.Walkway needs
        /// at least two entries there.
        /// </summary>
        void Car_Create(int Car_Speed)
        {
            if (Level == 2)
            {
                Car.Add(new car());
                // Chooses +Car_Speed or -Car_Speed at random. If Car_Speed is 0, both outcomes
                // equal Car_Speed, and the vehicle starts on the left.
                if (MyMath.GetRandomInteger(0, 1) == 0)
                    Car[Car.Count - 1].Direction = Car_Speed;
                else
                    Car[Car.Count - 1].Direction = -Car_Speed;

                // The image must be set before the X position, because the start X depends on its
                // width.
                Car[Car.Count - 1].Image = image_stage1boat;

                // A vehicle starts half its scaled width beyond the edge it moves away from. For
                // example, width 200 and Scale_Min 1 give X = -100 when moving right and X = 1380
                // when moving left.
                if (Car[Car.Count - 1].Direction == Car_Speed)
                    Car[Car.Count - 1].Position.X = 0 - (((Car[Car.Count - 1].Image.Width / 2)) * Scale_Min);
                else
                    Car[Car.Count - 1].Position.X = 1280 + (((Car[Car.Count - 1].Image.Width / 2)) * Scale_Min);

                // Car_Draw anchors at the bottom centre, so a Y of 720 puts the boat's base on
                // that edge.
                Car[Car.Count - 1].Position.Y = 720;
                // Sets a random pause, from GetRandomInteger(0, 120) calls of Car_Move, before the
                // vehicle starts moving.
                Car[Car.Count - 1].Wait = MyMath.GetRandomInteger(0, 120);
            }

            if (Level == 8)
            {
                Car.Add(new car());
                if (MyMath.GetRandomInteger(0, 1) == 0)
                    Car[Car.Count - 1].Direction = Car_Speed;
                else
                    Car[Car.Count - 1].Direction = -Car_Speed;

                int Car_Type;
                // Picks one of the three car textures. A result outside 0 to 2 would leave Image
                // unset.
                Car_Type = MyMath.GetRandomInteger(0, 2);
                if (Car_Type == 0) Car[Car.Count - 1].Image = image_stage5car1;
                if (Car_Type == 1) Car[Car.Count - 1].Image = image_stage5car2;
                if (Car_Type == 2) Car[Car.Count - 1].Image = image_stage5car3;

                if (Car[Car.Count - 1].Direction == Car_Speed)
                    Car[Car.Count - 1].Position.X = 0 - (((Car[Car.Count - 1].Image.Width / 2)) * Scale_Min);
                else
                    Car[Car.Count - 1].Position.X = 1280 + (((Car[Car.Count - 1].Image.Width / 2)) * Scale_Min);

                // Places the car 60 below the first walkway's Z value.
                Car[Car.Count - 1].Position.Y = Stage.Walkway[0].Z + 60;
                Car[Car.Count - 1].Wait = MyMath.GetRandomInteger(0, 120);

                //add car 2

                Car.Add(new car());
                if (MyMath.GetRandomInteger(0, 1) == 0)
                    Car[Car.Count - 1].Direction = Car_Speed;
                else
                    Car[Car.Count - 1].Direction = -Car_Speed;

                Car_Type = MyMath.GetRandomInteger(0, 2);
                if (Car_Type == 0) Car[Car.Count - 1].Image = image_stage5car1;
                if (Car_Type == 1) Car[Car.Count - 1].Image = image_stage5car2;
                if (Car_Type == 2) Car[Car.Count - 1].Image = image_stage5car3;

                if (Car[Car.Count - 1].Direction == Car_Speed)
                    Car[Car.Count - 1].Position.X = 0 - (((Car[Car.Count - 1].Image.Width / 2)) * Scale_Min);
                else
                    Car[Car.Count - 1].Position.X = 1280 + (((Car[Car.Count - 1].Image.Width / 2)) * Scale_Min);

                // The second car follows the same steps on the second walkway, with its own
                // direction, texture and pause.
                Car[Car.Count - 1].Position.Y = Stage.Walkway[1].Z + 60;
                Car[Car.Count - 1].Wait = MyMath.GetRandomInteger(0, 120);
            }
        }

        /// <summary>
        /// Counts each vehicle's pause down, then moves it by Direction per call. A vehicle that
        /// passes either off-screen margin is recycled on the spot, so the list never shrinks.
        /// </summary>
        void Car_Move()
        {
            if (!Slow_Mo_On || Slow_Mo_On && Slow_Mo == 0)
            {
                for (int i = 0; i < Car.Count; i++)
                {
                    if (Car[i].Wait > 0)
                        Car[i].Wait--;
                    else
                        Car[i].Position.X += Car[i].Direction ;

                    // The bound is the same half-width margin used at spawn. The test is strict,
                    // so a vehicle that is waiting exactly on the margin is not recycled.
                    if (Car[i].Position.X > (1280 + ((Car[i].Image.Width / 2)) * Scale_Min) || Car[i].Position.X < (0 - ((Car[i].Image.Width / 2)) * Scale_Min))
                    {
                        // Reverses direction half the time, so a vehicle may come back from the
                        // same side.
                        if (MyMath.GetRandomInteger(0, 1) == 0)
                            Car[i].Direction *= -1;

                        // Boats keep their texture, while cars pick a new one before being placed,
                        // because the new width sets the start X.
                        if (Car[i].Image != image_stage1boat)
                        {
                            int Car_Type;
                            Car_Type = MyMath.GetRandomInteger(0, 2);
                            if (Car_Type == 0) Car[i].Image = image_stage5car1;
                            if (Car_Type == 1) Car[i].Image = image_stage5car2;
                            if (Car_Type == 2) Car[i].Image = image_stage5car3;
                        }

                        // Unlike Car_Create, this uses the sign of Direction, so a car moving
                        // right always re-enters from the left.
                        if (Car[i].Direction > 0)
                            Car[i].Position.X = 0 - ((Car[i].Image.Width / 2)) * Scale_Min;
                        else
                            Car[i].Position.X = 1280 + ((Car[i].Image.Width / 2)) * Scale_Min;

                        // Gives the recycled vehicle a fresh random pause.
                        Car[i].Wait = MyMath.GetRandomInteger(0, 120);
                    }
                }
            }
        }

        /// <summary>
        /// The origin is the bottom centre (Width / 2, Height), so Position is the point where the
        /// vehicle touches the ground. The texture is drawn as-is when Direction is negative and
        /// mirrored otherwise, including when Direction is 0.
        /// </summary>
        void Car_Draw()
        {
            for (int i = 0; i < Car.Count; i++)
            {
                if (Car[i].Image != image_stage1boat)
                {
                    // Cars bounce vertically by GetRandomInteger(-2, 2) unless slow motion freezes
                    // them.
                    if (!Slow_Mo_On || Slow_Mo_On && Slow_Mo == 0)
                    {
                        if (Car[i].Direction < 0)
                            spriteBatch.Draw(Car[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - (Car[i].Position + new Vector2(0, MyMath.GetRandomInteger(-2, 2)) - new Vector2((Car[i].Image.Width / 2), Car[i].Image.Height) / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        else
                            spriteBatch.Draw(Car[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - (Car[i].Position + new Vector2(0, MyMath.GetRandomInteger(-2, 2)) - new Vector2((Car[i].Image.Width / 2), Car[i].Image.Height) / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.FlipHorizontally, 0f);
                    }
                    else
                    {
                        if (Car[i].Direction < 0)
                            spriteBatch.Draw(Car[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - (Car[i].Position - new Vector2((Car[i].Image.Width / 2), Car[i].Image.Height) / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                        else
                            spriteBatch.Draw(Car[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - (Car[i].Position - new Vector2((Car[i].Image.Width / 2), Car[i].Image.Height) / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.FlipHorizontally, 0f);
                    }
                }
                else
                {
                    // Boats are never bounced, only mirrored by direction.
                    if (Car[i].Direction < 0)
                        spriteBatch.Draw(Car[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - (Car[i].Position - new Vector2((Car[i].Image.Width / 2), Car[i].Image.Height) / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.None, 0f);
                    else
                        spriteBatch.Draw(Car[i].Image, Scope.Position, null, Color.White, 0, ((Scope.Position - (Car[i].Position - new Vector2((Car[i].Image.Width / 2), Car[i].Image.Height) / Scale_Factor)) * Scale_Factor), Scale, SpriteEffects.FlipHorizontally, 0f);
                }
            }
        }

        /// <summary>
        /// Runs only on a win. It adds the round's hits and misses to the running totals and stores
        /// whole-number percentages for the bonus steps.
        /// </summary>
        void EndLevel_Init()
        {
            if (Win)
            {
                Accuracy.Total_Misses += Accuracy.Round_Misses;
                Accuracy.Total_Hits += Accuracy.Round_Hits;

                // Casting to float before dividing avoids integer division. For example, 18 hits
                // and 2 misses give 18 / 20 * 100 = 90.
                Accuracy.Round = (int)((float)Accuracy.Round_Hits / (Accuracy.Round_Hits + Accuracy.Round_Misses) * 100);
                Accuracy.Total = (int)((float)Accuracy.Total_Hits / (Accuracy.Total_Hits + Accuracy.Total_Misses) * 100);
                // Keeps the real casualty count, because stage 2 of EndLevel_Move increments
                // Casualties during its count-up.
                Accuracy.Casualties = Casualties;
            }
        }

        void EndLevel_Move()
        {
            // Stage 0 waits for Endlevel.Counter to run out, then sends a win to stage 1 and a
            // loss straight to stage 9.
            if (Endlevel.Stage == 0)
            {
                Endlevel.Counter--;
                if (Endlevel.Counter <= 0)
                {
                    // Zero_Casualties is read here, before stage 2 changes Casualties. Stage 6
                    // uses it to choose the voice line.
                    if (Casualties == 0)
                        Zero_Casualties = true;
                    else
                        Zero_Casualties = false;

                    if (Win)
                        Endlevel.Stage = 1;
                    else
                    {
                        Endlevel.Stage = 9;
                        VO_Delay = 30;
                    }
                    Endlevel.Bonus = 0;
                    Endlevel.Points = 100;
                    Endlevel.Wait = 30;

                    // In Panic, plays "dead" and stretches the loss voice delay from 30 to 100.
                    if (Panic)
                    {
                        MySoundBank.PlayCue("dead");
                        VO_Delay = 100;
                    }
                }
            }
            else if (Endlevel.Stage == 1)
            {
                // Stage 1 is a 30-step pause before counting starts.
                Endlevel.Wait--;
                if (Endlevel.Wait <= 0)
                {
                    Endlevel.Stage = 2;
                }
            }
            else if (Endlevel.Stage == 2)
            {
                // Each Wait_Max steps, adds Points to Bonus, raises Points by 100 and counts
                // Casualties up by one. Counting stops when Casualties equals Casualties_Max. For
                // example, counting from 2 up to 5 adds 100 + 200 + 300 = 600.
                Endlevel.Wait--;
                if (Endlevel.Wait <= 0)
                {
                    Endlevel.Wait = Endlevel.Wait_Max;
                    Endlevel.Bonus += Endlevel.Points;
                    Endlevel.Points += 100;
                    Casualties++;

                    if (Casualties == Casualties_Max)
                    {
                        Endlevel.Stage = 3;
                        Endlevel.Wait2 = Endlevel.Wait_Max;
                    }

                    MySoundBank.PlayCue("score");
                }
            }
            else if (Endlevel.Stage == 3)
            {
                // Stage 3 adds five times the round accuracy, so 90 percent gives 450.
                Endlevel.Wait2--;
                if (Endlevel.Wait2 <= 0)
                {
                    Endlevel.Stage = 4;
                    Endlevel.Wait3 = Endlevel.Wait_Max;
                    Endlevel.Bonus += Accuracy.Round * 5;
                    MySoundBank.PlayCue("score");
                }
            }
            else if (Endlevel.Stage == 4)
            {
                // Stage 4 adds five times the overall accuracy.
                Endlevel.Wait3--;
                if (Endlevel.Wait3 <= 0)
                {
                    Endlevel.Stage = 5;
                    Endlevel.Wait4 = Endlevel.Wait_Max;
                    Endlevel.Bonus += Accuracy.Total * 5;
                    MySoundBank.PlayCue("score");
                }
            }
            else if (Endlevel.Stage == 5)
            {
                // Stage 5 adds 4000 when the snapshot from EndLevel_Init shows no casualties.
                Endlevel.Wait4--;
                if (Endlevel.Wait4 <= 0)
                {
                    Endlevel.Stage = 6;
                    Endlevel.Wait5 = Endlevel.Wait_Max;
                    if (Accuracy.Casualties == 0)
                        Endlevel.Bonus += 4000;

                    MySoundBank.PlayCue("score");
                }
            }
            else if (Endlevel.Stage == 6)
            {
                // Stage 6 adds 2000 for exactly 100 percent round accuracy. It then plays the
                // no-civilians line or one of three random completion lines.
                Endlevel.Wait5--;
                if (Endlevel.Wait5 <= 0)
                {
                    Endlevel.Stage = 7;
                    Endlevel.Wait = 30;
                    if (Accuracy.Round == 100)
                        Endlevel.Bonus += 2000;

                    MySoundBank.PlayCue("score");

                    if (Zero_Casualties)
                        MySoundBank.PlayCue("HeadshotZ_NoCivilians");
                    else
                    {
                        int Voice_Line;
                        Voice_Line = MyMath.GetRandomInteger(0, 2);
                        if (Voice_Line == 0) MySoundBank.PlayCue("HeadshotZ_CompleteLevel1");
                        if (Voice_Line == 1) MySoundBank.PlayCue("HeadshotZ_CompleteLevel2");
                        if (Voice_Line == 2) MySoundBank.PlayCue("HeadshotZ_CompleteLevel3");
                    }
                }
            }
            else if (Endlevel.Stage == 7)
            {
                // Stage 7 pauses 30 steps, then starts the transfer with an increment of 1.
                Endlevel.Wait--;
                if (Endlevel.Wait <= 0)
                {
                    Endlevel.Stage = 8;
                    Endlevel.Inc = 1;
                }
            }
            else if (Endlevel.Stage == 8)
            {
                // Moves Bonus into Player_Score in growing steps of 1, 3, 5 and so on. When the
                // remainder is smaller than the next step, it adds the remainder and ends. For
                // example, Bonus 10 moves 1, 3 and 5, then the last 1.
                if (Endlevel.Bonus - Endlevel.Inc < 0)
                {
                    Player_Score += Endlevel.Bonus;
                    Endlevel.Stage = 9;
                }
                else
                {
                    Player_Score += Endlevel.Inc;
                    Endlevel.Bonus -= Endlevel.Inc;
                    Endlevel.Inc += 2;
                }

                // Plays "score2" on every third transfer step rather than every step.
                Endlevel.Score_Counter++;

                if (Endlevel.Score_Counter >= 3)
                {
                    Endlevel.Score_Counter = 0;
                    MySoundBank.PlayCue("score2");
                }
            }
            else if (Endlevel.Stage == 9)
            {
                // Only a loss counts VO_Delay down. The fail line plays once, on the step where
                // the delay reaches 0, and the > 0 guard stops it repeating.
                if (Lose && VO_Delay > 0)
                {
                    VO_Delay--;
                    if (VO_Delay == 0)
                    {
                        int Voice_Line;
                        Voice_Line = MyMath.GetRandomInteger(0, 2);
                        if (Voice_Line == 0) MySoundBank.PlayCue("HeadshotZ_FailLevel1");
                        if (Voice_Line == 1) MySoundBank.PlayCue("HeadshotZ_FailLevel2");
                        if (Voice_Line == 2) MySoundBank.PlayCue("HeadshotZ_FailLevel3");
                    }
                }
            }
            
            // Cycles Accuracy.Flash from 0 to Flash_Max - 1 on every call, whatever the stage.
            Accuracy.Flash++;

            if (Accuracy.Flash >= Accuracy.Flash_Max)
                Accuracy.Flash = 0;
        }
        #endregion
    }
}
