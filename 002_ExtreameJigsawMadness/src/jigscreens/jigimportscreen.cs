#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace ExtreameJigsawMadness.jigscreens
{
    /// <summary>
    /// Browses the pictures in the player's media library and keeps a current index that the D-pad
    /// moves.
    /// </summary>
    class jigimportscreen : jigsawbasescreen
    {
        #region Fields

        // The XNA framework GraphicsDeviceManager and SpriteBatch used to draw the pictures
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        // Media library of the player, collection of mediasources, and picture collection
        ICollection<MediaSource> mediaSources;
        MediaLibrary mediaLib;
        PictureCollection picCollection;

        // Size of the collection and the current picture to show
        int numPics;
        int currentPic;

        // Gamepad state of the first player for this update and the previous one
        static GamePadState currentPadState;
        static GamePadState previousPadState;
        #endregion

        #region Constructor

        #region Draw

        /// <summary>
        /// Draw the current picture
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // The base screen draws first, so the picture layer goes on top of it.
            base.Draw(gameTime);
            ShowPic();

        }
        #endregion

        #region Handle Input

        /// <summary>
        /// Helper for checking if a button was newly pressed on the first player's gamepad.
        /// </summary>
        static bool IsPressed(Buttons button)
        {
            // Reports the button as newly pressed, so a held direction moves the index once.
            return currentPadState.IsButtonDown(button) && previousPadState.IsButtonUp(button);
        }
        #endregion
        #region Load Content

        /// <summary>
        /// Called when the screen is invoked to inialize the graphics device, spritebatch, and 
        /// picture collection and media library.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            spriteBatch = new SpriteBatch(ScreenManager.GraphicsDevice);
            mediaSources = MediaSource.GetAvailableMediaSources();
            // Only the library of the last available media source is kept.
            foreach (MediaSource source in mediaSources)
            {
                mediaLib = new MediaLibrary(source);
            }
            picCollection = mediaLib.Pictures;
            // Each load starts again at the first picture.
            numPics = picCollection.Count;
            currentPic = 0;
        }
        #endregion

        #region Show Pic
        /// <summary>
        /// Helper for showing a picture. Opens and closes a sprite batch
        /// over the picture collection.
        /// </summary>
        protected void ShowPic()
        {
            Vector2 position = Vector2.Zero;
            spriteBatch.Begin();
            PictureCollection collection = picCollection;
            int howMany = collection.Count;

            spriteBatch.End();
        }

        #endregion
        #endregion

        #region Update
        /// <summary>
        /// Update picture collection and media library. Allow the player to change which picture
        /// is being viewed.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            
            // Collect the media sources and create a MediaLibrary
            // instance to work with. Store the picture collection and size
            mediaSources = MediaSource.GetAvailableMediaSources();
            // The library is re-read on every update, so numPics follows pictures that are added
            // or removed while the screen is open.
            foreach (MediaSource source in mediaSources)
            {
                mediaLib = new MediaLibrary(source);
            }
            picCollection = mediaLib.Pictures;
            numPics = picCollection.Count;

            previousPadState = currentPadState;
            currentPadState = GamePad.GetState(PlayerIndex.One);

            // If the player presses right on the D-pad, advance the photo. Wrap around to
            // the beginning if necessary.
            if (IsPressed(Buttons.DPadRight))
            {
                // Wraps to 0 after the last picture.
                if (currentPic >= numPics - 1)
                {
                    currentPic = 0;
                }
                else
                {
                    currentPic++;
                }
            }
            // Similarly, if left on the D-pad is pressed, go backwards through the collection
            // wrapping around as needed.
            else if (IsPressed(Buttons.DPadLeft))
            {
                // Stepping back from 0 jumps to the last picture.
                if (currentPic == 0)
                {
                    currentPic = numPics > 0 ? numPics - 1 : 0;
                }
                else
                {
                    currentPic--;
                }            
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #endregion

    }
}
