/*
 * Lays out a local pool lobby in which each controller sits in one column of a grid: column 0
 * holds unassigned controllers, and columns 1 and 2 stand for the two teams. The grid, the button
 * prompts and a tip box are drawn so they slide and fade with the screen transition. When the
 * ready confirmation is accepted, assignplayerteamscoloures turns the column layout into per-team
 * entries in the shared poolgameinfostorage, every ready flag is cleared and the next selection
 * screen is pushed. The ready flags, the controllerslots grid, the colours and the textures are
 * fields inherited from locallobby that these overrides read and write. pooltournylobby reuses all
 * of this with two columns and sends accepted players to the tournament selection screen instead.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;
using NormalMappingEffect;

using HexyTrench;
using Quadetix;
#endregion


namespace NormalMappingEffect.screens
{
    /// <summary>
    /// Lobby screen where local players take controller slots on the two teams
    /// and mark themselves ready before a pool game is started.
    /// </summary>
    class poollobbyscreen : locallobby
    {
        
        #region Initialization
        
        /// <summary>
        /// Only the title colour is set here; the slot count, grid and strings are set in
        /// setdefaultvalues.
        /// </summary>
        public poollobbyscreen(NetworkSession networkSession)
            :base(networkSession)
        {
            menutitlecolor = new Color(250, 250, 250);
        }
        #endregion
        
        
        #region Update and Draw
            
        public override void warnthatvalidplayerneeded()
        {
            // Both outcomes of this box go to the same cancel handler, so it only informs the
            // player and never leads on to a match.
            poolmessageboxscreen confirmStartMatchMessageBox = new poolmessageboxscreen(Resources.valid);
            confirmStartMatchMessageBox.Accepted += ConfirmreadyBoxcancled;
            confirmStartMatchMessageBox.Cancelled+=ConfirmreadyBoxcancled;
            this.ScreenManager.AddScreen(confirmStartMatchMessageBox);
        }


        /// <summary>
        /// Writes the current depth-of-field, music, holder, HUD and tutorial values to
        /// gamesettings\gamesettings.xml in the title's container, with showedhelp always true.
        /// FileMode.Create replaces any existing file. A serialization failure is swallowed after
        /// the stream is closed, so no error reaches the caller; the container is disposed on both
        /// paths.
        /// </summary>
        public override void finsishedtutorialforcedsave()
        {
            StorageDevice storageDevice = Program.currentgameinfostorage.singleplayerstorage;


            StorageContainer container = Program.OpenContainer(storageDevice, Program.titlename);
            poolgamesettingsave newsettings = new poolgamesettingsave();
            newsettings.showdepthoffield = NormalMappingEffectGame.depthoffield;
            newsettings.stopmusic = NormalMappingEffectGame.stopmusic;
            newsettings.raisehold = NormalMappingEffectGame.alwaysraiseholder;
            newsettings.hudoffset = Program.hudoverlap;
            newsettings.hudxy.X = Program.hudedgex;
            newsettings.hudxy.Y = Program.hudedgey;
            newsettings.hudoffsetnormal = Program.hudoverlapnormal;
            newsettings.hudxynormal.X = Program.hudedgexnormal;
            newsettings.hudxynormal.Y = Program.hudedgeynormal;
            newsettings.playedtutioral = Program.finishedtutoiral;
            newsettings.showedhelp = true;

            string filename = "gamesettings\\gamesettings.xml";

           
            // Create the directory if it doesn't exist.
            if (!container.DirectoryExists("gamesettings"))
                container.CreateDirectory("gamesettings");
            Stream stream1 = container.OpenFile(filename, FileMode.Create);
            XmlSerializer serializer1 = new XmlSerializer(typeof(poolgamesettingsave));
            try
            {
                serializer1.Serialize(stream1, newsettings);
                stream1.Close();
            }
            catch
            {
                stream1.Close();
            }
            container.Dispose();

        }

        /// <summary>
        /// Draws the footer prompt line: the title string holds blank runs, and the A, B, X, Y and
        /// right-trigger icons are drawn over them at fixed horizontal steps, so changing the text
        /// or the 0.7 text scale means moving those steps too.
        /// </summary>
        public override void drawbuttompropmts()
        {

            title = "    :Select,       :Cancel,       :Signin,      :Everyone Ready,     :Help";


            // Colours are multiplied by TransitionAlpha/255 so the prompts fade with the screen;
            // at alpha 255 the factor is 1.
            Color color = new Color(250, 250, 250) * ((float)TransitionAlpha / 255);
            Vector2 shadowdepth = new Vector2(3, 3);

            // Squaring TransitionPosition makes the slide start slowly: a position of 0.5 gives an
            // ease of 0.25.
            float ease = (float)Math.Pow(TransitionPosition, 2);


            Vector2 pos=new Vector2();


            // Centres the text as drawn at 0.7 scale: half of the measured width times 0.7 is
            // subtracted from the HUD centre.
            pos.X = hudsizex / 2 - ScreenManager.font.MeasureString(title).X / 2 * .7f;

            // The widescreen baseline ends at 70 + 460 - 30 = 500, the other at 78 + 475 - 30 =
            // 523.
            if (Program.widescreen)
            {
                pos.Y = 70;

                pos.Y += 460;


            }
            else
            {
                pos.Y = 78;
                pos.Y += 475;
            }

            pos.Y -= 30;

            // While transitioning on, the prompts slide in from the left by up to 556 px; in any
            // other state they slide right by up to 1012 px. drawcurrentmaps uses the same
            // distances, so the grid and the prompts move together.
            if (ScreenState == ScreenState.TransitionOn)
            {
                pos.X -= ease * 556;
            }
            else
            {
                pos.X += ease * 1012;
            }



            // The black copy, offset by 3 px, is drawn first so the coloured text drawn next sits
            // on top of its shadow.
            spriteBatch.DrawString(ScreenManager.font,
            title,
            pos + shadowdepth, Color.Black * ((float)TransitionAlpha / 255), 0, new Vector2(0, 0), .7f, 0, 0);

            spriteBatch.DrawString(ScreenManager.font,
            title,
            pos, color, 0, new Vector2(0, 0), .7f, 0, 0);

            //draw buttons



            Vector2 pos2 = pos;

            // Icons start 3 px left of and 1 px above the text origin; each later step moves to
            // the next blank run in title.
            pos2.X -= 3;
            pos2.Y -= 1;




            spriteBatch.Draw(buttonATexture, pos2, null, Color.White * ((float)TransitionAlpha / 255), 0, new Vector2(0, 0), .45f, 0, 0);

            pos2.X += 142;

            spriteBatch.Draw(buttonBTexture, pos2, null, Color.White * ((float)TransitionAlpha / 255), 0, new Vector2(0, 0), .45f, 0, 0);


            pos2.X += 152;


            spriteBatch.Draw(buttonXTexture, pos2, null, Color.White * ((float)TransitionAlpha / 255), 0, new Vector2(0, 0), .45f, 0, 0);

            pos2.X += 152;
            spriteBatch.Draw(buttonYTexture, pos2, null, Color.White * ((float)TransitionAlpha / 255), 0, new Vector2(0, 0), .45f, 0, 0);
            pos2.Y -= 2;
            pos2.X += 270;

            // The trigger icon uses 0.24 scale instead of 0.45 and sits 2 px higher than the face
            // buttons.
            spriteBatch.Draw(righttriggerTexture, pos2, null, Color.White * ((float)TransitionAlpha / 255), 0, new Vector2(0, 0), .24f, 0, 0);


        }

        /// <summary>
        /// Accepting goes to ConfirmreadyBoxAccepted, which each lobby overrides; cancelling goes
        /// to ConfirmreadyBoxcancled, the same handler warnthatvalidplayerneeded uses.
        /// </summary>
        public override void everyoneready()
        {
            poolmessageboxscreen confirmStartMatchMessageBox = new poolmessageboxscreen(Resources.Everyoneready);
            confirmStartMatchMessageBox.Accepted+=ConfirmreadyBoxAccepted;
            confirmStartMatchMessageBox.Cancelled+=ConfirmreadyBoxcancled;
            this.ScreenManager.AddScreen(confirmStartMatchMessageBox);
        }


        /// <summary>
        /// Draws the current tip centred horizontally in a two-layer box near the bottom of the
        /// viewport; the box extends 17 px past the text on each side and 4 px above and below it.
        /// </summary>
        public override void drawtip()
        {


            SpriteFont font = ScreenManager.Font;
            Color color = new Color(250, 250, 250) * ((float)TransitionAlpha / 255);
            float ease = (float)Math.Pow(TransitionPosition, 2);
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 viewportsize = new Vector2(viewport.Width, viewport.Height);
            Vector2 shadowdepth = new Vector2(3, 3);
            Vector2 pos = new Vector2(60, hudsizey - 120);

            float scale = .7f;

            // Text scale is 0.65 on widescreen and 0.7 otherwise; the measured size is scaled to
            // match so the box fits the drawn text.
            if (Program.widescreen) scale = .65f;

            Vector2 size = font.MeasureString(tip);

            size *= scale;

            pos = viewportsize/2 - size/2;

            // After the 30 px lift below, the tip sits at height - 175 on widescreen and height -
            // 200 otherwise.
            if (Program.widescreen) pos.Y = viewport.Height - 145;
            else pos.Y = viewport.Height - 170;

            pos.Y -= 30;

            // Unlike the prompts, the tip slides downward: up to 100 px while transitioning on and
            // up to 500 px otherwise.
            if (ScreenState == ScreenState.TransitionOn) pos.Y += ease*100;
            else pos.Y += ease*500;



            // rec is rec2 shrunk by 1 px on every side, so the inner fill leaves a 1 px rim of the
            // outer layer visible.
            Rectangle rec = new Rectangle((int)pos.X-17 + 1, (int)pos.Y-4 + 1, (int)size.X + 34 - 2 , (int)(size.Y + 8 - 2 ));

            Rectangle rec2 = new Rectangle((int)pos.X-17, (int)pos.Y -4, (int)size.X + 34 , (int)(size.Y + 8 ));

            // The outer layer is the screen colour times the pulse value times 0.7; the inner
            // layer halves that again to 0.35 of the pulsed colour, and both are faded by
            // TransitionAlpha.
            Vector4 backcolour2 = myscreencoloure.ToVector4();
            backcolour2 *= linepulseamount;

            backcolour2 *= .7f;

            Color backcolour = new Color(backcolour2) * ((float)TransitionAlpha / 255);

            spriteBatch.Draw(textboxtexture, rec2, backcolour);


            backcolour2 *= .5f;
             backcolour = new Color(backcolour2) * ((float)TransitionAlpha / 255);

            spriteBatch.Draw(tickboxtexture, rec, backcolour);




            shadowdepth = new Vector2(1, 1);

            spriteBatch.DrawString(font, tip, pos + shadowdepth, Color.Black * ((float)TransitionAlpha / 255),
                0, new Vector2(0, 0), scale, 0, 0);

            spriteBatch.DrawString(font, tip, pos, color, 0, new Vector2(0, 0), scale, 0, 0);

        }

        /// <summary>
        /// Left empty, so no background is drawn by this override.
        /// </summary>
        public override void drawbackground()
        {
        }

        #endregion

        /// <summary>
        /// controllerslots[column, controller] marks the column each controller sits in: column 0
        /// is unassigned and columns 1 and 2 are the teams, while controller 0 is drawn as the
        /// keyboard and 1 to 4 are gamepads. Filling row 0 with true starts every controller
        /// unassigned, and numberofslots = 3 draws all three columns.
        /// </summary>
        public override void setdefaultvalues()
        {
            numberofslots = 3;
            controllerslots = new bool[5, 5];

            for(int i=0;i<5;i++)
                for (int j = 0; j < 5; j++)
                {
                    if (i == 0) controllerslots[i, j] = true;
                    else controllerslots[i, j] = false;
                }

            titalstring = "QuickPlay Lobby";
            myscreencoloure = new Color(70, 140, 190);

        }

        

        /// <summary>
        /// Draws the slot grid: a panel sized from numberofslots, one column per slot, and in each
        /// column one row per gamepad that shows its icon when the pad sits in that column. It
        /// begins and ends its own sprite batch.
        /// </summary>
        public override void drawcurrentmaps()
        {

            spriteBatch.Begin();



            // The panel and column 0 are tinted from the screen colour at 0.8, pulsed by
            // linepulseamount.
            Vector3 bcolour = myscreencoloure.ToVector3();
            bcolour *= .8f;
            bcolour *= linepulseamount;

            int numberofextrarows = 7;

            float ease = (float)Math.Pow(TransitionPosition, 2);



            Vector2 scaling;
            Color imagecolour;

            Vector2 origin = new Vector2(0, 0);

            Vector2 shadowdepth = new Vector2(1,  1);
            Color color2 = new Color(bcolour);

            // Sizes below are pixel targets divided by the texture width to give draw scales; the
            // height is divided by the width too, so the texture is treated as square.
            float textsize = tickboxtexture.Width;

            // With 7 rows the panel is 347.2 px tall; with 3 slots it is 126.48*3 + 40 + 8.16*3 =
            // 443.92 px wide.
            float height = 49.6f * numberofextrarows / textsize;

            float width = (126.48f * numberofslots + 40 + 8.16f * numberofslots) / textsize;

            // Centres the panel on the HUD width before the transition slide is added.
            float offset = hudsizex / 2f - ((float)textsize*width) / 2;

            float starty = 150;

            if (Program.widescreen) starty = 130;


            if (ScreenState == ScreenState.TransitionOn) 
                offset -= ease * 556;
            else
                offset += ease * 1012;

            
            // The background is drawn about its centre with 0.002 extra scale, so it slightly
            // overlaps the outline drawn next at the same size from the top-left corner.
            spriteBatch.Draw(textboxtexture, new Vector2(offset + textsize / 2 * width, starty + textsize / 2 * height),
                null, color2, 0, new Vector2(textsize / 2, textsize / 2), new Vector2(width + .002f, height + .002f), 0, 0);


            spriteBatch.Draw(tickboxtexture, new Vector2(offset, starty),
                null, new Color(new Vector4(myscreencoloure.ToVector3()*.4f,1))  * 
                ((float)TransitionAlpha / 255), 0, new Vector2(0, 0), new Vector2(width, height), 0, 0);



            // Columns start 20 px inside the panel and are 126.48 by 310.6 px; x advances 135 px
            // per column, leaving about 8.5 px between them.
            float x = offset + 20;

            scaling.X = 126.48f / textsize;

            scaling.Y = 310.6f / textsize;

            for (int k = 0; k < numberofslots; k++)
            {
                float y = starty + 20;


                // Column 0 gets a darkened screen colour; each team column k uses
                // Program.playercoloures[k - 1].
                if(k==0)imagecolour = new Color(bcolour*.3f) * ((float)TransitionAlpha / 255);
                else if (k==1)imagecolour = Program.playercoloures[k-1] * ((float)TransitionAlpha / 255);
                else if (k==2)imagecolour = Program.playercoloures[k-1] * ((float)TransitionAlpha / 255);
                else if (k==3)imagecolour = Program.playercoloures[k-1] * ((float)TransitionAlpha / 255);
                else imagecolour = Program.playercoloures[k-1]* ((float)TransitionAlpha / 255);




                spriteBatch.Draw(textboxtexture, new Vector2(x + textsize / 2 * scaling.X, y + textsize / 2 * scaling.Y),
                    null, imagecolour, 0, new Vector2(textsize / 2, textsize / 2), new Vector2(scaling.X + .002f, scaling.Y + .002f), 0, 0);



                spriteBatch.Draw(tickboxtexture, new Vector2(x + textsize / 2 * scaling.X, y + textsize / 2 * scaling.Y),
                    null, new Color(new Vector4(myscreencoloure.ToVector3()*.4f,1))  *
                    ((float)TransitionAlpha / 255), 0, new Vector2(textsize / 2, textsize / 2), scaling, 0, 0);



                // Team labels appear only above columns 1 and 2, 31 px above the column top and
                // centred at 0.8 text scale with a 2 px shadow.
                if (k == 1 || k == 2)
                {
                    Vector2 teampos = new Vector2(x + textsize / 2 * scaling.X, y); ;

                    String teamname = "Team 1";

                    if (k == 2)
                        teamname = "Team 2";

                    teampos.Y -= 31;
                    teampos.X -= ScreenManager.Font.MeasureString(teamname).X *(.8f)/ 2;

                    shadowdepth = new Vector2(2, 2);

                    spriteBatch.DrawString(ScreenManager.Font, teamname, teampos + shadowdepth, Color.Black * ((float)TransitionAlpha / 255),
                        0, origin, .8f, 0, 0);

                    spriteBatch.DrawString(ScreenManager.Font, teamname, teampos, Color.LightGray * ((float)TransitionAlpha / 255),
                        0, origin, .8f, 0, 0);

                }





                // The loop walks controllers 1 to 4 with player stepping alongside, so controller
                // i is PlayerIndex i - 1 and its ready flag is readytoplay[i].
                PlayerIndex player = PlayerIndex.One;
                int playerstart = 1;
                int playeroffset = 5;

                y += 10;



                for (int i = playerstart; i < playeroffset; i++)
                {
                    if (controllerslots[k, i])
                    {
                        if (i == 0)
                        {
                            if (readytoplay[0])
                                spriteBatch.Draw(keyboardtexturegreen, new Vector2(x, y),
                                    null, Color.White
                                    , 0, new Vector2(0, 0), scaling.X, 0, 0);
                            else spriteBatch.Draw(keyboardtexture, new Vector2(x, y),
                                null, Color.White
                                , 0, new Vector2(0, 0), scaling.X, 0, 0);
                        }
                        else
                        {
                            Gamer playergamer = Gamer.SignedInGamers[player];
                            // A pad shows the disconnected icon if it is unplugged or has no
                            // signed-in gamer; otherwise it shows green when ready and plain when
                            // not.
                            if (GamePad.GetState(player).IsConnected && playergamer != null)
                            {
                                if (readytoplay[(int)player + 1])
                                    spriteBatch.Draw(controllertexturegreen, new Vector2(x, y),
                                        null, Color.White
                                        , 0, new Vector2(0, 0), 1, 0, 0);
                                else spriteBatch.Draw(controllertexture, new Vector2(x, y),
                                    null, Color.White
                                    , 0, new Vector2(0, 0), 1, 0, 0);
                            }
                            else
                            {
                                spriteBatch.Draw(controllertexturedisconnected, new Vector2(x, y),
                                    null, Color.White
                                    , 0, new Vector2(0, 0), 1, 0, 0);
                            }
                        }
                    }
                    // y advances for every controller, whether it is assigned to this column or
                    // not, so each controller keeps the same row in every column.
                    y += 72.08f;
                    player++;
                }

 

                x += 135;






            }


            spriteBatch.End();
        }

        /// <summary>
        /// Returns false at the first gamepad that is connected, has a signed-in gamer and is not
        /// ready. Pads failing either check are skipped, so with no usable pads the result is true.
        /// readytoplay is offset by one because index 0 is the keyboard entry, and that entry is
        /// not checked here.
        /// </summary>
        public bool testforeveryoneready()
        {

            PlayerIndex player = PlayerIndex.One;


            for (int i = 0; i < 4; i++)
            {
                if (GamePad.GetState(player).IsConnected)
                {
                    Gamer playergamer = Gamer.SignedInGamers[player];
                    if (playergamer != null)
                    {
                        if (readytoplay[(int)player + 1] == false)
                        {
                            return false;
                        }



                    }
                }

                player++;
            }
            return true;
        }

        /// <summary>
        /// Empty override, so no bloom pass is drawn for this lobby.
        /// </summary>
        public override void drawbloom(GameTime gameTime)
        {
        }

        /// <summary>
        /// Empty; the team names are drawn inside drawcurrentmaps instead.
        /// </summary>
        public override void drawteamtext(int team, Vector2 pos)
        {

        }

        public override void Draw(GameTime gameTime)
        {
            // Sets alpha blending so the base draw starts from it, whatever state an earlier
            // screen left on the device.
            this.ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            base.Draw(gameTime);
        }

        public override void showhelpscreen()
        {
            // Buttons are hidden, and both accept and cancel end in helpover.
            poolbigpopup mypopup = new poolbigpopup(poolResource.poollobbyhelp, false, "Help");
            mypopup.showbuttions = false;
            mypopup.Accepted += helpover;
            mypopup.Cancelled += helpover;
            this.ScreenManager.AddScreen(mypopup);
        }

        public override string getnewtip()
        {
            return NormalMappingEffectGame.poolgetnewtip();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Reassigned every frame, so once Update has run this colour replaces both the SkyBlue
            // set in LoadContent and the value from setdefaultvalues.
            myscreencoloure = Color.MediumTurquoise;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }

        public override void LoadContent()
        {
            bbuttontimer = 0;
            // The pool textures are loaded after the base call, so they replace any textboxtexture
            // or tickboxtexture value the base load set.
            base.LoadContent();


            textboxtexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackground");
            tickboxtexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackgroundoutside");

            myscreencoloure = Color.SkyBlue;

        }

        /// <summary>
        /// Teams are built from controllerslots first, then the box closes. Every ready flag (the
        /// keyboard plus four pads) is cleared so players must ready up again after the game, and
        /// then the game-type selection screen is pushed.
        /// </summary>
        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {

            assignplayerteamscoloures();

            poolmessageboxscreen con = (poolmessageboxscreen)sender;

            con.ExitScreen();


            //lets set them all back to false as when the game ends they all
            //need to say ready after this
            for (int i = 0; i < 5; i++)
            {
                readytoplay[i] = false;
            }

            bbuttontimer = 0;


            poolgametypeselectscreen mygametypescreen = new poolgametypeselectscreen();


            ScreenManager.AddScreen(mygametypescreen);



        }





        #region Handle Input


        /// <summary>
        /// Event handler for when the Back Button is selected.
        /// </summary>
        public override void backtomainmenu()
        {
            ExitScreen();
        }

        /// <summary>
        /// The sender must be a poolgametypeselectscreen, or the cast throws InvalidCastException;
        /// ailevel is set to 0 and then replaced by the value chosen on that screen.
        /// </summary>
        public void startgame(Object sender, EventArgs e)
        {

            NormalMappingEffectGame.currentpoolscreen.newgame();


            NormalMappingEffectGame.currentpoolscreen.ailevel = 0;

            poolgametypeselectscreen con = (poolgametypeselectscreen)sender;

            NormalMappingEffectGame.currentpoolscreen.ailevel = con.ailevel;

        }


        /// <summary>
        /// Every slot is treated as free
        /// returns a bool
        /// </summary>
        /// <param name="myslot"></param>
        /// <returns></returns>
        public override bool freeslot(int myslot)
        {
            return true;
        }

        /// <summary>
        /// Converts the column layout into team entries: controllers in column 1 fill team 0
        /// positions and those in column 2 fill team 1, in controller order. Each is marked local
        /// and non-AI, with its controller index as its control method. A team with no controllers
        /// gets one AI entry at position 0, so each count is at least 1. Example: controllers 2 and
        /// 4 in column 1 and none in column 2 give numberofplayer1 = 2 (methods 2 and 4) and
        /// numberofplayer2 = 1.
        /// </summary>
        public override void assignplayerteamscoloures()
        {



            // Creates the shared storage on first use; the cast below requires it to be a
            // poolgameinfostorage.
            if (Program.currentgameinfostorage == null)
            {

                Program.currentgameinfostorage = new poolgameinfostorage();
            }




            Program.currentgameinfostorage.controlmethods = new int[4];
            Program.currentgameinfostorage.coloures = new Color[4];
            Program.currentgameinfostorage.waterdiffrence = new float[4];

            // These four-entry arrays are replaced on every call, and aiplayer starts true for all
            // four.
            Program.currentgameinfostorage.aiplayer = new bool[4] { true, true, true, true };




            numberofrealplayer = 0;



            poolgameinfostorage mywgistorage = (poolgameinfostorage)Program.currentgameinfostorage;

            int team1pos = 0;
            int team2pos = 0;

            //cycle trough all the slots and assign players


            for (int i = 1; i < 3; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (controllerslots[i, j])
                    {
                        if (i == 1)
                        {
                            mywgistorage.teamsplayers[0, team1pos].aiplayer = false;
                            mywgistorage.teamsplayers[0, team1pos].controlermethod = j;
                            mywgistorage.teamsplayers[0, team1pos].localplayer = true;

                            team1pos++;
                        }
                        else if (i == 2)
                        {
                            mywgistorage.teamsplayers[1, team2pos].aiplayer = false;
                            mywgistorage.teamsplayers[1, team2pos].controlermethod = j;
                            mywgistorage.teamsplayers[1, team2pos].localplayer = true;

                            team2pos++;
                        }

                    }
                }
            }

            if (team1pos == 0)
            {
                mywgistorage.teamsplayers[0, team1pos].aiplayer = true;
                team1pos = 1;
            }

            

            if (team2pos == 0)
            {
                mywgistorage.teamsplayers[1, team2pos].aiplayer = true;
                team2pos =  1;
            }

            




            mywgistorage.numberofplayer1 = team1pos;
            mywgistorage.numberofplayer2 = team2pos;





        }













        #endregion






    }
    /// <summary>
    /// Tournament variant: only columns 0 and 1 are shown, and accepting leads to the tournament
    /// selection screen.
    /// </summary>
    class pooltournylobby : poollobbyscreen
    {
        public pooltournylobby(NetworkSession networkSession)
            :base(networkSession)
        {
            titalstring = "Tournament Lobby";
            title = "Tournament Lobby";

        }

        /// <summary>
        /// Same reset as the base handler, but teams are assigned and ready flags cleared before
        /// the box closes, and pooltoryselectscreen is pushed instead of the game-type screen.
        /// </summary>
        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {

            assignplayerteamscoloures();


            //lets set them all back to false as when the game ends they all
            //need to say ready after this
            for (int i = 0; i < 5; i++)
            {
                readytoplay[i] = false;
            }

            bbuttontimer = 0;



            poolmessageboxscreen con = (poolmessageboxscreen)sender;

            con.ExitScreen();

            pooltoryselectscreen pooltortselectscreen = new pooltoryselectscreen();



            ScreenManager.AddScreen(pooltortselectscreen);


        }

        public override void setdefaultvalues()
        {

            // Two slots draw only the unassigned column and the Team 1 column;
            // assignplayerteamscoloures then gives the second team one AI entry unless a
            // controller sits in column 2.
            numberofslots = 2;

            controllerslots = new bool[5, 5];

            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 5; j++)
                {
                    if (i == 0) controllerslots[i, j] = true;
                    else controllerslots[i, j] = false;
                }



            titalstring = Resources.tutiorallobby;

            titalstring = "Tournament Lobby";

            title = "Tournament Lobby";

            myscreencoloure = new Color(70, 140, 190);

        }
    }
}
