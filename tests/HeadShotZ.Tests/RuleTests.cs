/*
 * Checks game rules end to end: each test builds a Run, starts play, and drives the game by
 * waiting, shooting, winning or pressing A. It then reads and sets game values by name through Get
 * and Set to assert on them. The using block disposes each Run when its test ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Head_Shot_Z;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace HeadShotZ.Tests
{
    // The rules the jobs rest on, where no job's test already takes their path.
    public class RuleTests
    {
        [Fact]
        public void ABiteTurnsTheCivilianAndMovesItsHudIconToTheZombies()
        {
            using (Run run = new Run())
            {
                run.Play();
                int humans = run.Get<List<Human>>("Humans").Count;
                // Waits for the game's own bite to cause the first casualty instead of forcing
                // one; the second argument bounds the wait.
                run.Until(() => run.Get<int>("Casualties") > 0, 30000);
                person bitten = run.People.Single(p => p.Is_Being_Bitten);
                Assert.True(bitten.Is_Zombie);
                Assert.Equal(4, run.Get<int>("Zombies_Left"));
                Assert.Equal(humans - 1, run.Get<List<Human>>("Humans").Count);
                // The bitten civilian's icon joins the Zombies2 list, so that list and
                // Zombies_Left both read 4 after one bite.
                Assert.Equal(4, run.Get<List<Human>>("Zombies2").Count);
                Assert.True(run.Get<bool>("Panic"));
            }
        }

        [Fact]
        public void ACasualtyAndAMissLoseTheZeroCasualtiesAndPerfectAccuracyBonuses()
        {
            using (Run run = new Run())
            {
                run.Play();
                run.Shoot(p => !p.Is_Zombie);
                // One casualty is spent, so the zero-casualty bonus counts one step fewer than
                // Casualties_Max.
                int left = run.Get<int>("Casualties_Max") - 1;
                run.Win();
                accuracy accuracy = run.Get<accuracy>("Accuracy");
                Assert.Equal(1, accuracy.Casualties);
                Assert.True(accuracy.Round < 100);
                // Example: with Casualties_Max 3, left is 2 and the casualty sum is 100 + 200 =
                // 300, plus five points per percent of round and total accuracy.
                Assert.Equal(Enumerable.Range(1, left).Sum(k => 100 * k) + accuracy.Round * 5 + accuracy.Total * 5, run.Get<int>("Player_Score"));
            }
        }

        [Fact]
        public void LevelsCycleWithTheBoatOnLevel2CarsOnLevel8AndLevel10WrapsWithShorterTimers()
        {
            using (Run run = new Run(bought: true))
            {
                run.Play();
                run.Win();
                run.Press(Pad.A);
                // Waiting for the fade to end makes sure the level 2 stage, boat and timers are in
                // place before they are read.
                run.Until(() => run.Get<int>("Level") == 2 && !run.Fading);
                Assert.Same(run.Get<Texture2D>("image_stage1back"), run.Get<stage>("Stage").Image_Back);
                Assert.Same(run.Get<Texture2D>("image_stage1boat"), run.Get<List<car>>("Car").Single().Image);
                Assert.Equal(660, run.Get<int>("Bite_Timer_Max"));

                // Levels 3 to 7 are taken as won: the next level is 8.
                run.Set("Level", 7);
                run.Win();
                run.Press(Pad.A);
                run.Until(() => run.Get<int>("Level") == 8 && !run.Fading);
                List<car> cars = run.Get<List<car>>("Car");
                Assert.Equal(2, cars.Count);
                // Each of the two cars must use one of the three stage5 car textures.
                Assert.All(cars, c => Assert.Contains(c.Image, new[] { "image_stage5car1", "image_stage5car2", "image_stage5car3" }.Select(n => run.Get<Texture2D>(n))));
                Assert.Equal(300, run.Get<int>("Max_Seconds"));

                run.Set("Level", 10);
                run.Win();
                run.Press(Pad.A);
                run.Until(() => run.Get<stage>("Stage").Level == 4 && !run.Fading);
                Assert.Equal(1, run.Get<int>("Level"));
                Assert.Same(run.Get<Texture2D>("image_stage6back"), run.Get<stage>("Stage").Image_Back);
                // Wrapping shortens the timers: Max_Seconds drops from 300 to 240 and
                // Bite_Timer_Max from 660 to 540.
                Assert.Equal(240, run.Get<int>("Max_Seconds"));
                Assert.Equal(540, run.Get<int>("Bite_Timer_Max"));
            }
        }

        [Fact]
        public void WinningLevel20UnlocksHardcoreAndSavesIt()
        {
            using (Run run = new Run(bought: true))
            {
                run.Play();
                // Levels 1 to 19 are taken as won: this one counts as level 20.
                run.Get<stage>("Stage").Level = 20;
                run.Win();
                Assert.False(run.Get<bool>("Hardcore_Unlocked"));
                run.Press(Pad.A);
                // Hardcore unlocks on the A press after the win, not on the win itself.
                Assert.True(run.Get<bool>("Hardcore_Unlocked"));
                // The file is read only after SaveGameRequested falls to 0, so the save has run
                // first.
                run.Until(() => run.Get<int>("SaveGameRequested") == 0);
                Assert.Contains("<Hardcore_Unlocked>true</Hardcore_Unlocked>", File.ReadAllText(run.SaveFile));
            }
        }
    }
}
