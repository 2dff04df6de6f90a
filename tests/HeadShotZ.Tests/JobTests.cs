using System.IO;
using System.Linq;
using Head_Shot_Z;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace HeadShotZ.Tests
{
    // One test for each job of shared/JOBS.md, through the game as a player drives it.
    public class JobTests
    {
        [Fact]
        public void Job01_StartLoadsThenSplashIntroAndTitle()
        {
            using (Run run = new Run())
            {
                Assert.Equal(state.Load, run.State);
                run.Until(() => run.State == state.Splash);
                Assert.Equal(43, run.Get<Microsoft.Xna.Framework.Graphics.Texture2D[]>("People").Count(t => t != null));
                run.Until(() => run.Get<bool>("Shoot_Silver"));
                Assert.Equal(state.Splash, run.State);
                run.Until(() => run.State == state.Intro && !run.Fading);
                intro intro = run.Get<intro>("Intro");
                run.Until(() => intro.Window[0].Fade > 0);
                Assert.Equal(0, intro.Window[3].Fade);
                run.Press(Pad.A);
                run.Until(() => run.State == state.Title);
                Assert.True(run.Get<bool>("Press_Start"));
            }
        }

        [Fact]
        public void Job02_StartSignsInLoadsOrCreatesTheSaveAndBackReturnsOrExits()
        {
            using (Run run = new Run())
            {
                run.Title();
                run.Press(Pad.Start);
                run.Until(() => run.MenuShown);
                Assert.Equal(0, run.Get<int>("Primary_Pad"));
                Assert.Equal(System.Environment.UserName, run.Get<string>("Primary_Player_Name"));
                string save = File.ReadAllText(run.SaveFile);
                Assert.Equal(10, save.Split("<Name>........</Name>").Length - 1);
                run.Press(Pad.Back);
                Assert.True(run.Get<bool>("Press_Start"));
                run.Frames(5);
                Assert.False(run.Exiting);
                run.Press(Pad.Back);
                Assert.True(run.Exiting);
            }
        }

        [Fact]
        public void Job03_MenuPointerWrapsOverTheItemsShownAndAPicks()
        {
            using (Run run = new Run())
            {
                run.Menu();
                run.Press(Pad.Up);
                Assert.Equal(5, run.Get<int>("Menu_Selection"));
                run.Press(Pad.Down);
                Assert.Equal(0, run.Get<int>("Menu_Selection"));
                run.Axis(Run.LeftY, 1);
                run.Frames(3);
                run.Axis(Run.LeftY, 0);
                run.Frames(3);
                Assert.Equal(1, run.Get<int>("Menu_Selection"));
                run.Pick(2);
                run.Until(() => run.State == state.Highscores);
            }
            using (Run run = new Run(bought: true))
            {
                run.Menu();
                run.Press(Pad.Up);
                Assert.Equal(4, run.Get<int>("Menu_Selection"));
                run.Press(Pad.Down);
                Assert.Equal(0, run.Get<int>("Menu_Selection"));
            }
        }

        [Fact]
        public void Job04_PlayAimsZoomsAndShootsAZombieThenReloads()
        {
            using (Run run = new Run())
            {
                run.Play();
                Assert.Equal(1, run.Get<stage>("Stage").Level);
                Assert.Equal(3, run.Get<int>("Zombies_Left"));
                run.Axis(Run.LeftX, 1);
                run.Frames(5);
                run.Axis(Run.LeftX, 0);
                Assert.True(run.Scope.Position.X > 680);
                run.Trigger(Run.LeftTrigger, true);
                run.Frames(3);
                Assert.Equal(1f, run.Get<float>("Scale"));
                run.Trigger(Run.LeftTrigger, false);
                run.Frames(3);
                Assert.Equal(0.5f, run.Get<float>("Scale"));

                run.Shoot(p => p.Is_Zombie);
                Assert.Equal(2, run.Get<int>("Zombies_Left"));
                Assert.Single(run.People, p => p.Is_Zombie && p.Is_Hit);
                Assert.Equal(0, run.Get<int>("Casulalties"));
                Assert.True(run.Scope.Reload > 0);

                // Active reload: A while the bar crosses the A window ends the reload at once.
                run.Until(() => run.Scope.LIVE);
                run.Press(Pad.A);
                Assert.Equal(0, run.Scope.Reload);
                Assert.True(run.Scope.Quick > 0);
            }
        }

        [Fact]
        public void Job05_WinningCountsTheResultsIntoTheScoreAndAStartsTheNextLevel()
        {
            using (Run run = new Run())
            {
                run.Play();
                while (!run.Get<bool>("Slow_Mo_On"))
                    run.Shoot(p => p.Is_Zombie);
                Assert.Equal(0, run.Get<int>("Zombies_Left"));
                int left = run.Get<int>("Casualties_Max") - run.Get<int>("Casulalties");
                run.Until(() => run.Get<bool>("Win"));
                run.Until(() => run.Get<endlevel>("Endlevel").Stage == 9);
                // 100, 200, ... for each acceptable loss left, stage and overall accuracy x5,
                // zero casualties +4000, perfect accuracy +2000.
                accuracy accuracy = run.Get<accuracy>("Accuracy");
                int bonus = Enumerable.Range(1, left).Sum(k => 100 * k) + accuracy.Round * 5 + accuracy.Total * 5
                    + (accuracy.Casualties == 0 ? 4000 : 0) + (accuracy.Round == 100 ? 2000 : 0);
                Assert.Equal(bonus, run.Get<int>("Player_Score"));
                run.Press(Pad.A);
                run.Until(() => run.Get<int>("Level") == 2);
                Assert.Equal(state.Play, run.State);
            }
        }

        [Fact]
        public void Job06_LosingWithoutAHighscoreGoesBackToTheTitle()
        {
            using (Run run = new Run())
            {
                run.Play();
                run.Lose();
                Assert.True(run.Get<bool>("Lose"));
                Assert.True(run.Get<int>("Casulalties") >= run.Get<int>("Casualties_Max"));
                run.Press(Pad.A);
                run.Until(() => run.State == state.Title);
                Assert.DoesNotContain("NEW HIGHSCORE", run.Output.ToString());
            }
        }

        [Fact]
        public void Job07_HighscoresShowTheTableAndBReturns()
        {
            string home = Directory.CreateTempSubdirectory("hsz").FullName;
            Directory.CreateDirectory(Path.Combine(home, "SavedGames", "HSZ_Save"));
            string scores = string.Concat(Enumerable.Range(0, 10).Select(i =>
                "<score><Name>" + (i == 0 ? "WWWWWWWWWWWWWWW" : "P" + i) + "</Name><Score>" + (1000 - i * 100) + "</Score><Level>" + (10 - i) + "</Level></score>"));
            File.WriteAllText(Path.Combine(home, "SavedGames", "HSZ_Save", "HSZ_Save.sav"),
                "<?xml version=\"1.0\"?><SaveGameData><Hardcore_Unlocked>false</Hardcore_Unlocked><Score>" + scores + "</Score></SaveGameData>");
            using (Run run = new Run(home: home))
            {
                run.Menu();
                run.Pick(2);
                run.Until(() => run.State == state.Highscores && !run.Fading);
                string[] display = run.Get<string[]>("Highscores_Display");
                float[] scale = run.Get<float[]>("Highscores_Scale");
                Assert.Equal(new[] { "1000", "900", "800", "700", "600", "500", "400", "300", "200", "100" }, display);
                Assert.Equal(0.75f, scale[1]);
                Microsoft.Xna.Framework.Graphics.SpriteFont font = run.Get<Microsoft.Xna.Framework.Graphics.SpriteFont>("Font_Large");
                Assert.True(scale[0] < 0.75f);
                Assert.True(540 - font.MeasureString("WWWWWWWWWWWWWWW").X * scale[0] >= 127.9f);
                run.Press(Pad.B);
                run.Until(() => run.State == state.Title);
            }
        }
    }
}
