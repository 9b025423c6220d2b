#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Popup shown while a network operation (create, find or join a session) is under way. Once
    /// the operation has completed it raises OperationCompleted and goes away; the handler makes
    /// the matching End call. Derived screens load the textures and draw it.
    /// </summary>
    public class NetworkBusyScreen : GameScreen
    {
        #region Fields

        public IAsyncResult asyncResult;
        public Texture2D gradientTexture;
        public Texture2D backgroundTexture;
        public Texture2D catTexture;
        public float catRotation;

        #endregion

        #region Events

        /// <summary>
        /// Raised once, when the operation has completed.
        /// </summary>
        public event EventHandler<OperationCompletedEventArgs> OperationCompleted;

        #endregion

        #region Initialization

        public NetworkBusyScreen(IAsyncResult asyncResult)
        {
            this.asyncResult = asyncResult;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.1);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        #endregion

        #region Update

        /// <summary>
        /// Checks whether the operation has completed.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if ((asyncResult != null) && asyncResult.IsCompleted)
            {
                if (OperationCompleted != null)
                {
                    OperationCompleted(this, new OperationCompletedEventArgs(asyncResult));
                }

                ExitScreen();

                asyncResult = null;
            }
        }

        #endregion
    }
}
