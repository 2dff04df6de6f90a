/*
 * Runs the game's main loop: it creates the graphics device and XACT audio, loads content in
 * stages, and routes each Update and Draw call to a per-screen handler chosen by the shared State
 * field. State starts at Load, so the first frames draw only the upsell image and "LOADING" from
 * what LoadContent has loaded, while Load waits a few frames before loading everything else,
 * calling Init_Game and fading to the splash screen. Update holds back screen handlers while an
 * error is shown, the Guide is open, a save is pending or a fade is running. Draw paints the
 * current screen, then the save and loading bars, then the fade overlay on top.
 */
#region Using Statements
using System;
using System.IO;

using System.Collections.Generic;

using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Head_Shot_Z {
	public partial class Game1 : Microsoft.Xna.Framework.Game {

		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		GamePadState Control;
		state TargetState;
		/// <summary>
		/// Starting at Load makes the first Update call Load and the first Draw use only Font and
		/// image_upsell, the two assets LoadContent provides.
		/// </summary>
		state State = state.Load;
		error Error = new error();
		ZoomInput SDG = new ZoomInput();
		SpriteFont Font;
		SpriteFont Font_Large;
		bool Uses_Data = true;
		bool DataLoaded = false;

		#region Saving
		bool New_Highscore = false;
		bool Highscore_Entered = false;
		bool Signed_In = false;
		StorageDevice storagedevice;
        IAsyncResult iasyncresult;
		IAsyncResult Keyboard_Result;
		FileStream filestream;
		StorageContainer container;
		SaveGameData savegamedata = new SaveGameData();
		/// <summary>
		/// Countdown of frames before a save; while above zero, Update calls no screen handler and
		/// Draw shows Save_Text in a bar. Set to 2, the first frame only drops it to 1 while the
		/// bar is drawn, and the next frame calls SaveData and drops it to 0.
		/// </summary>
		int SaveGameRequested = 0;
		bool StorageDeviceSelected = false;
		string Primary_Player_Name;
		string File_Name = "HSZ_Save";
		#endregion

		#region Audio
		AudioCategory Volume;
		AudioEngine MyAudioEngine;
		WaveBank MyWaveBank;
		SoundBank MySoundBank;
		Cue Voice;
		Cue Music;
		Cue Wind;
		Cue Silver;
		Cue Title;
        
		#endregion

		#region Images
		Texture2D image_title;
		Texture2D image_help;
		Texture2D image_box;
		Texture2D image_control_lb;
		Texture2D image_mirovia_bar;
		Texture2D image_mirovia_back;
		Texture2D image_mirovia_arrow;
		Texture2D image_mirovia_controls;
		Texture2D image_mirovia_logo;
		Texture2D image_mirovia_coin;
		Texture2D image_mirovia_coin_blood;
        Texture2D image_control_a;
		Texture2D image_control_b;
		Texture2D image_control_x;
		Texture2D image_control_y;
		Texture2D image_control_back;
		/// <summary>
		/// Loaded in Load from "MIROVIA/cover (0)" through "MIROVIA/cover (33)"; it has 34 slots,
		/// the same count as Titles.
		/// </summary>
		Texture2D[] image_covers = new Texture2D[34];
		#endregion

		#region String arrays
		/// <summary>
		/// 34 entries, matching the length of image_covers, so one index is in range for both
		/// arrays.
		/// </summary>
		string[] Titles = new string[34] {
			"A Killer's Dream",
			"Crisis Nuclear Holocaust",
			"Mirror",
			"Advanced Rock Paper Scissors",
			"Arrow Run",
			"Bed Time Nursery Rhymes",
			"Blow",
			"Cassie's Corner",
			"Drop Zone",
			"Head Shot",
			"Head Shot 2",
			"Head Shot Z",
			"The Secret To The Perfect Pickup Line",
			"Reef Rave",
			"The Drinking Game",
			"The Headsman",
			"Wacky Water Fun",
			"War: The Card Game Advanced",
			"Who Did I Date Last Night?",
			"Don't Be Nervous Talking To Girls",
			"Hotel Danger",
			"Boom Chick Chick",
			"Mind Warp",
			"Murder On Snake Road",
			"Asylum",
			"Hockey Fights",
			"Toad Man's Bizarre Quest",
			"Catch Me If You Can",
			"Johnny's Minefield",
			"Johnny's Skydiving Lessons",
			"Ranger",
			"Try Not To Fart",
			"RAID",
			"So Many Girls So Little Time"
		};
		/// <summary>
		/// Draw shows the loading bar over the screen only while this is false, with a profile
		/// signed in and save data not yet loaded.
		/// </summary>
		bool Press_Start = true;
		#endregion

		bool Back_Pressed;
		bool A_Pressed;
		bool B_Pressed;
		bool Is_Guest = false;
		bool Guide_Paused = false;

		#region Form related
		bool Music_Is_On = true;
		int Primary_Pad = 0;
		/// <summary>
		/// Alpha of the black full-screen box drawn last in Draw; any value above zero draws it,
		/// and screen handlers run in Update only while both Fade and FadeTarget are zero.
		/// </summary>
		int Fade = 0;
		int FadeTarget = 0;
		int Splash_Counter = 0;
		/// <summary>
		/// Load decrements this each call and loads content on the call where it reaches zero: 3
		/// becomes 2, then 1, then 0 on the third call, so the loading screen is drawn on earlier
		/// frames before the long load blocks.
		/// </summary>
		int Load_Wait = 3;
		int Pause_Counter = 0;
		float Pulse = 0;
		/// <summary>
		/// Advanced by one per frame in the Splash and Sdg states and reset to 0 at 360; exact
		/// whole-number steps let the float equality test match.
		/// </summary>
		float Coin = 0;
		#endregion

		#region Colours
		Color Text_Color = Color.Black;
		#endregion

		#region Health Bar Related
		int Bar = 100;
		#endregion

		#region bool
		bool RT_Pressed = false;
		bool LT_Pressed = false;
		bool Win = false;
		bool Lose = false;
		bool Pause = false;
		bool Start_Pressed = false;
		bool Move_Pressed = false;

		//Unlocks
		bool I_Bought_The_Game = false;
		bool Slow_Mo_On = false;
		bool Hardcore_Unlocked = false;
		bool Shoot_Silver = false;
		bool Panic = false;
		bool Zero_Casualties = false;
		#endregion

		#region int
		int Level = 0;
		int Player_Score = 0;
		int Menu_Selection = 0;
		int Zombies = 0;
		int Zombies_Left = 0;
		int Casualties = 0;
		int Casualties_Max = 0;
		int Slow_Mo_Zombie = 0;
		int Bite_Timer_Max = 0;
		int Max_Seconds = 0;
		int Civ_Ina_Row = 0;
		int VO_Delay = 0;
		#endregion

		#region floats
		float Scale = 0f;
		float Scale_Min;
		float Scale_Factor;
		float Scale2 = 0f;
		float Scale_Min2;
		float Scale_Factor2;
		float Max_People = 0f;
		float Slow_Mo = 0f;
		float Slow_Mo_Max = 300f;
		float Slow_Inc = 0f;
		float Bullet_Rotation = 0f;
		float Back_Zoom = 0f;
		#endregion

		#region objects
		stage Stage = new stage();
		scope Scope = new scope();
		accuracy Accuracy = new accuracy();
		endlevel Endlevel = new endlevel();
		intro Intro = new intro();

		#region People lists
		List<person> Person;
		List<blood> Blood;
		List<car> Car;

		List<Human> Humans;
		List<Human> Zombies2;
		
		#endregion

		//People
		Texture2D[] People = new Texture2D[43];
		Texture2D[] Zombie = new Texture2D[43];
		Texture2D[] Headless = new Texture2D[43];
		Texture2D[] Chunk = new Texture2D[22];
		
		/// <summary>
		/// Set in Load to the centre of People[0]; width and height are halved as integers before
		/// becoming floats.
		/// </summary>
		Vector2 Man_Origin;
		Vector2 Laser_Position;
		Texture2D image_scope;
		Texture2D image_blood;
		Texture2D image_scope_open;
		Texture2D image_innocent;
		Texture2D image_score;
		Texture2D image_results;
		Texture2D image_grey_a;
		Texture2D image_stage4extra;
		Texture2D image_stage2extra;
		Texture2D image_stage10extra;
		Texture2D image_unlock;
		Texture2D image_menu_pointer;
		Texture2D image_highscores;
		Texture2D image_bullet;
		Texture2D image_sight;
		Texture2D image_title_scope;
		Texture2D image_X;
		Texture2D image_volume0;
		Texture2D image_volume1;
		Texture2D image_stage10back;
		Texture2D image_stage10front;
		Texture2D image_stage1back;
		Texture2D image_stage1boat;
		Texture2D image_stage1front;
		Texture2D image_stage2back;
		Texture2D image_stage2front;
		Texture2D image_stage3back;
		Texture2D image_stage3front;
		Texture2D image_stage4back;
		Texture2D image_stage4front;
		Texture2D image_stage5back;
		Texture2D image_stage5car1;
		Texture2D image_stage5car2;
		Texture2D image_stage5car3;
		Texture2D image_stage5front;
		Texture2D image_stage6back;
		Texture2D image_stage6front;
		Texture2D image_stage7frontandback;
		Texture2D image_stage8back;
		Texture2D image_stage8front;
		Texture2D image_stage9frontandback;
		Texture2D[] image_new_a = new Texture2D[4];
		Texture2D[] image_new_b = new Texture2D[4];
		Texture2D[] image_old = new Texture2D[4];
		Texture2D image_frame;
		Texture2D image_raid_title;
		Texture2D image_upsell;
		
		/// <summary>
		/// Ten entries, each created in Init_Game; Highscores_Display and Highscores_Scale have the
		/// same length.
		/// </summary>
		score[] Score = new score[10];
		string[] Highscores_Display = new string[10];
		float[] Highscores_Scale = new float[10];
		#endregion


		string Show_Score;
		string Save_Text;
		string[] Menu_Items = new string[6] {
			"Play",
			"Hardcore",
			"Highscores",
			"Brassfield Arcade",
			"Music",
			"Unlock Full Game"
		};

		Color Target_Colour = Color.Yellow;

		Video Raid;
		Texture2D videoTexture;
		/// <summary>
		/// Created with the game; the Raid video it can play is loaded later, in Load.
		/// </summary>
		VideoPlayer player = new VideoPlayer();

		/// <summary>
		/// Requests a 1280x720 back buffer, which matches the 640,360 screen centre and the
		/// 1280x720 fade rectangle used in Draw. The GamerServicesComponent is added so the Guide
		/// calls in Update and Init_Game have gamer services available.
		/// </summary>
		public Game1() {
			graphics = new GraphicsDeviceManager(this);
			
			graphics.PreferredBackBufferWidth = 1280;
			graphics.PreferredBackBufferHeight = 720;
			Content.RootDirectory = "Content";

			Components.Add(new GamerServicesComponent(this));
		}

		/// <summary>
		/// Builds the XACT engine, wave bank and sound bank from the Content folder and takes the
		/// "Music" category into Volume. All cues are fetched here, before Init_Title stops and
		/// replaces them, and the title cue starts at once. The audio is set up before
		/// base.Initialize, which in XNA goes on to call LoadContent.
		/// </summary>
		protected override void Initialize() {

			MyAudioEngine = new AudioEngine("Content\\audio.xgs");
			MyWaveBank = new WaveBank(MyAudioEngine, "Content\\Wave Bank.xwb");
			MySoundBank = new SoundBank(MyAudioEngine, "Content\\Sound Bank.xsb");
			Volume = MyAudioEngine.GetCategory("Music");

			Voice = MySoundBank.GetCue("HeadshotZ_Intro");
			Music = MySoundBank.GetCue("ambient");
			Wind = MySoundBank.GetCue("wind");
			Silver = MySoundBank.GetCue("silverdollar");
			Title = MySoundBank.GetCue("title");
			Title.Play();

			base.Initialize();
		}

		/// <summary>
		/// Loads only the font and upsell image that the Load state's Draw needs; everything else
		/// waits for Load.
		/// </summary>
		protected override void LoadContent() {
			spriteBatch = new SpriteBatch(GraphicsDevice);
			Font = Content.Load<SpriteFont>("Font");
			image_upsell = Content.Load<Texture2D>("upsell");
		}
		/// <summary>
		/// Sets I_Bought_The_Game from the Guide's trial flag and fills Score with new score
		/// objects, giving savegamedata.Score a new one at each index too. savegamedata.Score must
		/// have at least Score.Length (10) slots or the loop throws.
		/// </summary>
		void Init_Game() {
			if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) I_Bought_The_Game = false; else I_Bought_The_Game = true;
			for (int a = 0; a < Score.Length; a++) {
				Score[a] = new score();
				savegamedata.Score[a] = new score();
			}
		}

		/// <summary>
		/// Resets the run and audio for the title screen, then sets State last. An XACT cue cannot
		/// be replayed once stopped, so Wind and Voice are stopped and replaced with fresh cues
		/// from the sound bank, and only the new Voice cue is played. The title music is fetched
		/// again only when it is not playing, so music that is already running carries on without a
		/// restart.
		/// </summary>
		void Init_Title() {
			Back_Zoom = 0.75f;
			Player_Score = 0;
			Level = 0;
			Stage.Level = 0;
			Max_People = 39f;

			Max_Seconds = 300;
			Bite_Timer_Max = 780;

			Wind.Stop(AudioStopOptions.Immediate);
			Wind = MySoundBank.GetCue("wind");

			Voice.Stop(AudioStopOptions.Immediate);
			Voice = MySoundBank.GetCue("HeadshotZ_Title");
			Voice.Play();

			Menu_Selection = 0;
			Accuracy = new accuracy();

			if (!Title.IsPlaying) {
				Title = MySoundBank.GetCue("title");
				Title.Play();

			}
			State = state.Title;
		}

		protected override void UnloadContent() { }


		/// <summary>
		/// Each frame, in order: show any error, then, if neither an error nor the Guide is up, run
		/// one step of a pending save, or, when no fade is active, check the profile and trial mode
		/// and call the current screen's handler. After that it advances Coin, pauses or resumes
		/// play around the Guide, and updates the XACT engine, which must happen every frame for
		/// cues to play.
		/// </summary>
		protected override void Update(GameTime gameTime) {
			if (Error.Show) Error_Show();

			if (!Error.Show && !Guide.IsVisible) {
				if (SaveGameRequested > 0) {
					if (SaveGameRequested == 1) SaveData();
					SaveGameRequested--;
				} else {

					// Screen input is ignored until any fade has finished.
					if (Fade == 0 && FadeTarget == 0) {

						Check_Profile();
						Check_Trial_Mode();

						// Any state not named in this chain falls through to Play_Nav, and Draw
						// does the same with Play_Draw.
						if (State == state.Load) Load();
						else if (State == state.Splash) Splash_Nav();
						else if (State == state.Intro) Intro_Nav();
						else if (State == state.Title) Title_Nav();
						else if (State == state.Highscores) Highscores_Nav();
						else if (State == state.Sdg) SDG_Nav();
						else Play_Nav();
					}
				}
			}

			if (State == state.Splash || State == state.Sdg) {
				Coin++;
				if (Coin == 360) Coin = 0;
			}


			//Paused
			if (Guide.IsVisible && State == state.Play && !Pause) {
				// The flag records that the Guide caused this pause, so the check below resumes
				// play only in that case and not after a pause the player made.
				Guide_Paused = true;
				Pause_Game();
			}

			if (!Guide.IsVisible && State == state.Play && Pause && Guide_Paused == true) UnPause_Game();

			MyAudioEngine.Update();
			base.Update(gameTime);
		}

		/// <summary>
		/// Draws with non-premultiplied alpha. The current screen goes first, then the save bar and
		/// the loading bar, and finally the fade box, so a fade darkens every layer, overlays
		/// included.
		/// </summary>
		protected override void Draw(GameTime gameTime) {
			
			GraphicsDevice.Clear(Color.Black);
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

			if (State == state.Load) {
				spriteBatch.Draw(image_upsell, Vector2.Zero, Color.White);
				// Centred at 640,485: the origin is half the text width and half the height of
				// "0", drawn at 0.75 scale.
				spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 485), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
			} else if (State == state.Intro) Intro_Draw();
			else if (State == state.Title) Title_Draw();
			else if (State == state.Highscores) Highscores_Draw();
			else if (State == state.Splash) Splash_Draw();
			else if (State == state.Sdg) SDG_Draw();
			else Play_Draw();

			if (SaveGameRequested > 0) {
				// Bar and text share the screen centre 640,360, using the same centring as the
				// loading text.
				spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1f, SpriteEffects.None, 0);
				spriteBatch.DrawString(Font, Save_Text, new Vector2(640, 362), Color.White, 0, new Vector2(Font.MeasureString(Save_Text).X / 2, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
			}

			if (Signed_In && !Press_Start && !DataLoaded && !Error.No_Load) {
				spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1f, SpriteEffects.None, 0);
				spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 362), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
			}
			FadeScreen();
			// The white box texture is stretched to the whole screen and tinted black with alpha
			// Fade.
			if (Fade > 0) spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, Fade));
			spriteBatch.End();
			base.Draw(gameTime);
		}

		/// <summary>
		/// Waits until Load_Wait reaches zero, then loads every remaining asset in one call. After
		/// that it sets Man_Origin, builds the score arrays, plays the silver dollar cue and fades
		/// to the splash screen. Man_Origin needs People[0], so it must come after the loops.
		/// </summary>
		void Load() {
			if (Load_Wait > 0) Load_Wait--;
			if (Load_Wait == 0) {
				Raid = Content.Load<Video>("Raid");
				Font_Large = Content.Load<SpriteFont>("Font_Large");
				image_raid_title = Content.Load<Texture2D>("raid_title");

				image_volume0 = Content.Load<Texture2D>("volume0");
				image_volume1 = Content.Load<Texture2D>("volume1");

				image_frame = Content.Load<Texture2D>("intro/frames");
				image_stage2extra = Content.Load<Texture2D>("stage2extra");
				image_stage10extra = Content.Load<Texture2D>("stage10extra");
				image_stage4extra = Content.Load<Texture2D>("stage4extra");
				image_grey_a = Content.Load<Texture2D>("grey_a");
				image_results = Content.Load<Texture2D>("results");
				image_score = Content.Load<Texture2D>("score");
				image_innocent = Content.Load<Texture2D>("innocent");
				image_title = Content.Load<Texture2D>("title");
				image_help = Content.Load<Texture2D>("help");
				image_box = Content.Load<Texture2D>("box");
				image_control_a = Content.Load<Texture2D>("control_a");
				image_control_b = Content.Load<Texture2D>("control_b");
				image_control_x = Content.Load<Texture2D>("control_x");
				image_control_y = Content.Load<Texture2D>("control_y");
				image_control_lb = Content.Load<Texture2D>("control_lb");
				image_control_back = Content.Load<Texture2D>("back");
				image_mirovia_bar = Content.Load<Texture2D>("MIROVIA/mirovia_bar");
				image_mirovia_back = Content.Load<Texture2D>("MIROVIA/mirovia_back");
				image_mirovia_arrow = Content.Load<Texture2D>("MIROVIA/mirovia_arrow");
				image_mirovia_controls = Content.Load<Texture2D>("MIROVIA/mirovia_controls");
				image_mirovia_coin_blood = Content.Load<Texture2D>("MIROVIA/mirovia_coin_blood");
				image_mirovia_coin = Content.Load<Texture2D>("MIROVIA/mirovia_coin");
				image_mirovia_logo = Content.Load<Texture2D>("MIROVIA/mirovia_logo");
				image_stage10back = Content.Load<Texture2D>("stage10back");
				image_stage10front = Content.Load<Texture2D>("stage10front");
				image_stage1back = Content.Load<Texture2D>("stage1back");
				image_stage1boat = Content.Load<Texture2D>("stage1boat");
				image_stage1front = Content.Load<Texture2D>("stage1front");
				image_stage2back = Content.Load<Texture2D>("stage2back");
				image_stage2front = Content.Load<Texture2D>("stage2front");
				image_stage3back = Content.Load<Texture2D>("stage3back");
				image_stage3front = Content.Load<Texture2D>("stage3front");
				image_stage4back = Content.Load<Texture2D>("stage4back");
				image_stage4front = Content.Load<Texture2D>("stage4front");
				image_stage5back = Content.Load<Texture2D>("stage5back");
				image_stage5car1 = Content.Load<Texture2D>("stage5car1");
				image_stage5car2 = Content.Load<Texture2D>("stage5car2");
				image_stage5car3 = Content.Load<Texture2D>("stage5car3");
				image_stage5front = Content.Load<Texture2D>("stage5front");
				image_stage6back = Content.Load<Texture2D>("stage6back");
				image_stage6front = Content.Load<Texture2D>("stage6front");
				image_stage7frontandback = Content.Load<Texture2D>("stage7frontandback");
				image_stage8back = Content.Load<Texture2D>("stage8back");
				image_stage8front = Content.Load<Texture2D>("stage8front");
				image_stage9frontandback = Content.Load<Texture2D>("stage9frontandback");
				image_blood = Content.Load<Texture2D>("blood");
				image_scope = Content.Load<Texture2D>("scope");
				image_scope_open = Content.Load<Texture2D>("scope_open");
				image_unlock = Content.Load<Texture2D>("unlock");
				image_menu_pointer = Content.Load<Texture2D>("menu_pointer");
				image_highscores = Content.Load<Texture2D>("highscores");
				image_bullet = Content.Load<Texture2D>("bullet");
				image_sight = Content.Load<Texture2D>("sight");
				image_title_scope = Content.Load<Texture2D>("title_scope");
				image_X = Content.Load<Texture2D>("X");

				// Person files are numbered from 1 (People1 to People43), while cover and chunk
				// files are numbered from 0.
				for (int a = 0; a < People.Length; a++) People[a] = Content.Load<Texture2D>("people/People" + (a + 1).ToString());
				for (int a = 0; a < Zombie.Length; a++) Zombie[a] = Content.Load<Texture2D>("people/Peoplez" + (a + 1).ToString());
				for (int a = 0; a < Headless.Length; a++) Headless[a] = Content.Load<Texture2D>("people/Peopled" + (a + 1).ToString() + " copy");
				for (int a = 0; a < image_covers.Length; a++) image_covers[a] = Content.Load<Texture2D>("MIROVIA/cover (" + a.ToString() + ")");

				for (int a = 0; a < Chunk.Length; a++) Chunk[a] = Content.Load<Texture2D>("chunks/chunk" + a.ToString());

				// The two loops split intro images new1 to new4 and new5 to new8 into separate
				// arrays.
				for (int a = 0; a < image_new_a.Length; a++) image_new_a[a] = Content.Load<Texture2D>("intro/new" + (a + 1).ToString());
				for (int a = 0; a < image_new_b.Length; a++) image_new_b[a] = Content.Load<Texture2D>("intro/new" + (a + 5).ToString());
				for (int a = 0; a < image_old.Length; a++) image_old[a] = Content.Load<Texture2D>("intro/old" + (a + 1).ToString());


				Man_Origin = new Vector2(People[0].Width / 2, People[0].Height / 2);

				// Runs after the content loads and before the splash screen, so the score arrays
				// exist before any later screen reads them.
				Init_Game();

				Silver.Play();
				FadeTo(state.Splash);
			}
		}
	}
}
