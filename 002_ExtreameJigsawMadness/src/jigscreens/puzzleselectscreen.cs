/*
 * Shows a popup where the player picks a jigsaw picture and a cut count, and writes each choice
 * into the shared game-info storage. LoadContent loads the frame textures and raises
 * loadnexttexture. The next Update sees that flag and starts a worker thread, which builds the
 * thumbnail list, stores the first picture as the default, clears the flag and sets gottextures.
 * The Update after that joins the thread. Until gottextures is set, HandleInput ignores all input
 * and Draw shows only a spinner. Afterwards, up/down switches between the picture row and the
 * cut-count row, and left/right cycles the active row with wrap-around.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using HexyTrench;
using ExtreameJigsawMadness;

#endregion

namespace ExtreameJigsawMadness.jigscreens
{
    /// <summary>
    /// A popup screen used to choose a jigsaw picture and the number of cuts.
    /// </summary>
    class puzzleselectscreen : HexyTrench.MessageBoxScreen
    {
        #region Fields

        /// <summary>
        /// Only measured in Draw, where its size feeds a position that is later overwritten.
        /// </summary>
        public string tip = HexyTrench.Resources.normalai;
        public ContentManager content;
        public Texture2D backgroundtexture;
        public Texture2D spiningblocktexture;
        public Texture2D arrowtexture;
        /// <summary>
        /// Rotation of the loading spinner in radians. Update grows it by 4 per second of game
        /// time.
        /// </summary>
        public float spinamount;
        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;
        public Texture2D iconbackgroundtexture;
        public Texture2D keyboardtexture;

        /// <summary>
        /// Set by the worker thread once thumbnails exist. It gates input handling and chooses
        /// between the loading view and the full selection view in Draw.
        /// </summary>
        public bool gottextures;

        /// <summary>
        /// Index of the centre thumbnail. The left/right toggles keep it in 0..thumbnails.Count-1
        /// by wrapping.
        /// </summary>
        private int thumbnailnumber=0;

        /// <summary>
        /// Null until the worker thread fills it, which is why input and thumbnail drawing wait for
        /// gottextures.
        /// </summary>
        private List<jigsawthumdnail> thumbnails;

        private int ailevel = 2;

        /// <summary>
        /// True means left/right changes the picture. False means it changes the cut count. Up or
        /// down flips it, and Draw moves the pulsing arrows to match.
        /// </summary>
        private bool changingtop = true;

        /// <summary>
        /// Kept in 3..15 by the toggles, which wrap at both ends.
        /// </summary>
        private int currentnumberofcuts = 3;
        /// <summary>
        /// Direction of the arrow pulse. Update flips it when arrowpulseamount passes a bound.
        /// </summary>
        private bool arrowpulseup = false;

        public List<jigsawplayscreen.jigsawbaseimage> imagestopictfrom =new List<jigsawplayscreen.jigsawbaseimage>();

        /// <summary>
        /// Scale factor for the selection arrows. Update moves it at 1 unit per second between the
        /// min and max below, so one full cycle takes about 0.8 s.
        /// </summary>
        private float arrowpulseamount = 1f;
        private float arrowpulseamountmin = 0.8f;
        private float arrowpulseamountmax=1.2f;

        #endregion



        #region Initialization
        /// <summary>
        /// One selectable picture. mytexture is the loaded thumbnail shown on screen, and imagepath
        /// is what gets written to storage as the next puzzle texture.
        /// </summary>
        public struct jigsawthumdnail
        {
            public string artistname;
            public string title;
            public string imagepath;
            public int level;
            public Texture2D mytexture;
        }

        

        /// <summary>
        /// Set to a resource string in the constructor.
        /// </summary>
        public string currentadvice;

        /// <summary>
        /// Marks the screen as a popup, so screens beneath keep drawing, and uses 0.2 s transitions
        /// in both directions.
        /// </summary>
        public puzzleselectscreen(string message):base(message)
        {
            currentadvice = HexyTrench.Resources.selectai;
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Loads graphics content for this screen. We use our own local ContentManager
        /// so the content can be unloaded when this screen goes away.
        /// </summary>
        public override void LoadContent()
        {

            // Loading finishes with gottextures false and loadnexttexture true. That pair makes
            // the next Update start the thumbnail worker thread.
            base.LoadContent();

            // Reuses an existing ContentManager if one is already set. A new one is rooted at
            // "Content" so UnloadContent can release everything this screen loaded.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            spiningblocktexture = content.Load<Texture2D>("textures\\loadingspin");
            arrowtexture = content.Load<Texture2D>("textures\\arrow");
            iconbackgroundtexture = content.Load<Texture2D>("textures\\newiconbackground");
            tickboxtexture = content.Load<Texture2D>("textures\\newtickbox");
            textboxtexture = content.Load<Texture2D>("textures\\textboxbackground");
            keyboardtexture = content.Load<Texture2D>("textures\\coolhud\\keyboardtexture");


            gottextures = false;
            loadnexttexture = true;

        }

        /// <summary>
        /// Moves the current selection to the left.
        /// </summary>
        public virtual void toggleselectionleft()
        {
            // In picture mode the index steps back and wraps: with 5 thumbnails, index 0 becomes
            // -1 and then 4. In cut mode the count steps down and wraps: 3 becomes 2 and then 15.
            if (changingtop)
            {
                thumbnailnumber--;
                if (thumbnailnumber < 0)
                {
                    thumbnailnumber = thumbnails.Count - 1;
                }

            }
            else
            {


                currentnumberofcuts--;
                if (currentnumberofcuts < 3)
                {
                    currentnumberofcuts = 15;
                }

            }
            // Both the cut count and the picture details are rewritten on every change, so storage
            // always matches what the screen shows, whichever row moved.
            Jiggameplayinfomationstorage presetstorage = (Jiggameplayinfomationstorage)HexyTrench.Program.currentgameinfostorage;
            presetstorage.classicmodenextnumberofcuts = currentnumberofcuts;
            presetstorage.classicmodenexttexture = thumbnails[thumbnailnumber].imagepath;
            presetstorage.classicmodetitle = thumbnails[thumbnailnumber].title;
            presetstorage.classicmodeartist = thumbnails[thumbnailnumber].artistname;
            ScreenManager.soundBank.PlayCue("menuselect");
        }

        /// <summary>
        /// Moves the current selection to the right.
        /// </summary>
        public virtual void toggleselectionRight()
        {
            // Mirror of toggleselectionleft. Index Count-1 wraps to 0, and a cut count of 15
            // becomes 16 and then 3.
            if (changingtop)
            {
                thumbnailnumber++;
                if (thumbnailnumber > thumbnails.Count - 1)
                {
                    thumbnailnumber = 0;
                }

            }
            else
            {
                
                
                currentnumberofcuts++;
                if (currentnumberofcuts >15)
                {
                    currentnumberofcuts = 3;
                }

            }
            // Same storage write-back as the left toggle. The shared storage is cast to
            // Jiggameplayinfomationstorage, so it must hold that type.
            Jiggameplayinfomationstorage presetstorage = (Jiggameplayinfomationstorage)HexyTrench.Program.currentgameinfostorage;
            presetstorage.classicmodenextnumberofcuts = currentnumberofcuts;
            presetstorage.classicmodenexttexture = thumbnails[thumbnailnumber].imagepath;
            presetstorage.classicmodetitle = thumbnails[thumbnailnumber].title;
            presetstorage.classicmodeartist = thumbnails[thumbnailnumber].artistname;
            ScreenManager.soundBank.PlayCue("menuselect");

        }


        /// <summary>
        /// Raised by LoadContent and cleared by the worker thread. Update reads it each frame to
        /// decide whether to start the worker or join it.
        /// </summary>
        bool loadnexttexture = false;

        /// <summary>
        /// The thread and its exit event are created together in Update and discarded together
        /// after Join. A null thread therefore means no worker is running.
        /// </summary>
        private System.Threading.Thread backgroundThread;
        private System.Threading.EventWaitHandle backgroundThreadExit;

        /// <summary>
        /// Runs on the worker thread. It loads every thumbnail through the screen's ContentManager,
        /// so the textures are released later by content.Unload.
        /// </summary>
        void BackgroundWorkerThread()
        {

            // WaitOne with a timeout of 1000/30 ms (33 ms) returns false when it times out, so the
            // body runs when the exit event is still unset. The body builds the thumbnail list once
            // and then leaves the loop.
            while (!backgroundThreadExit.WaitOne(1000 / 30))
            {
                // Replaces the public image list with a fresh one from jigProgram. The thumbnail
                // list is rebuilt from it entry by entry.
                imagestopictfrom = jigProgram.generatenewbaselist();

                thumbnails = new List<jigsawthumdnail>();


                jigsawthumdnail newjigsawthumbnail;
                for (int a = 0; a < imagestopictfrom.Count; a++)
                {
                    newjigsawthumbnail = new jigsawthumdnail();
                    newjigsawthumbnail.artistname = imagestopictfrom[a].artistname;
                    newjigsawthumbnail.title = imagestopictfrom[a].title;
                    // Loads only the small thumbpath texture. The full imagepath is kept as a
                    // string for the puzzle screen.
                    newjigsawthumbnail.mytexture = content.Load<Texture2D>(imagestopictfrom[a].thumbpath);
                    newjigsawthumbnail.imagepath = imagestopictfrom[a].imagepath;

                    thumbnails.Add(newjigsawthumbnail);

                }
                // Stores the first picture and the current cut count as the default selection.
                // thumbnails[0] requires generatenewbaselist to return at least one image.
                Jiggameplayinfomationstorage presetstorage = (Jiggameplayinfomationstorage)HexyTrench.Program.currentgameinfostorage;
                presetstorage.classicmodenextnumberofcuts = currentnumberofcuts;
                presetstorage.classicmodenexttexture = thumbnails[0].imagepath;
                presetstorage.classicmodetitle = thumbnails[0].title;
                presetstorage.classicmodeartist = thumbnails[0].artistname;
                // Clearing loadnexttexture comes before setting gottextures. On the next Update
                // the else branch then sets the exit event and joins this thread.
                loadnexttexture = false;
                gottextures = true;
                break;
            }


        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Example: a 16.67 ms frame adds 4 × 0.01667 ≈ 0.067 radians to the spinner angle.
            spinamount += 4f * (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;

            testforvalidsingleplayerstorage();

            // Moves the pulse by elapsed seconds until it passes a bound, then reverses. Because
            // the bound is checked before the step, the value can overshoot 1.2 or 0.8 by up to
            // one frame's step.
            if (arrowpulseup)
            {
                if (arrowpulseamount < arrowpulseamountmax)
                {
                    arrowpulseamount += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;
                }
                else
                {
                    arrowpulseup = !arrowpulseup;
                }
            }
            else
            {
                if (arrowpulseamount > arrowpulseamountmin)
                {
                    arrowpulseamount -= (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;
                }
                else
                {
                    arrowpulseup = !arrowpulseup;
                }
            }
            

            // While the load flag is up, a worker thread is started only if none exists, so
            // repeated Updates do not spawn more threads. IsBackground keeps it from holding the
            // process open.
            if (loadnexttexture)
            {
                gottextures = false;

                if (backgroundThread == null)
                {
                    backgroundThread = new System.Threading.Thread(
                        new System.Threading.ThreadStart(BackgroundWorkerThread));
                    backgroundThread.IsBackground = true;
                    // The exit event is created before Start because the worker's loop reads it
                    // straight away.
                    backgroundThreadExit = new System.Threading.ManualResetEvent(false);
                    backgroundThread.Start();
                }
            }
            else
            {
                // Runs once the worker has cleared loadnexttexture. Setting the event and joining
                // makes sure the thread has ended before the reference is dropped.
                if (backgroundThread != null)
                {
                    backgroundThreadExit.Set();
                    backgroundThread.Join();
                    backgroundThread = null;
                }
            }





            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void UnloadContent()
        {
            // Stops and joins any running worker before unloading content, so no thumbnail load
            // overlaps with content.Unload.
            if (backgroundThread != null)
            {
                backgroundThreadExit.Set();
                backgroundThread.Join();
                backgroundThread = null;
            }

        
            
                // Releases every texture loaded through this manager, including the thumbnails
                // loaded on the worker thread.
                content.Unload();

            base.UnloadContent();
        }

        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // A null input throws at once. Until thumbnails exist, all input is then ignored,
            // including the base class handling, because the toggles index into thumbnails.
            if (input == null)
                throw new ArgumentNullException("input");

            if (!gottextures)
            {
                return;
            }
            base.HandleInput(input);

            // Thumbstick and D-pad up or down each flip which row left/right controls. Each branch
            // returns, so one press changes only one thing.
            if (input.IsNewButtonPress(Buttons.LeftThumbstickUp))
            {

                changingtop = !changingtop;
                ScreenManager.soundBank.PlayCue("menuselect");
          
                return;
            }

            if (input.IsNewButtonPress(Buttons.LeftThumbstickDown))
            {

                changingtop = !changingtop;
                ScreenManager.soundBank.PlayCue("menuselect");
          
                return;
            }

            if (input.IsNewButtonPress(Buttons.DPadUp))
            {

                changingtop = !changingtop;


                return;
            }

            if (input.IsNewButtonPress(Buttons.DPadDown))
            {

                changingtop = !changingtop;


                return;
            }

            // D-pad, both thumbsticks and the keyboard arrows all map to the same two toggles.
            if (input.IsNewButtonPress(Buttons.DPadLeft))
            {
                toggleselectionleft();

                return;
            }


            if (input.IsNewButtonPress(Buttons.DPadRight))
            {

                toggleselectionRight();
                 return;
            }

            if (input.IsNewButtonPress(Buttons.LeftThumbstickLeft))
            {
                toggleselectionleft();

                return;
            }


            if (input.IsNewButtonPress(Buttons.LeftThumbstickRight))
            {

                toggleselectionRight();
            }

            if (input.IsNewButtonPress(Buttons.RightThumbstickLeft))
            {
                toggleselectionleft();

                return;
            }


            if (input.IsNewButtonPress(Buttons.RightThumbstickRight))
            {

                toggleselectionRight();
                 return;
            }

            if (input.IsNewKeyPress(Keys.Left))
            {
                toggleselectionleft();

                return;
            }


            if (input.IsNewKeyPress(Keys.Right))
            {

                toggleselectionRight();
            }

           
        }

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
               
            // While the worker is loading, each Draw call blocks the drawing thread for 18 ms.
            if (loadnexttexture)
            {
                System.Threading.Thread.Sleep(18);
            }
            
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            Vector2 position = new Vector2(100, 380);

            // Start the batch
            spriteBatch.Begin();

            float centrex = HexyTrench.Program.graphics.PreferredBackBufferWidth / 2;
            float centrey = HexyTrench.Program.graphics.PreferredBackBufferHeight / 2;
            centrex -= 1280/2;
            centrey -= 768/2;


            // Color channels here are given as ints, so TransitionAlpha is cast for the alpha
            // byte.
            Color tintColor = new Color(255, 255, 255, (int)TransitionAlpha);


           
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textPosition = new Vector2(3f, 3f);
                Vector2 textPosition4 = new Vector2(60, (viewport.Height / 2));
                Vector2 textSize = font.MeasureString(tip);
                textSize *= 1f;
                textPosition4 = (viewportSize - textSize) / 2;  


            // Tints the panels with the program's menu colour, with alpha taken from
            // TransitionAlpha.
            Vector4 mycolourvector = HexyTrench.Program.menucolour.ToVector4();
            mycolourvector = mycolourvector;
            mycolourvector.W = TransitionAlpha;
            Color mycolour = new Color(mycolourvector);
            Color whitecolour = new Color(255, 255, 255, (int)TransitionAlpha);

            // Outer panel is drawn at 8 × 4.6 once loaded and shrinks to 4 × 3.6 while loading.
            // The background copy is 0.02 larger so it shows as a thin border around the tick box
            // drawn over it. Both use origin (62, 62) so the scale grows around the screen centre.
            float widthrestored = 1f * 8;
            float heightrestored = 1f * 4.6f;

            if (!gottextures)
            {
                widthrestored = 1f * 4;
                heightrestored = 1f * 3.6f;
            }

            textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);
 
            spriteBatch.Draw(iconbackgroundtexture, new Vector2(textPosition4.X, textPosition4.Y), null, mycolour, 0f,
              new Vector2(32 * 2-2, 32 * 2-2), new Vector2(widthrestored+0.02f, heightrestored+0.02f), SpriteEffects.None, 0f);

           

            spriteBatch.Draw(tickboxtexture, new Vector2(textPosition4.X, textPosition4.Y), null, mycolour, 0f,
            new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(widthrestored, heightrestored), SpriteEffects.None, 0f);


            // Inner dark panel, drawn the same way at 7.6 × 2.3, or 3.5 × 2.3 while loading, with
            // colour scaled to 70% and 10%.
            widthrestored = 1f * 7.6f;
            heightrestored = 1f * 2.3f;

            if (!gottextures)
            {
                widthrestored = 1f * 3.5f;
                heightrestored = 1f * 2.3f;
            }

            spriteBatch.Draw(iconbackgroundtexture, new Vector2(textPosition4.X, textPosition4.Y), null, new Color(mycolour.ToVector3()*0.7f), 0f,
            new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(widthrestored + 0.03f, heightrestored + 0.03f), SpriteEffects.None, 0f);


            spriteBatch.Draw(tickboxtexture, new Vector2(textPosition4.X, textPosition4.Y), null, new Color(mycolour.ToVector3()*0.1f), 0f,
            new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(widthrestored, heightrestored), SpriteEffects.None, 0f);

            // Full view: the previous, next and current thumbnails, the title and artist, the cut
            // count, and instructions.
            if (gottextures)
            {


                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);
                textPosition4.X -= 310;
                float wf = 2.1f;
                float hf = 1.4f;
                // The previous thumbnail sits 310 px left of centre, and its index wraps from 0 to
                // Count-1.
                int myimage = thumbnailnumber - 1;
                if (myimage < 0)
                {
                    myimage = thumbnails.Count - 1;
                }
                // Fits the thumbnail to the frame width: (124 × 2.1 - 10) = 250.4 px. A 500 px
                // wide thumbnail therefore gets scale 0.5008.
                float scale = ((62 * 2 * wf) - 10) / thumbnails[myimage].mytexture.Width;

                spriteBatch.Draw(iconbackgroundtexture, textPosition4, null, mycolour, 0f,
                   new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(wf + 0.02f, hf + 0.02f), SpriteEffects.None, 0f);


                spriteBatch.Draw(tickboxtexture, textPosition4, null, new Color(mycolour.ToVector3() * 0.1f), 0f,
                new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(wf, hf), SpriteEffects.None, 0f);

                // If the width-based scale makes the image taller than the frame, it is rescaled
                // to fit the height: (124 × 1.4 - 10) / height, i.e. 163.6 px tall.
                if (thumbnails[myimage].mytexture.Height * scale > (tickboxtexture.Height * hf))
                {
                    scale = ((62 * 2 * hf) - 10) / thumbnails[myimage].mytexture.Height;
                }
                spriteBatch.Draw(thumbnails[myimage].mytexture, textPosition4, null, new Color(128, 128, 128, (int)TransitionAlpha), 0f,
                    new Vector2(thumbnails[myimage].mytexture.Width / 2f, thumbnails[myimage].mytexture.Height / 2f), scale, SpriteEffects.None, 0f);



                // The next thumbnail sits 310 px right of centre, and its index wraps from Count-1
                // to 0. Like the previous one, it is drawn dimmed.
                myimage = thumbnailnumber + 1;
                if (myimage > thumbnails.Count - 1)
                {
                    myimage = 0;
                }
                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);
                textPosition4.X += 310;

                scale = ((62 * 2 * wf) - 10) / thumbnails[myimage].mytexture.Width;

                spriteBatch.Draw(iconbackgroundtexture, textPosition4, null, mycolour, 0f,
                   new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(wf + 0.02f, hf + 0.02f), SpriteEffects.None, 0f);


                spriteBatch.Draw(tickboxtexture, textPosition4, null, new Color(mycolour.ToVector3() * 0.1f), 0f,
                new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(wf, hf), SpriteEffects.None, 0f);

                if (thumbnails[myimage].mytexture.Height * scale > (tickboxtexture.Height * hf))
                {
                    scale = ((62 * 2 * hf) - 10) / thumbnails[myimage].mytexture.Height;
                }
                spriteBatch.Draw(thumbnails[myimage].mytexture, textPosition4, null, Color.Gray * TransitionAlpha, 0f,
                    new Vector2(thumbnails[myimage].mytexture.Width / 2f, thumbnails[myimage].mytexture.Height / 2f), scale, SpriteEffects.None, 0f);



                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);

                // The current thumbnail gets a larger frame, 2.7 × 1.8, giving a fit width of
                // 324.8 px and a fit height of 213.2 px, and is drawn at full brightness.
                wf = 2.7f;
                hf = 1.8f;
                scale = ((62 * 2 * wf) - 10) / thumbnails[thumbnailnumber].mytexture.Width;

                spriteBatch.Draw(iconbackgroundtexture, textPosition4, null, mycolour, 0f,
                   new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(wf + 0.02f, hf + 0.02f), SpriteEffects.None, 0f);

                spriteBatch.Draw(tickboxtexture, textPosition4, null, new Color(mycolour.ToVector3() * 0.1f), 0f,
                new Vector2(32 * 2 - 2, 32 * 2 - 2), new Vector2(wf, hf), SpriteEffects.None, 0f);

                if (thumbnails[thumbnailnumber].mytexture.Height * scale > (tickboxtexture.Height*hf))
                {
                    scale = ((62 * 2 * hf) - 10) / thumbnails[thumbnailnumber].mytexture.Height;
                }
                spriteBatch.Draw(thumbnails[thumbnailnumber].mytexture, textPosition4, null, new Color(255, 255, 255, (int)TransitionAlpha), 0f,
                    new Vector2(thumbnails[thumbnailnumber].mytexture.Width / 2f, thumbnails[thumbnailnumber].mytexture.Height / 2f), scale, SpriteEffects.None, 0f);


                float maximumstringwidth = 0;

                // Offset of (1, 1) for the drop shadow. Each string is drawn in black at this
                // offset, then in white on top.
                textPosition = new Vector2(1f, 1f);

                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);

                float usethisfont = 1f;

                float xmenucentre = viewport.Width / 2;

                float ymenutop = viewport.Height / 2;
                ymenutop -= 290;
                // Heading centred horizontally at 275 px above the screen centre, since -290 + 15
                // = -275.
                string stringtodraw = "Select Picture:";

                xmenucentre -= font.MeasureString(stringtodraw).X / 2;


                ymenutop += 15;


                textPosition4 = new Vector2(xmenucentre, ymenutop);

                spriteBatch.DrawString(font, stringtodraw, textPosition4 + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, stringtodraw, textPosition4, whitecolour, 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);


                xmenucentre = viewport.Width / 2;

                float myoffset = 80;
                usethisfont = 0.7f;


                stringtodraw = "Title: " + thumbnails[thumbnailnumber].title;

                xmenucentre -= (font.MeasureString(stringtodraw).X * usethisfont) / 2;

                // Records the wider of the scaled title and artist strings. The picture-row arrows
                // are placed 80 px outside half of this width.
                maximumstringwidth = (font.MeasureString(stringtodraw).X * usethisfont);


                ymenutop += 48;

                textPosition4 = new Vector2(xmenucentre, ymenutop);

                spriteBatch.DrawString(font, stringtodraw, textPosition4 + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, stringtodraw, textPosition4, whitecolour, 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);


                textPosition4.X = viewport.Width / 2;

                textPosition4.Y += 38;


                stringtodraw = "By: " + thumbnails[thumbnailnumber].artistname;

                if ((font.MeasureString(stringtodraw).X * usethisfont) > maximumstringwidth)
                {
                    maximumstringwidth = (font.MeasureString(stringtodraw).X * usethisfont);
                }

                textPosition4.X -= (font.MeasureString(stringtodraw).X * usethisfont) / 2;


                spriteBatch.DrawString(font, stringtodraw, textPosition4 + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, stringtodraw, textPosition4, whitecolour, 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);

                #region changeme

                // Arrows appear around the title row only in picture mode. The left arrow is the
                // same texture flipped horizontally, and both are scaled by 0.3 × the pulse.
                textPosition4.X = viewport.Width / 2;
                if (changingtop)
                {
                    textPosition4.Y -= 22;
                    textPosition4.X += maximumstringwidth / 2;
                    textPosition4.X += myoffset;

                    

                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y) + textPosition, null, new Color(0, 0, 0, (int)TransitionAlpha), 0f,
    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.None, 0f);
                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y), null, whitecolour, 0f,
                    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f*arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.None, 0f);


                    textPosition4.X = viewport.Width / 2;
                    textPosition4.X -= maximumstringwidth / 2;
                    textPosition4.X -= myoffset;

                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y) + textPosition, null, new Color(0, 0, 0, (int)TransitionAlpha), 0f,
    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.FlipHorizontally, 0f);
                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y), null, whitecolour, 0f,
                    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.FlipHorizontally, 0f);


                    
                }


                // The cut-count line sits 180 px below centre. realtextpos keeps its unshifted
                // centre so the cut-row arrows can be placed from it.
                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);
                usethisfont = 0.7f;

                stringtodraw = "Number of Cuts: " + currentnumberofcuts;

                textPosition4.Y += 180;
                Vector2 realtextpos = textPosition4;

                textPosition4.X -= (font.MeasureString(stringtodraw).X * usethisfont) / 2;
                // Overwrites the title width with the cut string's width, so the cut-row arrows
                // follow the length of this line.
                maximumstringwidth =( font.MeasureString(stringtodraw).X * usethisfont);

                
                spriteBatch.DrawString(font, stringtodraw, textPosition4 + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, stringtodraw, textPosition4, whitecolour, 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);

                textPosition4.X = viewport.Width / 2;


                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);
                usethisfont = 1f;


                // Drawn at 140 px below centre, which is above the cut-count line at 180.
                stringtodraw = "Select Difficulity:";
                textPosition4.X -= (font.MeasureString(stringtodraw).X * usethisfont) / 2;
                textPosition4.Y += 140;

                spriteBatch.DrawString(font, stringtodraw, textPosition4 + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, stringtodraw, textPosition4, whitecolour, 0.0f, new Vector2(0, 0), usethisfont, SpriteEffects.None, 0.0f);


                // In cut mode the arrows frame the cut-count line instead, 2 px above its top edge
                // and 80 px outside its half-width.
                if (!changingtop)
                {

                    textPosition4 = realtextpos;

                    textPosition4.Y -= 2;
                    textPosition4.X += maximumstringwidth / 2;
                    textPosition4.X += myoffset;

                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y) + textPosition, null, new Color(0, 0, 0, (int)TransitionAlpha), 0f,
    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.None, 0f);
                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y), null, whitecolour, 0f,
                    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.None, 0f);


                    textPosition4.X = viewport.Width / 2;
                    textPosition4.X -= maximumstringwidth / 2;
                    textPosition4.X -= myoffset;

                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y) + textPosition, null, new Color(0, 0, 0, (int)TransitionAlpha), 0f,
    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.FlipHorizontally, 0f);
                    spriteBatch.Draw(arrowtexture, new Vector2(textPosition4.X, textPosition4.Y), null, whitecolour, 0f,
                    new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.FlipHorizontally, 0f);
                }

                #endregion

                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);

                xmenucentre = textPosition4.X;

                xmenucentre -= (font.MeasureString(stringtodraw).X / 2);

                ymenutop = textPosition4.Y;

                ymenutop += 215;

                // Two instruction lines are centred at scale 0.7, at 215 and 243 px below centre.
                float stringscale = 0.7f;

                xmenucentre = (viewport.Width / 2f);

                stringtodraw = HexyTrench.Resources.instructions;

                xmenucentre -=( (font.MeasureString(stringtodraw).X * stringscale) / 2);

                textPosition4 = new Vector2(xmenucentre, ymenutop);

                spriteBatch.DrawString(font, stringtodraw, textPosition4 + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), stringscale, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, stringtodraw, textPosition4, whitecolour, 0.0f, new Vector2(0, 0), stringscale, SpriteEffects.None, 0.0f);

                textPosition4 = new Vector2(viewport.Width / 2, viewport.Height / 2);

                xmenucentre = textPosition4.X;

                stringtodraw = HexyTrench.Resources.instructions2;

                xmenucentre -= ((font.MeasureString(stringtodraw).X * stringscale) / 2);

                ymenutop += 28;

                textPosition4 = new Vector2(xmenucentre, ymenutop);

                spriteBatch.DrawString(font, stringtodraw, textPosition4 + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), stringscale, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, stringtodraw, textPosition4, whitecolour, 0.0f, new Vector2(0, 0), stringscale, SpriteEffects.None, 0.0f);


                 // Button icons sit inside the second instruction line. The first is shifted 80.5
                 // px from its left edge (115 × 0.7), and the second a further 152.6 px (218 ×
                 // 0.7).
                 Vector2 keyboardpos = textPosition4;

                keyboardpos.Y += 2f * stringscale;

                keyboardpos.X += 115 * stringscale;


                spriteBatch.Draw(buttonATexture, keyboardpos, null, new Color(255, 255, 255, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), 0.4f , SpriteEffects.None, 0.0f);

                keyboardpos.X += 218*stringscale;
                spriteBatch.Draw(buttonBTexture, keyboardpos, null, new Color(255, 255, 255, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0.0f);

            }
            else
            {
                // Loading view: "Loading Thumbnails" is centred 110 px above the screen centre,
                // with a spinner at the centre rotated by spinamount and scaled to about 0.3.
                Color normalcolour = new Color(255, 255, 255, (int)TransitionAlpha);

                Vector2 controltextpos = new Vector2(viewport.Width / 2f, viewport.Height / 2f);

                float stringscale = 1f;
                string backbuttontext = "Loading Thumbnails";

                controltextpos.Y -= 110;

                controltextpos -= font.MeasureString(backbuttontext) * stringscale / 2;


                spriteBatch.DrawString(font, backbuttontext, controltextpos + textPosition, new Color(0, 0, 0, (int)TransitionAlpha), 0.0f, new Vector2(0, 0), stringscale, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(font, backbuttontext, controltextpos, normalcolour, 0.0f, new Vector2(0, 0), stringscale, SpriteEffects.None, 0.0f);



                controltextpos = new Vector2(viewport.Width / 2f, viewport.Height / 2f);

                spriteBatch.Draw(spiningblocktexture, controltextpos, null, mycolour, spinamount,
  new Vector2(spiningblocktexture.Width / 2f, spiningblocktexture.Height / 2f), new Vector2(1f / 3.3333333f, 1f / 3.3333333f), SpriteEffects.None, 0f);

            }

            spriteBatch.End();
        }


        #endregion
    }
}
