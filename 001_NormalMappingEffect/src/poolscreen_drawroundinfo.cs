/*
 * Draws the pool screen's overlays: a fading round banner naming the game type and the round or
 * difficulty, a HUD readout of the current shooter and their ball group, a fading hint for
 * cancelling the AI camera, and a column of network start-up values. Each text helper opens and
 * closes its own SpriteBatch pass. Each one draws every string twice, black one pixel right and
 * down and then white, to fake a shadow. The fades are fields stepped by elapsed time and clamped
 * to 0..1, so those helpers must be called every frame to animate. The 3D helpers build black ring
 * meshes: DrawCircle rebuilds one on each call, while setupballcircle fills circlebuffer and
 * roadIb once so DrawCircleball can reuse them, which means setupballcircle must run first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Quadetix;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

#pragma warning disable CS0183
#pragma warning disable CS0219
#pragma warning disable CS0108
#pragma warning disable CS1591
namespace NormalMappingEffect
{
    public partial class poolscreen : HexyTrench.GameScreen
    {
        /// <summary>
        /// Draws the centred start-of-round banner: a backing box sized to the title, a title line
        /// and a detail line, all faded by roundfade. Each call moves roundfade by the frame's
        /// elapsed time toward its target, so the fade only plays if this is called every frame.
        /// </summary>
        public void drawroundtext(GameTime gameTime)
        {
            // Once the game-over fade has begun, versesfadeout is raised; this method only sets it
            // and never clears it.
            if (gameoverfade > 0)
            {
                versesfadeout = true;
            }
            // roundfadeout picks the direction: true fades the banner out, false fades it in.
            // Elapsed milliseconds divided by 1000 makes a full fade take one second, e.g. at 16
            // ms a frame roundfade moves by 0.016 per call.
            if (roundfadeout)
            {
                if (roundfade > 0)
                {
                    // The step can carry roundfade slightly past 0 (0.01 − 0.016 = −0.006); the
                    // next call's else branch snaps it to 0, and the fade-in side does the same at
                    // 1.
                    roundfade = roundfade - (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    roundfade = 0;
                }
            }
            else
            {
                if (roundfade < 1)
                {
                    roundfade = roundfade + (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    roundfade = 1;
                }
            }
            spriteBatch.Begin();
            Vector2 drawroundorin = new Vector2(0, 0); //used for moving shadow text 1 pixel off the text so that we get a shadow
            Vector2 drawroundshaodwoffsest = new Vector2(1, 1);   //used as mentioed aboive
            Vector2 drawroundpos = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            Vector2 temploaction = drawroundpos;                                                           //drawing location
            float roundscale = 0.9f;                                                                        //scale the round down a little
            string temp = players[0,0].playername;
            string temp2 = "";
            // The title depends on tournament mode and game type; any type that is neither eight
            // ball nor UK black ball is shown as nine ball.
            if (tornuy)
            {
                if (currentgametype == gametype.eightball)
                {
                    temp2 = "Eight Ball Tournament";
                }
                else if (currentgametype == gametype.UkBlackBall)
                {
                    temp2 = "Uk Black Ball Tournament";
                }
                else
                {
                    temp2 = "Nine Ball Tournament";
                }
            }
            else
            {
                if (currentgametype == gametype.eightball)
                {
                    temp2 = "Eight Ball Match";
                }
                else if (currentgametype == gametype.UkBlackBall)
                {
                    temp2 = "Uk Black Ball Match";
                }
                else
                {
                    temp2 = "Nine Ball Match";
                }
            }
            // templenght is the title's on-screen width at the 0.9 scale, used to size the backing
            // box to the text.
            float templenght = floatingnumberfont.MeasureString(temp2).X*roundscale;
            // Box width is text width plus padding, as a fraction of the 1024-pixel texture: a
            // 360-pixel title gives (360+60)/1024 ≈ 0.41 in a tournament and (360+120)/1024 ≈ 0.47
            // in a match, the value set just below.
            float tempscalex = (templenght + 60) / 1024; //divide by 1024 texture size
            float tempscaley = 300 / 1024.0f;    //1024 * 0.293 is 300 texture size
            if (tornuy == false)
            {
                tempscalex = (templenght + 120) / 1024; //divide by 1024 texture size
            }
            Color colour = HexyTrench.Program.menucolour * (float)TransitionAlpha;
            float X = HexyTrench.Program.graphics.PreferredBackBufferWidth / 2;
            float Y = HexyTrench.Program.graphics.PreferredBackBufferHeight / 2;
            // The outer box is drawn first at a 0.001 larger scale, then the inner box tinted to
            // menucolour × 0.4 at full alpha goes over it, leaving a thin rim; both are multiplied
            // by roundfade.
            spriteBatch.Draw(textboxtexture, new Vector2(X, Y), null, HexyTrench.Program.menucolour * roundfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(tempscalex + 0.001f, tempscaley + 0.001f), SpriteEffects.None, 0f);
            spriteBatch.Draw(tickboxtexture, new Vector2(X, Y), null, new Microsoft.Xna.Framework.Color(new Vector4(HexyTrench.Program.menucolour.ToVector3()*0.4f, 1)) * roundfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(tempscalex, tempscaley), SpriteEffects.None, 0f);
            temploaction = drawroundpos;
    
            temploaction.Y = temploaction.Y - 55;
            // The draw origin is the top-left (0,0), so subtracting half the scaled measured size
            // centres the title on the point.
            temploaction = temploaction - floatingnumberfont.MeasureString(temp2) / 2 * roundscale;

            // Shadow first, black one pixel right and down, then white at the true spot; reversing
            // the order would put the black copy over the white text.
            spriteBatch.DrawString(floatingnumberfont, temp2, temploaction + drawroundshaodwoffsest, Color.Black * roundfade, 0, drawroundorin, roundscale, SpriteEffects.None, 0);
            spriteBatch.DrawString(floatingnumberfont, temp2, temploaction, Color.White * roundfade, 0, drawroundorin, roundscale, SpriteEffects.None, 0);
            temploaction = drawroundpos;
            temploaction.Y = temploaction.Y +55;
            roundscale =0.7f;
            if (tornuy)
            {
                // Round counters are zero-based and shown plus one: tornyround 0 with
                // tornyroundmax 4 reads "Round : 1 of 5".
                temp = "Round : " + (tornyround + 1).ToString() + " of " + (tornyroundmax + 1).ToString();
            }
            else
            {
                temp = "Difficulity: ";
                // ailevel indexes this array directly, so it must lie in 0..4; 0 shows "Extreme"
                // and 4 shows "SuperEasy".
                string[] difficulity = {"Extreme", "Hard", "Normal", "Easy", "SuperEasy" };
                // Any network session, or human players in slot 0 of both sides, shows "Human" and
                // leaves ailevel unread.
                if (networkSession != null || (!players[0,0].aiplayer && !players[1,0].aiplayer))
                {
                    temp = temp + "Human";
                }
                else
                {
                    temp = temp + difficulity[ailevel];
                }
            }
            // The detail line is centred the same way at the smaller 0.7 scale, measured after its
            // text is built.
            temploaction = temploaction - floatingnumberfont.MeasureString(temp) / 2 * roundscale;
            spriteBatch.DrawString(floatingnumberfont, temp, temploaction + drawroundshaodwoffsest, Color.Black * roundfade, 0, drawroundorin, roundscale, SpriteEffects.None, 0);
            spriteBatch.DrawString(floatingnumberfont, temp, temploaction, Color.White * roundfade, 0, drawroundorin, roundscale, SpriteEffects.None, 0);       
            spriteBatch.End();
          
        }
        /// <summary>
        /// Lists the network start-up handshake values as text, one row every 35 pixels, starting
        /// at the screen centre. It reads networkSession.IsHost, so it needs an active session.
        /// </summary>
        public void drawwaitdatils()
        {
            spriteBatch.Begin();
            Vector2 origin = new Vector2(0, 0); //used for moving shadow text 1 pixel off the text so that we get a shadow
            Vector2 shaodwoffsest = new Vector2(1, 1);   //used as mentioed aboive
            // With a (0,0) origin the column grows right and down from the centre; its twelve rows
            // span 420 pixels.
            Vector2 temploaction = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            float TheScale=0.6f;
            spriteBatch.DrawString(ScreenManager.font, "waiting at start= "+waitingatstart, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "waiting at start= " + waitingatstart, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "otherplayer at start = " + otherplayeratstart, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "otherplayer at start = " + otherplayeratstart, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "sent  waiting at start = " + sentnetworkstartedpacket, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "sent  waiting at start = " + sentnetworkstartedpacket, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "sent  startmatch = " + sentsatartmatch, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "sent  startmatch = " + sentsatartmatch, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "recived  startmatch = " + recivedsatartmatch, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "recived  startmatch = " + recivedsatartmatch, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "is host = " + networkSession.IsHost, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "is host = " + networkSession.IsHost, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "waiting at start  timer = " + networkstartedtimer, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "waiting at start  timer = " + networkstartedtimer, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "resend timer = " + waitingatstartresenttimer, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "resend timer = " + waitingatstartresenttimer, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, " try  and resend"+resendwaitingatstartresenttimer, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, " try  and resend"+resendwaitingatstartresenttimer, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, " playerturn "+playerturn, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, " playerturn " + playerturn, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "Active player "+activesystem, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "Active player " + activesystem, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.DrawString(ScreenManager.font, "Hit try/catch"+hittrycatch, temploaction + shaodwoffsest, Color.Black, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, "Hit try/catch"+ hittrycatch, temploaction, Color.White, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.End();
        }

        //this temply pulls up the camera controls for draw under the other camera controls on table in the middle when normally drawn with hud
        public void drawcancleaicam(GameTime gameTime)
        {
            // drawcancalcamfade follows storedlastcameramode: true fades the hint in, false fades
            // it out, one unit per second, snapped to 0 or 1 on the call after it passes the
            // limit.
            if (storedlastcameramode==false)
            {
                if (drawcancalcamfade > 0)
                {
                    drawcancalcamfade = drawcancalcamfade - ((float)gameTime.ElapsedGameTime.Milliseconds/ 1000f);
                }
                else
                {
                    drawcancalcamfade = 0;
                }
            }
            else
            {
                if (drawcancalcamfade < 1)
                {
                    drawcancalcamfade =drawcancalcamfade+( (float)gameTime.ElapsedGameTime.Milliseconds/1000f);
                }
                else
                {
                    drawcancalcamfade = 1;
                }
            }
            spriteBatch.Begin();
            Vector2 origin = new Vector2(0, 0);
            Vector2 shaodwoffsest = new Vector2(1, 1);
            // The anchor is 300 pixels in from the right edge and 32 up from the bottom, then
            // pulled further in by hudcornor, the same inset drawgamedatils adds from the
            // top-left.
            Vector2 temploaction = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth - 300, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight - 32);
            temploaction.X = temploaction.X - hudcornor.X;
            temploaction.Y = temploaction.Y - hudcornor.Y;
            // The run of spaces leaves a blank in the sentence where the button icon is drawn.
            string tempstring = "Press     to cancel AI-cam";
            float TheScale = 0.6f;
            // Alpha is the hint's own fade times hudfadeamount, so the hint disappears when either
            // one is 0.
            spriteBatch.DrawString(ScreenManager.font, tempstring, temploaction + shaodwoffsest, Color.Black * (drawcancalcamfade * hudfadeamount), 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, tempstring, temploaction, Color.White * (drawcancalcamfade * hudfadeamount), 0, origin, TheScale, SpriteEffects.None, 0);
            Vector2 temppos = temploaction;
            // Moving 78 across and 15 down places the 0.35-scale icon into the blank left in the
            // string.
            temppos.Y = temppos.Y + 15;
            temppos.X = temppos.X + 78;
            spriteBatch.Draw(xbuttontexture, temppos, null, Color.White * (drawcancalcamfade * hudfadeamount), 0, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.35f, SpriteEffects.None, 0);
            spriteBatch.End();
        }
        /// <summary>
        /// Draws the HUD readout: the current shooter's name and, below it, what they must hit. The
        /// shooter is players[playerturn, teamplayersnumber[playerturn]]: playerturn picks the side
        /// and teamplayersnumber the player within that side.
        /// </summary>
        public void drawgamedatils()
        {
            spriteBatch.Begin();
            Vector2 origin = new Vector2(0, 0); //used for moving shadow text 1 pixel off the text so that we get a shadow
            Vector2 shaodwoffsest = new Vector2(1, 1);   //used as mentioed aboive
            // (107, 13) is an offset inside the HUD, moved by hudcornor so the text follows the
            // HUD inset.
            Vector2 temploaction = new Vector2(107, 13);
            temploaction.X = temploaction.X + hudcornor.X;
            temploaction.Y = temploaction.Y + hudcornor.Y;
            // "Open" remains when nothing below sets a target, e.g. on a nine-ball break or before
            // groups are assigned.
            string temp = "Open";
            if (players != null)
            {
                // In nine ball, once the break is over, the label names the lowest ball left, e.g.
                // "3 Ball".
                if (currentgametype == gametype.nineball)
                {
                    if (onbreak==false)
                    {
                        temp = currentlowestball.myballnumber + " Ball";
                    }
                }
                else
                {
                    // In the other game types a group is shown only once teamset is true;
                    // myballcolors 0 or 1 picks the group, and balltype != 0 names it by colour
                    // (Red or Yellow) while balltype 0 names it Stripes or Spots.
                    if (players[playerturn,teamplayersnumber[playerturn]].teamset == true)
                    {
                        if (players[playerturn, teamplayersnumber[playerturn]].myballcolors == 0)
                        {
                            if (balltype != 0)
                            {
                                // shotsleft equal to 2 adds "(Open)" to the group name.
                                if (players[playerturn, teamplayersnumber[playerturn]].shotsleft == 2)
                                {
                                    temp = "Red (Open)";
                                }
                                else
                                {
                                    temp = "Red";
                                }
                            }
                            else
                            {
                                if (players[playerturn, teamplayersnumber[playerturn]].shotsleft == 2)
                                {
                                    temp = "Stripes (Open)";
                                }
                                else
                                {
                                    temp = "Stripes";
                                }
                            }
                        }
                        else if (players[playerturn, teamplayersnumber[playerturn]].myballcolors == 1)
                        {
                            if (balltype != 0)
                            {
                                if (players[playerturn, teamplayersnumber[playerturn]].shotsleft == 2)
                                {
                                    temp = "Yellow (Open)";
                                }
                                else
                                {
                                    temp = "Yellow";
                                }
                            }
                            else
                            {
                                temp = "Spots";
                                if (players[playerturn, teamplayersnumber[playerturn]].shotsleft == 2)
                                {
                                    temp = "Spots (Open)";
                                }
                                else
                                {
                                    temp = "Spots";
                                }
                            }
                        }
                    }
                    // With the group set and ballsleft at 0, "Black" replaces the group name; this
                    // check runs after the group logic, so it takes priority.
                    if (players[playerturn, teamplayersnumber[playerturn]].teamset == true && players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0)
                    {
                        temp = "Black";
                    }
                }
          

            }
            float TheScale = 0.62f;
            spriteBatch.DrawString(ScreenManager.font, players[playerturn,teamplayersnumber[playerturn]].playername, temploaction + shaodwoffsest, Color.Black*hudfadeamount, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, players[playerturn, teamplayersnumber[playerturn]].playername, temploaction, Color.White*hudfadeamount, 0, origin, TheScale, SpriteEffects.None, 0);
            // The target line sits 40 pixels below the name and 1 pixel further left.
            temploaction.Y = temploaction.Y + 40;
            temploaction.X = temploaction.X - 1;
            // Only "Yellow (Open)" is adjusted: it is drawn at 0.57 instead of 0.62 and moved 3
            // left and 1 down so the longer label fits.
            if (players[playerturn, teamplayersnumber[playerturn]].shotsleft == 2 && temp=="Yellow (Open)")
            {
                temploaction.Y = temploaction.Y + 1;
                temploaction.X = temploaction.X - 3;
                TheScale = 0.57f;
               
            }
            spriteBatch.DrawString(ScreenManager.font, temp, temploaction + shaodwoffsest, Color.Black * hudfadeamount, 0, origin, TheScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(ScreenManager.font, temp, temploaction, Color.White * hudfadeamount, 0, origin, TheScale, SpriteEffects.None, 0);
            temploaction.Y = temploaction.Y + 35;
            spriteBatch.End();
        }

        /// <summary>
        /// Draws one triangle from three world positions through DrawUserIndexedPrimitives. No
        /// effect pass is applied here, so it renders with whatever effect state was applied before
        /// the call.
        /// </summary>
        public void drawtri(Vector3 pos1, Vector3 pos2, Vector3 pos3)
        {
            VertexPositionTexture[] vertexes = null;
            short[] indexes = null;
            indexes = new short[] { 0, 1, 2 };     //create the indexes for the vertices as we are useing a triangle list we only need three for trinagle
                                                   //else it needs 6 for every triangle we want to draw 

            //create the vertices we are using for our mesh
            //we need texture coordianets for diffuse textures
            vertexes = new VertexPositionTexture[] {    new VertexPositionTexture       (new Vector3(0, 0,0), new Vector2(0, 0)),
                                                        new VertexPositionTexture       (new Vector3(0, 0,0), new Vector2(0, 1)),
                                                        new VertexPositionTexture       (new Vector3(0, 0,0), new Vector2(1, 0))};

            // Texture coordinates stay at (0,0), (0,1) and (1,0); only the positions come from the
            // arguments.
            vertexes[0].Position = pos1;
            vertexes[1].Position = pos2;
            vertexes[2].Position = pos3;
            {
                // indexes.Length / 3 gives a primitive count of 1.
                ScreenManager.GraphicsDevice.DrawUserIndexedPrimitives
                (PrimitiveType.TriangleList, vertexes, 0, vertexes.Length, indexes, 0, indexes.Length/3);
            }
        }
        /// <summary>
        /// Asks each entry in currentslidindtext to draw itself, in list order; an empty list draws
        /// nothing.
        /// </summary>
        private void drawslidingnumbers()
        {
            for (int j=0;j< currentslidindtext.Count; j++)
            {                   
                currentslidindtext[j].drawslidingstring();
            }
        }
        /// <summary>
        /// Builds and draws a black ring around worldposition in the plane perpendicular to up,
        /// with inner radius wantedradius and outer radius wantedradius + thinkness, both laid out
        /// along left before rotation. The mesh is rebuilt on every call. World is reset to
        /// identity, so basicEffect's view and projection must already be set by the caller.
        /// </summary>
        public void DrawCircle(float wantedradius,int thinkness,Vector3 up,Vector3 worldposition,Vector3 left )
        {
            
            ScreenManager.basicEffect.World = Matrix.Identity;

            // 90 steps around the circle, each adding an inner and an outer vertex, for 180
            // vertices.
            int numlines = 90; //this should be a multility of 2
         
            VertexPositionColorTexture[] linelist = new VertexPositionColorTexture[numlines*2];
            // left is normalised so both radii are in world units whatever its length; up is
            // normalised below because it is the rotation axis.
            left.Normalize();  //unorm as we multiply it by the widarra
            Vector3 pos1 = left*wantedradius;
            Vector3 pos2 =new Vector3(0,0,-1);
            pos2 = up;
            pos2.Normalize();
            Vector3 pos1a;
            Vector3 pos2a = left*(wantedradius+thinkness);
            int index = 0;
            bool flip = false;
            for (int i = 0; i < numlines; i++)
            {
                // The step angle is 360/(numlines−1) = 360/89 ≈ 4.04 degrees, so i = 89 lands on
                // exactly 360 and the last pair repeats the first, closing the ring. Rotation
                // about up is applied first, then translation to worldposition.
                pos1a =Vector3.Transform(pos1,Matrix.CreateFromAxisAngle(pos2, MathHelper.ToRadians((360f/(numlines-1))*i))* Matrix.CreateTranslation(worldposition));
                // flip alternates U between 1 and 0 on successive pairs, with V 0 on the inner
                // edge and 1 on the outer edge.
                if (flip)
                {
                    linelist[index] =new VertexPositionColorTexture (pos1a,Color.Black,new Vector2(0,0));
                }
                else
                {
                    linelist[index] = new VertexPositionColorTexture(pos1a, Color.Black, new Vector2(1, 0));
                }
                pos1a = Vector3.Transform(pos2a, Matrix.CreateFromAxisAngle(pos2, MathHelper.ToRadians((360f / (numlines - 1)) * i)) * Matrix.CreateTranslation(worldposition));
                if (flip)
                {
                    linelist[index+1] =new VertexPositionColorTexture (pos1a,Color.Black,new Vector2(0,1));
                }
                else
                {
                    linelist[index+1] = new VertexPositionColorTexture(pos1a, Color.Black, new Vector2(1,1));
                }

                index+=2;
                flip = !flip;

            }
            // Each step joins pair k (vertices 2k and 2k+1) to pair k+1 with two triangles, six
            // indices per step.
            int[] trilist = new int[numlines*2*3];
            int indexct = 0;
            int linect = 0;
            for (int i = 0; i < numlines; i++)
            {
                trilist[indexct] = linect;
                trilist[indexct + 1] = linect + 2;
                trilist[indexct + 2] = linect + 1;

                trilist[indexct + 3] = linect + 1;
                trilist[indexct + 4] = linect + 2;
                trilist[indexct + 5] = linect + 3;

                linect += 2;

                indexct += 6;
            }
            // i9 is bound as the device index buffer only for this draw, then unbound and
            // disposed, so nothing holds it after the call.
            IndexBuffer i9 = new IndexBuffer(ScreenManager.GraphicsDevice, IndexElementSize.ThirtyTwoBits, trilist.Length, BufferUsage.WriteOnly);
            i9.SetData(trilist);
            ScreenManager.GraphicsDevice.Indices = i9;
           foreach (EffectPass pass in ScreenManager.basicEffect.CurrentTechnique.Passes)
           {
                pass.Apply();
                // Only (numlines−1)×2 = 178 triangles are drawn, which stops before the last
                // step's quad, whose indices 180 and 181 would lie past the 180 vertices. The
                // trilist array is passed directly to the call.
                ScreenManager.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, linelist, 0, numlines * 2, trilist, 0, (numlines-1)*2);
           }
           ScreenManager.GraphicsDevice.Indices = null;
           i9.Dispose();
        }
        /// <summary>
        /// Builds one fixed ring, inner radius 3.9 and outer 5.1 around the Y axis at the origin,
        /// and stores it in circlebuffer and roadIb for DrawCircleball to reuse. It must run before
        /// the first DrawCircleball.
        /// </summary>
        private void setupballcircle()
        {
            ScreenManager.basicEffect.World = Matrix.Identity;

            int numlines = 90; //this should be a multility of 2

            VertexPositionColor[] linelist = new VertexPositionColor[numlines * 2];
            Vector3 left = Vector3.Left;  //unorm as we multiply it by the widarra
            Vector3 pos1 = left * 3.9f;
            Vector3 pos2 = new Vector3(0, 0, -1);
            pos2 = Vector3.Up;
            pos2.Normalize();
            Vector3 pos1a;
            Vector3 pos2a = left * 5.1f;
            int index = 0;
            bool flip = false;
            for (int i = 0; i < numlines; i++)
            {
                // Uses the same 360/89 step as DrawCircle, so the final pair coincides with the
                // first. No translation is baked in: DrawCircleball positions the ring through the
                // World matrix.
                pos1a = Vector3.Transform(pos1, Matrix.CreateFromAxisAngle(pos2, MathHelper.ToRadians((360f / (numlines - 1)) * i)));
                if (flip)
                {
                    linelist[index] = new VertexPositionColor(pos1a, Color.Black);
                }
                else
                {
                    linelist[index] = new VertexPositionColor(pos1a, Color.Black);
                }
                pos1a = Vector3.Transform(pos2a, Matrix.CreateFromAxisAngle(pos2, MathHelper.ToRadians((360f / (numlines - 1)) * i)));
                if (flip)
                {
                    linelist[index + 1] = new VertexPositionColor(pos1a, Color.Black);
                }
                else
                {
                    linelist[index + 1] = new VertexPositionColor(pos1a, Color.Black);
                }

                index += 2;
                flip = !flip;

            }
          
            circlebuffer = new VertexBuffer(ScreenManager.GraphicsDevice, VertexPositionColor.VertexDeclaration, numlines * 2, BufferUsage.None);
            circlebuffer.SetData(linelist);
            int[] trilist = new int[numlines * 2 * 3];
            int indexct = 0;
            int linect = 0;
            for (int i = 0; i < numlines; i++)
            {
                trilist[indexct] = linect;
                trilist[indexct + 1] = linect + 2;
                trilist[indexct + 2] = linect + 1;

                // This triangle's order (linect+3, +1, +2) is a rotation of DrawCircle's (+1, +2,
                // +3), so both meshes have the same winding.
                trilist[indexct + 3] = linect + 3;
                trilist[indexct + 4] = linect + 1;
                trilist[indexct + 5] = linect + 2;

                linect += 2;

                indexct += 6;
            }
            roadIb = new IndexBuffer(ScreenManager.GraphicsDevice, IndexElementSize.ThirtyTwoBits, trilist.Length, BufferUsage.WriteOnly);
            roadIb.SetData(trilist);
            // roadIb is left bound on the device; DrawCircleball binds it again before drawing in
            // any case.
            ScreenManager.GraphicsDevice.Indices = roadIb;
        }
        /// <summary>
        /// Draws the prebuilt ring at worldposition by setting basicEffect's World to that
        /// translation and its View and Projection to the screen's view and projection, then
        /// binding circlebuffer and roadIb. These settings remain on basicEffect and the device
        /// after the call.
        /// </summary>
        public void DrawCircleball(Vector3 worldposition)
        {

            ScreenManager.basicEffect.World = Matrix.CreateTranslation(worldposition);
            ScreenManager.basicEffect.View = view;
            ScreenManager.basicEffect.Projection = projection;
            int numlines = 90; //this should be a multility of 2
            ScreenManager.GraphicsDevice.Indices = roadIb;
            ScreenManager.GraphicsDevice.SetVertexBuffer(circlebuffer);
            foreach (EffectPass pass in ScreenManager.basicEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // numlines must match the 90 used by setupballcircle; 178 triangles over vertices
                // 0..179 are drawn, stopping short of the final quad as in DrawCircle.
                ScreenManager.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, numlines*2, 0, (numlines-1)*2);
            }
        }

        /// <summary>
        /// Returns the tablematrix field. Matrix is a struct, so the caller gets a copy, and
        /// changing that copy leaves the table's transform unchanged.
        /// </summary>
        public Matrix gettabletransforms()
        {
            return tablematrix;
        }
    }
}
