/*
 * Shows the session lobby and starts the match once everyone is ready. HandleInput toggles the
 * first local gamer's ready flag or leaves the session; Update, on the host only, calls StartGame
 * when the lobby is full and every gamer is ready. StartGame raises GameStarted on each machine,
 * and the handler fills the shared game info for a one-against-one human match, exits every screen
 * but the pool screen and starts a new game there with this session. The handler is subscribed in
 * the constructor and removed in UnloadContent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// The session's lobby: the gamers and whether they are ready. A marks the local gamer ready,
    /// B offers to leave the session. Once both gamers are ready the host starts the game; on
    /// each machine the host takes team 1 and the other gamer team 2, and the match begins on
    /// the pool screen with the session.
    /// </summary>
    class poolliveLobbyScreen : GameScreen
    {
        NetworkSession networkSession;

        public poolliveLobbyScreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            networkSession.GameStarted += GameStarted;
        }

        public override void UnloadContent()
        {
            // Unsubscribing keeps a closed lobby from reacting to a later GameStarted on the same
            // session.
            networkSession.GameStarted -= GameStarted;
        }

        public override void HandleInput(InputState input)
        {
            // Input is ignored once the session is disposed or has no local gamer, so
            // LocalGamers[0] is always present below.
            if (networkSession.IsDisposed || networkSession.LocalGamers.Count == 0) return;
            LocalNetworkGamer localgamer = networkSession.LocalGamers[0];
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(localgamer.SignedInGamer.PlayerIndex, out playerIndex))
            {
                // A toggles ready, so pressing it again takes the gamer back out of ready.
                localgamer.IsReady = !localgamer.IsReady;
            }
            else if (input.IsMenuCancel(localgamer.SignedInGamer.PlayerIndex, out playerIndex))
            {
                poolNetworkSessionComponent.poolLeaveSession(ScreenManager);
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (IsExiting || networkSession.IsDisposed) return;
            // Only the host starts the game, only while still in the lobby, and only when the
            // gamer count equals MaxGamers.
            if (networkSession.IsHost && networkSession.SessionState == NetworkSessionState.Lobby
                && networkSession.AllGamers.Count == poolNetworkSessionComponent.MaxGamers)
            {
                bool everyoneready = true;
                foreach (NetworkGamer gamer in networkSession.AllGamers)
                {
                    // One gamer not ready keeps the game from starting.
                    if (!gamer.IsReady) everyoneready = false;
                }
                if (everyoneready)
                {
                    networkSession.StartGame();
                }
            }
        }

        void GameStarted(object sender, GameStartedEventArgs e)
        {
            poolgameinfostorage gameinfo = (poolgameinfostorage)Program.currentgameinfostorage;
            LocalNetworkGamer localgamer = networkSession.LocalGamers[0];
            // Host and client agree on teams: the host is team 0 on both machines, and the other
            // gamer is team 1.
            int localteam = networkSession.IsHost ? 0 : 1;
            gameinfo.poolaigame = false;
            gameinfo.torny = false;
            gameinfo.numberofplayer1 = 1;
            gameinfo.numberofplayer2 = 1;
            // Stores the pad index plus one, so PlayerIndex.One is stored as 1.
            gameinfo.teamsplayers[localteam, 0].controlermethod = (int)localgamer.SignedInGamer.PlayerIndex + 1;
            gameinfo.teamsplayers[localteam, 0].localplayer = true;
            gameinfo.teamsplayers[localteam, 0].aiplayer = false;
            // The opponent on the other machine is set to controlermethod 5 and marked neither
            // local nor AI.
            gameinfo.teamsplayers[1 - localteam, 0].controlermethod = 5;
            gameinfo.teamsplayers[1 - localteam, 0].localplayer = false;
            gameinfo.teamsplayers[1 - localteam, 0].aiplayer = false;
            // Every other screen, this lobby included, exits so that only the pool screen is left
            // to play the match.
            foreach (GameScreen screen in ScreenManager.GetScreens())
            {
                if (!(screen is poolscreen))
                {
                    screen.ExitScreen();
                }
            }
            // The session is set on the shared pool screen before newgame, so newgame already has
            // it.
            NormalMappingEffectGame.currentpoolscreen.networkSession = networkSession;
            NormalMappingEffectGame.currentpoolscreen.newgame();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            float fade = TransitionAlpha / 255f;
            // Darkens the screens below to two thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack((int)(TransitionAlpha * 2 / 3));
            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2f - 250, 120);
            // The text slides left by the square of the transition position, for example 0.5 gives
            // 64 pixels and 1 gives 256.
            position.X -= (float)Math.Pow(TransitionPosition, 2) * 256;
            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Lobby", position + new Vector2(2, 2), Color.Black * fade, 0, Vector2.Zero, 1.25f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Lobby", position, Color.White * fade, 0, Vector2.Zero, 1.25f, SpriteEffects.None, 0);
            position.Y += 80;
            if (!networkSession.IsDisposed)
            {
                foreach (NetworkGamer gamer in networkSession.AllGamers)
                {
                    string text = gamer.Gamertag + (gamer.IsHost ? " (host)" : "") + (gamer.IsReady ? "  - Ready" : "");
                    spriteBatch.DrawString(font, text, position + new Vector2(1, 1), Color.Black * fade);
                    spriteBatch.DrawString(font, text, position, (gamer.IsReady ? Color.LightGreen : Color.White) * fade);
                    position.Y += 50;
                }
            }
            position.Y += 30;
            spriteBatch.DrawString(font, "A: Ready   B: Leave", position, Color.White * fade, 0, Vector2.Zero, .8f, SpriteEffects.None, 0);
            spriteBatch.End();
        }
    }
}
