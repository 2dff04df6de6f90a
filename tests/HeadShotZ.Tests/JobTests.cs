/*
 * Drives one real game per test through the Run harness. Run attaches its own SDL virtual
 * controller, answers dialogs from standard input, captures standard output and points HOME at a
 * fresh or given temporary folder. Each test makes its Run in a using block, so Dispose ends the
 * game and resets trial mode and MonoGame's audio flag before the next Run starts; the tests rely
 * on running one at a time because HOME, the console streams and the signed-in gamer are shared by
 * the whole process. Private game fields are read and set by name through reflection, so a renamed
 * field fails at run time and not at compile time. Progress is waited for with Until, which fails
 * after its frame limit, and input goes in through Press, Hold, Axis and Trigger.
 */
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
            // A fresh Run with no answers and trial mode on; no frame has run yet, so the game is
            // still in its first state.
            using (Run run = new Run())
            {
                Assert.Equal(state.Load, run.State);
                run.Until(() => run.State == state.Splash);
                // Counts the non-null textures rather than the array length, so unfilled slots do
                // not count toward the 43 expected.
                Assert.Equal(43, run.Get<Microsoft.Xna.Framework.Graphics.Texture2D[]>("People").Count(t => t != null));
                // Shoot_Silver turning on while the state is still Splash shows that the splash
                // plays its own animation before handing over to the intro.
                run.Until(() => run.Get<bool>("Shoot_Silver"));
                Assert.Equal(state.Splash, run.State);
                run.Until(() => run.State == state.Intro && !run.Fading);
                intro intro = run.Get<intro>("Intro");
                // Catches the intro early: window 0 has begun to fade while window 3 is still at
                // zero.
                run.Until(() => intro.Window[0].Fade > 0);
                Assert.Equal(0, intro.Window[3].Fade);
                // A on the intro skips straight to the title, where the Press_Start prompt is up.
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
                // Start came from the first virtual pad, so pad index 0 becomes primary; the name
                // comes from the SignedInGamer that the harness makes from the OS user name.
                Assert.Equal(0, run.Get<int>("Primary_Pad"));
                Assert.Equal(System.Environment.UserName, run.Get<string>("Primary_Player_Name"));
                // A new home has no save, so reaching the menu writes one with ten default entries
                // named with eight dots; split length minus one counts them.
                string save = File.ReadAllText(run.SaveFile);
                Assert.Equal(10, save.Split("<Name>........</Name>").Length - 1);
                // Back from the menu only returns to the Press Start prompt; a second Back from
                // there makes MonoGame exit, which is seen through the platform's private exiting
                // flag.
                run.Press(Pad.Back);
                Assert.True(run.Get<bool>("Press_Start"));
                // The five frames give a pending exit time to show before the test asserts that
                // none has begun.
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
                // In trial mode Up from item 0 wraps to index 5, so six items are shown; a bought
                // game shows one fewer and wraps to 4.
                Assert.Equal(5, run.Get<int>("Menu_Selection"));
                run.Press(Pad.Down);
                Assert.Equal(0, run.Get<int>("Menu_Selection"));
                // A full-down stick held for three frames moves the pointer by one item only, not
                // by one item per frame.
                run.Axis(Run.LeftY, 1);
                run.Frames(3);
                run.Axis(Run.LeftY, 0);
                run.Frames(3);
                Assert.Equal(1, run.Get<int>("Menu_Selection"));
                // Pick presses Down until Menu_Selection is 2 and then A; item 2 leads to the
                // highscores.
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
                // Level 1 starts with three zombies.
                Assert.Equal(1, run.Get<stage>("Stage").Level);
                Assert.Equal(3, run.Get<int>("Zombies_Left"));
                // Five frames of full right stick must carry the scope past x 680.
                run.Axis(Run.LeftX, 1);
                run.Frames(5);
                run.Axis(Run.LeftX, 0);
                Assert.True(run.Scope.Position.X > 680);
                // Scale is 1 while the left trigger is held and back to 0.5 once it is released,
                // so zoom lasts only while the trigger is down.
                run.Trigger(Run.LeftTrigger, true);
                run.Frames(3);
                Assert.Equal(1f, run.Get<float>("Scale"));
                run.Trigger(Run.LeftTrigger, false);
                run.Frames(3);
                Assert.Equal(0.5f, run.Get<float>("Scale"));

                // Shoot fires once when the scope's target matches and no reload is running; the
                // asserts then check that exactly one zombie is hit, no casualty is counted and a
                // reload has begun.
                run.Shoot(p => p.Is_Zombie);
                Assert.Equal(2, run.Get<int>("Zombies_Left"));
                Assert.Single(run.People, p => p.Is_Zombie && p.Is_Hit);
                Assert.Equal(0, run.Get<int>("Casualties"));
                Assert.True(run.Scope.Reload > 0);

                // Active reload: A while the bar crosses the A window ends the reload at once.
                run.Until(() => run.Scope.LIVE);
                // Press lets one frame pass before A goes down, so the A window must still be open
                // a frame after LIVE is first seen.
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
                // Shooting stops when slow motion turns on, and the next assert shows that
                // Zombies_Left is already 0 by then.
                while (!run.Get<bool>("Slow_Mo_On"))
                    run.Shoot(p => p.Is_Zombie);
                Assert.Equal(0, run.Get<int>("Zombies_Left"));
                // Acceptable losses still unused, read before the results screen counts them.
                int left = run.Get<int>("Casualties_Max") - run.Get<int>("Casualties");
                run.Until(() => run.Get<bool>("Win"));
                // Stage 9 of the end-level sequence is where the harness treats the counting as
                // finished.
                run.Until(() => run.Get<endlevel>("Endlevel").Stage == 9);
                // 100, 200, ... for each acceptable loss left, stage and overall accuracy x5,
                // zero casualties +4000, perfect accuracy +2000.
                accuracy accuracy = run.Get<accuracy>("Accuracy");
                // Example: with left = 3 the loss part is 100 + 200 + 300 = 600; with Round and
                // Total both 100 and no casualties the rest is 500 + 500 + 4000 + 2000, which
                // makes 7600. The score must equal this bonus alone.
                int bonus = Enumerable.Range(1, left).Sum(k => 100 * k) + accuracy.Round * 5 + accuracy.Total * 5
                    + (accuracy.Casualties == 0 ? 4000 : 0) + (accuracy.Round == 100 ? 2000 : 0);
                Assert.Equal(bonus, run.Get<int>("Player_Score"));
                // A on the counted results starts level 2 in the play state.
                run.Press(Pad.A);
                run.Until(() => run.Get<int>("Level") == 2);
                Assert.Equal(state.Play, run.State);
            }
        }

        [Fact]
        public void Job06_CiviliansShotToTheAcceptableLossesEndTheGameAndAZeroScoreGoesBackToTheTitle()
        {
            using (Run run = new Run())
            {
                run.Play();
                // On level 1 the acceptable losses equal the number of humans placed.
                int humans = run.Get<System.Collections.Generic.List<Human>>("Humans").Count;
                Assert.Equal(run.Get<int>("Casualties_Max"), humans);
                // One civilian shot adds one casualty and marks exactly one Human as shot, which
                // is still short of losing.
                run.Shoot(p => !p.Is_Zombie);
                Assert.Equal(1, run.Get<int>("Casualties"));
                Assert.Single(run.Get<System.Collections.Generic.List<Human>>("Humans"), h => h.Is_Shot);
                Assert.False(run.Get<bool>("Lose"));
                // Lose shoots civilians until Lose is set; casualties then sit exactly on the
                // maximum and Win stays off.
                run.Lose();
                Assert.Equal(run.Get<int>("Casualties_Max"), run.Get<int>("Casualties"));
                Assert.False(run.Get<bool>("Win"));
                // A zero score makes no highscore, so A leads back to the title and the highscore
                // prompt never prints.
                run.Press(Pad.A);
                run.Until(() => run.State == state.Title);
                Assert.DoesNotContain("NEW HIGHSCORE", run.Output.ToString());
            }
        }

        [Fact]
        public void Job07_HighscoresShowTheTableAndBReturns()
        {
            // The save is written before the Run exists so that the game loads a full table: a
            // first name of fifteen wide W characters, scores from 1000 down to 100 and levels
            // from 10 down to 1.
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
                // Ordinary names draw at 0.75; only the wide first name gets a smaller scale,
                // small enough to pass the width check below.
                Assert.Equal(0.75f, scale[1]);
                Microsoft.Xna.Framework.Graphics.SpriteFont font = run.Get<Microsoft.Xna.Framework.Graphics.SpriteFont>("Font_Large");
                Assert.True(scale[0] < 0.75f);
                Assert.True(540 - font.MeasureString("WWWWWWWWWWWWWWW").X * scale[0] >= 127.9f);
                run.Press(Pad.B);
                run.Until(() => run.State == state.Title);
            }
        }
    
        [Fact]
        public void Job08_HardcoreIsLockedUntilSavedAsUnlockedThenStartsAtLevel21()
        {
            // With no save, hardcore is locked: picking item 1 leaves the game on the title and
            // starts no fade.
            using (Run run = new Run(bought: true))
            {
                run.Menu();
                run.Pick(1);
                run.Frames(30);
                Assert.Equal(state.Title, run.State);
                Assert.False(run.Fading);
            }
            string home = Directory.CreateTempSubdirectory("hsz").FullName;
            Directory.CreateDirectory(Path.Combine(home, "SavedGames", "HSZ_Save"));
            // A save with Hardcore_Unlocked true and ten empty entries is written before the
            // second Run.
            File.WriteAllText(Path.Combine(home, "SavedGames", "HSZ_Save", "HSZ_Save.sav"),
                "<?xml version=\"1.0\"?><SaveGameData><Hardcore_Unlocked>true</Hardcore_Unlocked><Score>"
                + string.Concat(Enumerable.Repeat("<score><Name>........</Name><Score>0</Score><Level>0</Level></score>", 10)) + "</Score></SaveGameData>");
            using (Run run = new Run(bought: true, home: home))
            {
                run.Menu();
                // Hardcore starts at level 21, with the score, time limit and bite timer that the
                // asserts below expect.
                run.Pick(1);
                run.Until(() => run.State == state.Play && !run.Fading);
                Assert.Equal(21, run.Get<stage>("Stage").Level);
                Assert.Equal(130000, run.Get<int>("Player_Score"));
                Assert.Equal(180, run.Get<int>("Max_Seconds"));
                Assert.Equal(300, run.Get<int>("Bite_Timer_Max"));
            }
        }

        [Fact]
        public void Job09_BrassfieldArcadeMovesWrapsAndZooms()
        {
            using (Run run = new Run())
            {
                run.Menu();
                run.Pick(3);
                // Item 3 opens the Sdg state, whose ZoomInput starts on image 17.
                run.Until(() => run.State == state.Sdg && !run.Fading);
                ZoomInput sdg = run.Get<ZoomInput>("SDG");
                Assert.Equal(17, sdg.Image);
                // Two frames of D-pad right start one move; once Move_Duration runs out the image
                // is 18.
                run.Hold(Pad.Right, true);
                run.Frames(2);
                run.Hold(Pad.Right, false);
                Assert.True(sdg.Move_Duration > 0);
                run.Until(() => sdg.Move_Duration == 0);
                Assert.Equal(18, sdg.Image);
                // The stick steps left one image at a time down to 0, and each move finishes
                // before the next begins; from 0 one more left wraps round to 33.
                while (sdg.Image != 0)
                {
                    run.Axis(Run.LeftX, -1);
                    run.Frames(2);
                    run.Axis(Run.LeftX, 0);
                    run.Until(() => sdg.Move_Duration == 0);
                }
                run.Hold(Pad.Left, true);
                run.Frames(2);
                run.Hold(Pad.Left, false);
                run.Until(() => sdg.Move_Duration == 0);
                Assert.Equal(33, sdg.Image);

                // Once the zoom-in is complete, A, B and Back each unzoom and the timer runs back
                // to 0 without leaving the state; only Back while unzoomed returns to the title.
                run.Press(Pad.A);
                run.Until(() => sdg.Zoom_Timer == sdg.Zoom_Timer_Max);
                run.Press(Pad.A);
                Assert.False(sdg.Is_Zoomed);
                run.Press(Pad.A);
                run.Press(Pad.B);
                Assert.False(sdg.Is_Zoomed);
                run.Press(Pad.A);
                run.Press(Pad.Back);
                Assert.False(sdg.Is_Zoomed);
                run.Until(() => sdg.Zoom_Timer == 0);
                Assert.Equal(state.Sdg, run.State);
                run.Press(Pad.Back);
                run.Until(() => run.State == state.Title);
            }
        }

        [Fact]
        public void Job10_MusicTurnsTheMusicCategoryOffAndOn()
        {
            using (Run run = new Run())
            {
                run.Menu();
                // The first pick of item 4 turns music off and sets the Music category's volume to
                // 0; A turns it back on at 1.
                run.Pick(4);
                Assert.False(run.Get<bool>("Music_Is_On"));
                Assert.Equal(0f, Volume(run));
                run.Press(Pad.A);
                Assert.True(run.Get<bool>("Music_Is_On"));
                Assert.Equal(1f, Volume(run));
            }
        }

        /// <summary>
        /// Checks that the Volume field is the Music category, then reads element 0 of the
        /// category's private _volume array through reflection.
        /// </summary>
        static float Volume(Run run)
        {
            AudioCategory music = run.Get<AudioCategory>("Volume");
            Assert.Equal("Music", music.Name);
            return ((float[])typeof(AudioCategory).GetField("_volume", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(music))[0];
        }

        [Fact]
        public void Job11_StartPausesWithTheTrailerAndStartOrBResumes()
        {
            using (Run run = new Run())
            {
                run.Play();
                VideoPlayer player = run.Get<VideoPlayer>("player");
                run.Press(Pad.Start);
                Assert.True(run.Get<bool>("Pause"));
                Assert.Equal(MediaState.Playing, player.State);
                run.Press(Pad.A);
                Assert.Equal(0f, player.Volume);
                run.Press(Pad.A);
                Assert.Equal(1f, player.Volume);
                run.Press(Pad.Start);
                Assert.False(run.Get<bool>("Pause"));
                Assert.Equal(MediaState.Stopped, player.State);
                run.Press(Pad.Start);
                Assert.True(run.Get<bool>("Pause"));
                run.Press(Pad.B);
                Assert.False(run.Get<bool>("Pause"));
            }
        }

        [Fact]
        public void Job12_BackAsksToQuitAndKeepPlayingStaysOrReturnToTitleLeaves()
        {
            // The first quit box reads 1 and play goes on; the second reads 2 and the game returns
            // to the title.
            using (Run run = new Run("1\n2\n"))
            {
                run.Play();
                run.Press(Pad.Back);
                Assert.Contains("QUIT GAME?", run.Output.ToString());
                // Waits for the box to close, then runs 40 frames to show that the game stays in
                // play.
                run.Until(() => !run.Get<error>("Error").Show);
                run.Frames(40);
                Assert.Equal(state.Play, run.State);
                run.Press(Pad.Back);
                run.Until(() => run.State == state.Title);
            }
        }

        [Fact]
        public void Job13_TrialStopsAtLevel4AndLeadsToThePurchaseBox()
        {
            using (Run run = new Run())
            {
                run.Menu();
                // In trial mode item 5 prints the profile-required message; once that box closes,
                // item 0 starts play.
                run.Pick(5);
                Assert.Contains("A signed in gamer profile is required to unlock the full game", run.Output.ToString());
                run.Until(() => !run.Get<error>("Error").Show);
                run.Pick(0);
                run.Until(() => run.State == state.Play && !run.Fading);
                // Levels 1 to 3 are each won and continued; on level 4 the stick no longer moves
                // the scope, and B puts up one more MESSAGE FOR PLAYER 1 box.
                for (int level = 1; level < 4; level++)
                {
                    run.Win();
                    run.Press(Pad.A);
                    run.Until(() => run.Get<int>("Level") == level + 1 && !run.Fading);
                }
                Microsoft.Xna.Framework.Vector2 at = run.Scope.Position;
                run.Axis(Run.LeftX, 1);
                run.Frames(5);
                run.Axis(Run.LeftX, 0);
                Assert.Equal(at, run.Scope.Position);
                // Split length is the number of occurrences plus one, so comparing two lengths
                // counts the new boxes.
                int boxes = run.Output.ToString().Split("MESSAGE FOR PLAYER 1").Length;
                run.Press(Pad.B);
                Assert.Equal(boxes + 1, run.Output.ToString().Split("MESSAGE FOR PLAYER 1").Length);
            }
        }

        [Fact]
        public void Job14_AHighscoreIsSavedCutAndSortedAndLoadedNextRunAndACorruptSaveIsRefused()
        {
            string home;
            // The name answer is 22 characters long; the table keeps its first 15.
            using (Run run = new Run("Twenty Characters Long\n"))
            {
                home = run.Home;
                run.Play();
                run.Win();
                // This is the score after winning level 1; level 2 is then lost, so the new top
                // entry holds this score at level 2, above the default dotted entries.
                int score = run.Get<int>("Player_Score");
                run.Press(Pad.A);
                run.Until(() => run.Get<int>("Level") == 2 && !run.Fading);
                run.Lose();
                run.Press(Pad.A);
                run.Until(() => run.State == state.Highscores);
                Assert.Contains("NEW HIGHSCORE!", run.Output.ToString());
                score[] table = run.Get<score[]>("Score");
                Assert.Equal("Twenty Characte", table[0].Name);
                Assert.Equal(score, table[0].Score);
                Assert.Equal(2, table[0].Level);
                Assert.Equal("........", table[1].Name);
                // Waiting for SaveGameRequested to drop to 0 lets the save finish before Dispose,
                // so the file can be read after the block.
                run.Until(() => run.Get<int>("SaveGameRequested") == 0);
            }
            Assert.Contains("<Name>Twenty Characte</Name>", File.ReadAllText(Path.Combine(home, "SavedGames", "HSZ_Save", "HSZ_Save.sav")));
            using (Run run = new Run(home: home))
            {
                run.Menu();
                Assert.Equal("Twenty Characte", run.Get<score[]>("Score")[0].Name);
                // Overwrites the save with cut-off XML after this run has loaded, for the next run
                // to find.
                File.WriteAllText(run.SaveFile, "<SaveGameData><Score>");
            }
            using (Run run = new Run("1\n", home: home))
            {
                run.Title();
                // Start is held for six frames; the load error box, answered with 1, must appear
                // only once and leave the game on Press Start with no data loaded.
                run.Hold(Pad.Start, true);
                run.Frames(6);
                run.Hold(Pad.Start, false);
                run.Until(() => run.Output.ToString().Contains("FILE LOAD ERROR") && !run.Get<error>("Error").Show && run.Get<bool>("Press_Start"));
                run.Frames(30);
                Assert.Equal(2, run.Output.ToString().Split("FILE LOAD ERROR").Length);
                Assert.True(run.Get<bool>("Press_Start"));
                Assert.False(run.Get<bool>("DataLoaded"));
            }
            // A save file that another program holds open cannot be opened: the same box, no crash.
            using (Run run = new Run("1\n", home: home))
            using (FileStream held = new FileStream(run.SaveFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // The stream is opened after the Run because it needs run.SaveFile; at the end it
                // is disposed first and the Run second.
                run.Title();
                run.Press(Pad.Start);
                run.Until(() => run.Output.ToString().Contains("FILE LOAD ERROR") && !run.Get<error>("Error").Show && run.Get<bool>("Press_Start"));
                Assert.False(run.Get<bool>("DataLoaded"));
            }
        }

        [Fact]
        public void Job15_AChangedProfileARemovedDeviceAndAnUnpluggedControllerEachGiveTheirBox()
        {
            // Five answers of 1, read in turn from standard input, cover the boxes this test
            // raises.
            using (Run run = new Run("1\n1\n1\n1\n1\n"))
            {
                run.Play();
                // Another name for player one raises the box that names the original user; putting
                // the original back lets the box close.
                Gamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One] = new SignedInGamer("Someone Else");
                run.Until(() => run.Output.ToString().Contains("You must Sign In to the Profile '" + System.Environment.UserName + "' to continue"));
                Gamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One] = new SignedInGamer(System.Environment.UserName);
                run.Until(() => !run.Get<error>("Error").Show);

                StorageDevice device = run.Get<StorageDevice>("storagedevice");
                // A disconnected storage device gives the Memory Unit Removed box; reconnecting it
                // lets the box close and the data load again.
                device.IsConnected = false;
                run.Until(() => run.Output.ToString().Contains("Memory Unit Removed"));
                device.IsConnected = true;
                run.Until(() => !run.Get<error>("Error").Show && run.Get<bool>("DataLoaded"));

                // Unplug detaches the test's pad and runs MonoGame's SDL loop once so that the
                // removal is seen; the game stays in play with the disconnect box up.
                run.Unplug();
                run.Until(() => run.Output.ToString().Contains("CONTROLLER 1 DISCONNECTED"));
                Assert.Equal(state.Play, run.State);
            }
        }
    }
}
