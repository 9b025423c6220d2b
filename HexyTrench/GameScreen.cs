#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Describes the screen transition state. Appear is a screen sliding in for the first time.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
        Appear,
    }

    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which can be combined
    /// with other layers to build up a complex menu system.
    /// </summary>
    public abstract class GameScreen
    {
        #region Properties

        /// <summary>
        /// A popup screen lies on top of other screens, which therefore do not transition off.
        /// </summary>
        public bool IsPopup
        {
            get { return isPopupflag; }
            set { isPopupflag = value; }
        }
        bool isPopupflag = false;
        public bool isPopup { get { return IsPopup; } set { IsPopup = value; } }

        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            set { transitionOnTime = value; }
        }
        protected TimeSpan transitionOnTime = TimeSpan.Zero;

        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            set { transitionOffTime = value; }
        }
        protected TimeSpan transitionOffTime = TimeSpan.Zero;

        /// <summary>
        /// Current position of the screen transition, from zero (fully active, no transition)
        /// to one (transitioned fully off to nothing).
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
            set { transitionPosition = value; }
        }
        protected float transitionPosition = 1;

        /// <summary>
        /// Alpha of the screen transition, from 255 (fully active) to 0 (fully off).
        /// </summary>
        public byte TransitionAlpha
        {
            get { return (byte)(255 - transitionPosition * 255); }
        }

        public ScreenState ScreenState
        {
            get { return screenState; }
            set { screenState = value; }
        }
        protected ScreenState screenState = ScreenState.TransitionOn;

        /// <summary>
        /// Set when the screen is going away for good; it is removed once its transition ends.
        /// </summary>
        public bool IsExiting
        {
            get { return isExiting; }
            set { isExiting = value; }
        }
        protected bool isExiting = false;

        /// <summary>
        /// True while the screen is on top and may respond to input.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOn ||
                        screenState == ScreenState.Active);
            }
        }
        protected bool otherScreenHasFocus;

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            set { screenManager = value; }
        }
        ScreenManager screenManager;

        /// <summary>
        /// The player controlling this screen, or null when any player may.
        /// </summary>
        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            set { controllingPlayer = value; }
        }
        protected PlayerIndex? controllingPlayer;

        #endregion

        #region Initialization

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Runs the transition logic. Unlike HandleInput, this is called whether or not the
        /// screen has the focus.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                      bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (isExiting)
            {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    // When the transition finishes, remove the screen.
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // If the screen is covered by another, it should transition off.
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    screenState = ScreenState.TransitionOff;
                }
                else
                {
                    screenState = ScreenState.Hidden;
                }
            }
            else
            {
                // Otherwise the screen should transition on and become active.
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                {
                    screenState = ScreenState.TransitionOn;
                }
                else
                {
                    screenState = ScreenState.Active;
                }
            }
        }

        /// <summary>
        /// Moves the transition position; returns false once it has reached its end.
        /// </summary>
        protected bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta;

            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);

            transitionPosition += transitionDelta * direction;

            if (((direction < 0) && (transitionPosition <= 0)) ||
                ((direction > 0) && (transitionPosition >= 1)))
            {
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called only when the screen is active.
        /// </summary>
        public virtual void HandleInput(InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Tells the screen to go away. Unlike RemoveScreen, which instantly kills the screen,
        /// this lets it transition off first.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                isExiting = true;
            }
        }

        /// <summary>
        /// Leaves this screen for the main menu.
        /// </summary>
        public virtual void quittomainmenu()
        {
            ScreenManager.loadmainmenu(false, null);
        }

        /// <summary>
        /// Checks that the single player storage device is still there. When it is gone, the
        /// device is forgotten and the main menu comes back with a message box saying so.
        /// </summary>
        public virtual bool testforvalidsingleplayerstorage()
        {
            if (isExiting)
            {
                return false;
            }
            if (Program.currentgameinfostorage != null &&
                Program.currentgameinfostorage.singleplayerstorage != null &&
                Program.currentgameinfostorage.singleplayerstorage.IsConnected)
            {
                return true;
            }
            if (Program.currentgameinfostorage != null)
            {
                Program.currentgameinfostorage.singleplayerstorage = null;
            }
            MessageBoxScreen storageremovedbox = new MessageBoxScreen(Resources.strageremoved, false);
            storageremovedbox.showbuttions = false;
            storageremovedbox.isPopup = true;
            ScreenManager.loadmainmenu(false, storageremovedbox);
            return false;
        }

        /// <summary>
        /// Checks that the players' own storage devices are still there. When one has gone, it
        /// is forgotten and the main menu comes back with a message box saying so.
        /// </summary>
        public virtual bool testforvalidplayerstorage()
        {
            if (isExiting || Program.currentgameinfostorage == null)
            {
                return false;
            }
            StorageDevice[] devices = Program.currentgameinfostorage.playerstoragedeveces;
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i] != null && !devices[i].IsConnected)
                {
                    devices[i] = null;
                    MessageBoxScreen storageremovedbox = new MessageBoxScreen(Resources.strageremoved, false);
                    storageremovedbox.showbuttions = false;
                    storageremovedbox.isPopup = true;
                    ScreenManager.loadmainmenu(false, storageremovedbox);
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
