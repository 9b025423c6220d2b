/*
 * Builds the pool version of the main menu on top of the jigsaw main menu, overriding its entries,
 * title, info box and tip text. resetmenu lays out the entries, and each handler first makes sure
 * a gamer is signed in (credits excepted) and, for Hexy Trench and Grunt Assault, that the game is
 * not a trial. Game modes push lobby screens directly or through the loading screen; multiplayer
 * goes to session create or find for the first signed-in gamer. In a trial, confirming exit opens
 * the buy screen instead of quitting.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using HexyTrench;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using NormalMappingEffect.gruntassultstuff;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// The pool main menu, drawn over the computer-versus-computer rack. Every entry but the
    /// credits needs a signed-in gamer; in trial mode Hexy Trench and Grunt Assault lead to the
    /// locked-feature box. Once storage is chosen the saved high-score table is read as the
    /// jigsaw's menu reads it.
    /// </summary>
    public class poolmainmenu : MainMenuScreen
    {
        /// <summary>
        /// Swaps in the pool's game info storage and clears the two guide flags so storage
        /// selection starts again.
        /// </summary>
        public override void getnewstorage()
        {
            Program.currentgameinfostorage = new poolgameinfostorage();
            guidefinished = false;
            startedguideguide = false;
        }
        public override void LoadContent()
        {
            base.LoadContent();
            // Clearing logotexture after the base load leaves no logo, and the two box textures
            // are replaced by the pool versions.
            logotexture = null;
            textboxtexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackground");
            tickboxtexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackgroundoutside");
        }
        public override void drawtitle(Vector2 texttitalpos, Vector2 titlePosition, SpriteBatch spriteBatch, float hexyscale, Color titleColorblack, Color titleColor)
        {
            Vector2 titleoffset = new Vector2(2, 2);
            spriteBatch.DrawString(gameFont, "Snake Pool", titlePosition + titleoffset, titleColorblack, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            spriteBatch.DrawString(gameFont, "Snake Pool", titlePosition, titleColor, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
        }
        public override void drawinfobox(float wantedhight, float wantedwith, bool gruntassult, string text)
        {
            base.drawinfobox(wantedhight, wantedwith, gruntassult, text);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            // The info box text sits at a fixed point that depends on whether the screen is
            // widescreen.
            Vector2 position = Program.widescreen ? new Vector2(620, 438) : new Vector2(530, 445);
            // Sliding on and sliding off use different distances; at TransitionPosition 0.5 the
            // offset is 0.25, giving 390 pixels on and about 503 off.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * (800 * 1.95f);
            else
                position.X -= transitionOffset * (800 * 2.515f);
            float scale = .7f;
            // Moves the text up by half its scaled height so it is centred vertically on the
            // point.
            position.Y -= gameFont.MeasureString(text).Y / 2f * scale;
            float fade = TransitionAlpha / 255f;
            spriteBatch.Begin();
            spriteBatch.DrawString(gameFont, text, position + new Vector2(1, 1), Color.Black * fade, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(gameFont, text, position, new Color(232, 232, 232) * fade, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            spriteBatch.End();
        }
        /// <summary>
        /// With nobody signed in, it opens the sign-in guide (one pane) unless the guide is already
        /// showing and returns false, so the player has to pick the entry again after signing in.
        /// </summary>
        bool signedin()
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return false;
            }
            return true;
        }
        bool trialunlocked()
        {
            // In trial mode the locked-feature box is shown and the caller stops.
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the first signed-in gamer; it is only called after signedin has returned true, so
        /// the list is not empty.
        /// </summary>
        PlayerIndex menuplayer()
        {
            return SignedInGamer.SignedInGamers[0].PlayerIndex;
        }
        public void quickplayMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin()) return;
            ScreenManager.AddScreen(new poollobbyscreen(null));
        }
        public void tournyMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin()) return;
            ScreenManager.AddScreen(new pooltournylobby(null));
        }
        public void singleplayerMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin()) return;
            ScreenManager.AddScreen(new poolsingleplayerlobby(null));
        }
        public void multiplayerMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin()) return;
            // The session screen only receives the player who works the menu after it is built,
            // before it is pushed.
            poolCreateOrFindSessionScreen sessionscreen = new poolCreateOrFindSessionScreen(NetworkSessionType.PlayerMatch);
            sessionscreen.menupauser = menuplayer();
            ScreenManager.AddScreen(sessionscreen);
        }
        public override void tutMenuEntrySelected(object sender, EventArgs e)
        {
            // signedin is checked first, so the trial box is only shown to a signed-in gamer.
            if (!signedin() || !trialunlocked()) return;
            poolloadingscreen.poolLoad(ScreenManager, false, new poolhexylobby(null));
        }
        public void madnessMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin()) return;
            poolloadingscreen.poolLoad(ScreenManager, false, new poolmadnesslobby(null));
        }
        public override void gruntassultMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin() || !trialunlocked()) return;
            poolloadingscreen.poolLoad(ScreenManager, false, new poolgruntassultlobby(null));
        }
        public void highscoreMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin()) return;
            poolsuperhighscorescreen highscorescreen = new poolsuperhighscorescreen("");
            // The high-score screen is given the saved high-score table the jigsaw program keeps.
            highscorescreen.currentsavedgame = jigProgram.jigsavedhighscores;
            ScreenManager.AddScreen(highscorescreen);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Runs on every Update while gotstoragedavice is set, not only once.
            if (gotstoragedavice)
            {
                Jigmainmenu.createnewjigmadnesssave();
            }
        }
        public override void creditsMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new poolcredits());
        }
        public override void buymeEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new poolbuymescreen());
        }
        public override void lockedfeatureselectedSelected()
        {
            poolmessageboxscreen messageBox = new poolmessageboxscreen(poolResource.selectedfeaturelocked);
            // Accepting the locked-feature box goes to buyselectedAccepted.
            messageBox.Accepted += buyselectedAccepted;
            ScreenManager.AddScreen(messageBox);
        }
        protected override void OnCancel()
        {
            poolmessageboxscreen confirmExitMessageBox = new poolmessageboxscreen(poolResource.poolquit);
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmExitMessageBox);
        }
        /// <summary>
        /// In a trial, accepting the quit box opens the buy screen and the game keeps running;
        /// otherwise the base exit runs.
        /// </summary>
        public override void ConfirmExitMessageBoxAccepted(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                ScreenManager.AddScreen(new poolbuymescreen());
                return;
            }
            base.ConfirmExitMessageBoxAccepted(sender, e);
        }
        /// <summary>
        /// Clears and rebuilds the entries in display order; the buy entry is only added in trial
        /// mode, so the entries below it move down by one there.
        /// </summary>
        public override void resetmenu()
        {
            MenuEntries.Clear();
            addentry("Quick Play", quickplayMenuEntrySelected);
            addentry("Tourney", tournyMenuEntrySelected);
            addentry(poolResource1.Singleplayer, singleplayerMenuEntrySelected);
            addentry(poolResource1.multiplayer, multiplayerMenuEntrySelected);
            if (Guide.IsTrialMode)
            {
                addentry(Resources.buygame, buymeEntrySelected);
            }
            addentry("Hexy Trench", tutMenuEntrySelected);
            addentry("Jigsaw Madness", madnessMenuEntrySelected);
            addentry("Grunt Assault", gruntassultMenuEntrySelected);
            addentry("High Scores", highscoreMenuEntrySelected);
            addentry(Resources.credits, creditsMenuEntrySelected);
            addentry(Resources.Exit, OnCancel);
        }
        /// <summary>
        /// Wraps each entry in a MenuEntry whose Selected event calls the handler.
        /// </summary>
        void addentry(string text, EventHandler<HexyTrench.PlayerIndexEventArgs> selected)
        {
            MenuEntry entry = new MenuEntry(text);
            entry.Selected += selected;
            MenuEntries.Add(entry);
        }
        /// <summary>
        /// The base menu's entry setup goes through resetmenu, so both give the same list.
        /// </summary>
        public override void setmenuentries()
        {
            resetmenu();
        }
        /// <summary>
        /// Begins with the base text and replaces it only for five entry labels; any other label
        /// keeps the base text.
        /// </summary>
        public override string updatetipbox(string test)
        {
            string tipboxdiscription = base.updatetipbox(test);
            if (test == "Quick Play")
            {
                tipboxdiscription = poolResource.quickplay;
            }
            else if (test == "Tourney")
            {
                tipboxdiscription = poolResource.torny;
            }
            else if (test == poolResource1.multiplayer)
            {
                tipboxdiscription = poolResource.poollive;
            }
            else if (test == "Hexy Trench")
            {
                tipboxdiscription = poolResource.hexytrenchdemo;
            }
            else if (test == "Jigsaw Madness")
            {
                tipboxdiscription = poolResource.jigsawmadnessdemo;
            }
            return tipboxdiscription;
        }
    }
}
