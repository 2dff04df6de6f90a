// Stand-in for Microsoft.Xna.Framework.GamerServices (the Xbox Guide and Xbox LIVE), which MonoGame
// does not have and no machine here can reach. One local profile is signed in on PlayerIndex.One,
// nothing is bought (IsTrialMode stays true: only a test's own call may change it), and the Guide's
// message boxes and keyboard are written on standard output and answered from standard input.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Only two icons here, while XNA's MessageBoxIcon also has None and Error.
    /// </summary>
    public enum MessageBoxIcon
    {
        Warning,
        Alert
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            KeyboardGamePad.Attach();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardGamePad.Update();
            base.Update(gameTime);
        }
    }

    public class GamerPrivileges
    {
        /// <summary>
        /// This stub always gives false, whatever the profile, unlike XNA, where the value depends
        /// on the signed-in account's privileges.
        /// </summary>
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class SignedInGamer
    {
        public string Gamertag { get; private set; }
        public bool IsGuest { get { return false; } }
        public bool IsSignedInToLive { get { return false; } }
        public GamerPrivileges Privileges { get; private set; }

        internal SignedInGamer(string gamertag)
        {
            Gamertag = gamertag;
            Privileges = new GamerPrivileges();
        }
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; private set; }

        static Gamer()
        {
            SignedInGamers = new SignedInGamerCollection();
            SignedInGamers[PlayerIndex.One] = new SignedInGamer(Environment.UserName);
        }
    }

    public static class Guide
    {
        static volatile bool visible;
        static readonly StorageDevice device = new StorageDevice();

        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible { get { return visible; } }

        /// <summary>
        /// Both arguments are ignored and no pane is shown: the local user is signed in again on
        /// PlayerIndex.One only if that slot is empty.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
                Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer(Environment.UserName);
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("[Guide] There is no Xbox LIVE Marketplace here: the game stays in trial mode.");
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> list = new List<string>(buttons);
            Console.WriteLine("[Guide] " + title);
            Console.WriteLine(text);
            for (int i = 0; i < list.Count; i++)
                Console.WriteLine("  " + (i + 1) + ") " + list[i]);
            Console.WriteLine("Answer with a button's number (anything else cancels):");
            return Ask(callback, state, delegate(string line)
            {
                int number;
                if (line != null && int.TryParse(line.Trim(), out number) && number >= 1 && number <= list.Count)
                    return (int?)(number - 1);
                return (int?)null;
            });
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideResult)result).Result;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            Console.WriteLine("[Guide] " + title);
            Console.WriteLine(description + " (an empty line keeps \"" + defaultText + "\"):");
            return Ask(callback, state, delegate(string line)
            {
                if (line == null)
                    return null;
                return line.Length == 0 ? defaultText : line;
            });
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((GuideResult)result).Result;
        }

        /// <summary>
        /// This stub completes before returning, running the callback on the caller's thread with
        /// the one shared device and ignoring player, while XNA shows the player a selector.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(state);
            result.Complete(device, callback);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideResult)result).Result;
        }

        /// <summary>
        /// This stub makes no check that the Guide is already visible, unlike XNA, which throws
        /// GuideAlreadyVisibleException, so a second call starts a second reader.
        /// </summary>
        static IAsyncResult Ask(AsyncCallback callback, object state, Func<string, object> answer)
        {
            GuideResult result = new GuideResult(state);
            visible = true;
            Thread reader = new Thread(delegate()
            {
                string line = Console.In.ReadLine();
                result.Complete(answer(line), callback);
                visible = false;
            });
            reader.IsBackground = true;
            reader.Start();
            return result;
        }

        class GuideResult : IAsyncResult
        {
            readonly ManualResetEvent done = new ManualResetEvent(false);
            volatile bool completed;

            public object Result;
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return done; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get { return completed; } }

            public GuideResult(object state)
            {
                AsyncState = state;
            }

            public void Complete(object result, AsyncCallback callback)
            {
                Result = result;
                completed = true;
                done.Set();
                if (callback != null)
                    callback(this);
            }
        }
    }
}
