/*
 * Holds the state of one gamer services message box: the requesting player, title, text, button
 * labels, icon, the pending asynchronous result and status flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Head_Shot_Z
{
    // ERROR VARIABLES
    class error
    {
        public PlayerIndex Player;
        public bool Requested, Show, Warned, No_Load; public IAsyncResult Result;
        public string Title, Text;
        public List<string> Buttons;
        public MessageBoxIcon Alert;
    }
}
