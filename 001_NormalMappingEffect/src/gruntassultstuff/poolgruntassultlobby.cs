/*
 * Lobby screen for a network session that keeps jiggruntassultlobby's behaviour, but uses
 * half-second transitions and, once the base content is loaded, switches to this game's huge font
 * and message box textures.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ExtreameJigsawMadness.jigscreens;
using Microsoft.Xna.Framework.Net;
namespace NormalMappingEffect.gruntassultstuff
{
    class poolgruntassultlobby : jiggruntassultlobby
    {
        public poolgruntassultlobby(NetworkSession networkSession)
            : base(networkSession)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void LoadContent()
        {
            base.LoadContent();

            // These run after base.LoadContent, so they win over any values the base sets on
            // ScreenManager.
            ScreenManager.font = content.Load<SpriteFont>("Fonts\\mainfonthuge");
            ScreenManager.messageboxbackground = "textures\\newiconbackground";
            ScreenManager.messageboxfill = "textures\\newtickbox";
        }
    }

}
