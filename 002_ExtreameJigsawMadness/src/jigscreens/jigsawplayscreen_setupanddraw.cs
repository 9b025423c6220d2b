/*
 * Builds and draws the jigsaw play screen. setupboard fills a row-by-column grid of pieces, gives
 * each piece its own one-piece group in the shared collection list, and records its start point as
 * its solved position. resetdirections and setramdomdirections set move targets and wanted
 * rotations for the pieces: one sends them back to a grid, the other scatters loose ones at random
 * spots clear of the HUD and the picture area. Draw shows the frame glow, then either the picture
 * sweep and diagonal piece wave before play starts or the locked and loose groups during play,
 * then overlays and the HUD, and ends by drawing the bloom component's final render target to the
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Net;

using jigPieces = ExtreameJigsawMadness.pieces.jigsawpiece;
using ExtreameJigsawMadness.pieces;
namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen : jigsawbasescreen
    {
        /// <summary>
        /// This is the main setup for the peices
        /// this is copy ang eailed up and made an array based on the rolls and coloumn sa ewell as their offset
        /// </summary>
        void setupboard(ref jigsawpiece[,] newboard, ref List<piecegroup> newpeicecolections, int currentnumberofxpieces, int currentnumberofypieces, float currentxmoveamount, float currentymoveamount, int newboarderoffsetx, int newboarderoffsety)
        {
            // The caller's list is emptied first, so after the call it holds exactly one new group
            // per piece.
            newpeicecolections.Clear();
            float newboardoffsetxholder = newboarderoffsetx;
            // The x offset is kept in a holder so that each row can restart at the left border
            // after the inner loop has moved it across.
            float newboardoffsetx = newboardoffsetxholder;
            float newboardoffsety = newboarderoffsety;
            Random rand = new Random();
            for (int x = 0; x < currentnumberofypieces; x++)
            {
                for (int i = 0; i < currentnumberofxpieces; i++)
                {
                    newboard[x, i] = new jigsawpiece();
                    // The corner index is drawn from 0 up to numberofmainsettextures - 5, which
                    // leaves the top four indices of the set out of the random pick; the value
                    // must be at least 4, or Random.Next throws.
                    int cornortype = rand.Next(numberofmainsettextures-4);
                    int cornorflip = 1;
                    int leftrighttype = rand.Next(numberofleftrighttextures);
                    int topdowntype = rand.Next(numberoftopbottomtextures);
                    // Every corner that the first row writes uses the fixed index 5 instead of a
                    // random one.
                    if (x == 0)
                    { cornortype = 5; }
                    newboard[x, i].topdowntextures[0] = topdowntype;
                    newboard[x, i].leftrighttextures[0] = leftrighttype;
                    newboard[x, i].cornortextures[0] = cornortype;
                    newboard[x, i].cornorflip = cornorflip;
                    // Only pieces after the first in a row have a left neighbour to share their
                    // left edge and top-left corner with.
                    if (i > 0)
                    {
                        newboard[x, i - 1].leftrighttextures[1] = leftrighttype;
                        newboard[x, i - 1].cornortextures[1] = cornortype;
                        newboard[x, i - 1].cornorflip = cornorflip;


                    }
                    // The upper-left neighbour takes this piece's top-left corner as its
                    // bottom-right corner slot 2.
                    if (x > 0 && i > 0)
                    {
                        newboard[x - 1, i - 1].cornortextures[2] = cornortype;
                        newboard[x - 1, i - 1].cornorflip = cornorflip;
                    }
                    // The piece above takes this edge as its bottom edge and this corner as its
                    // bottom-left corner slot 3.
                    if (x > 0)
                    {
                        newboard[x - 1, i].topdowntextures[1] = topdowntype;
                        newboard[x - 1, i].cornortextures[3] = cornortype;
                        newboard[x - 1, i].cornorflip = cornorflip;

                    }
                    newboard[x, i].myscreen = this;
                    newboard[x, i].mytexture = basictexture;
                    // Pieces are laid out in a grid: with a border offset of 50 and a move amount
                    // of 100, a three-column row is placed at x = 50, 150, 250.
                    newboard[x, i].myposition = new Vector2(newboardoffsetx, newboardoffsety);
                    //assign piece to a brand new colleciton
                    newboard[x, i].mygroup = new piecegroup();
                    newpeicecolections.Add(newboard[x, i].mygroup);
                    newboard[x, i].mygroup.grouppieces = new List<jigsawpiece>();
                    newboard[x, i].ingroup = true;
                    newboard[x, i].mygroup.grouppieces.Add(newboard[x, i]);
                    // The center point is found only after the piece is added, so it is based on
                    // the group's one member.
                    newboard[x, i].mygroup.findcenterpoint();
                    newboard[x, i].mygroup.basescale = 0;
                    // basic vital stuuff
                    newboard[x, i].myperfectposition = new Vector2(newboardoffsetx, newboardoffsety);

                    // next peice
                    newboardoffsetx += currentxmoveamount;


                }
                // Back to the left border and down one row.
                newboardoffsetx = newboardoffsetxholder;
                newboardoffsety += currentymoveamount;


            }
            //retrieyve the other list of textures and depending on it..change these
            for (int x = 0; x < currentnumberofypieces; x++)
            {
                for (int i = 0; i < currentnumberofxpieces; i++)
                {
                    if (i == 0)
                    {
                        newboard[x, i].cornortextures[0] = 3;
                        newboard[x, i].cornortextures[3] = 3;
                    }
                    if (i == currentnumberofxpieces - 1)
                    {
                        newboard[x, i].cornortextures[1] = 4;
                        newboard[x, i].cornortextures[2] = 4;
                    }
                    if (x == currentnumberofypieces - 1)
                    {
                        newboard[x, i].cornortextures[2] = 6;
                        newboard[x, i].cornortextures[3] = 6;
                    }
                }
            }
        }

        /// <summary>
        /// Gives every piece a target on a grid that starts at (100, 60) and steps by xmoveamount
        /// and ymoveamount, with a wanted rotation of 0. The current rotation and the distance to
        /// the target are stored, so later movement can work from the starting values.
        /// </summary>
        void resetdirections()
        {
            Random rand = new Random();
            float newboardoffsetx = 100;
            float newboardoffsety = 60;
            for (int x = 0; x < currentboard.GetLength(0); x++)
            {
                for (int i = 0; i < currentboard.GetLength(1); i++)
                {
                    // Clearing the flag marks every piece as not yet at its new target.
                    currentboard[x, i].attargetlocation = false;
                    currentboard[x, i].targetlocation = new Vector2(newboardoffsetx, newboardoffsety);
                    currentboard[x, i].oldrotation = currentboard[x, i].myrotation;

                    currentboard[x, i].totalmovedistance = Vector2.Distance(currentboard[x, i].targetlocation, currentboard[x, i].myposition);

                    currentboard[x, i].wantedrotation = 0;
                    newboardoffsetx += xmoveamount;
                }
                // Each row starts again at x = 100, one ymoveamount lower.
                newboardoffsetx = 100;
                newboardoffsety += ymoveamount;



            }
        }

        /// <summary>
        /// Picks a random target and a random quarter-turn rotation for each piece that is alone in
        /// its group, not locked and not held by the player. Grouped, locked or held pieces keep
        /// their current targets.
        /// </summary>
        void setramdomdirections()
        {


            Random rand = new Random();
            // Half a cell of inset on each side keeps scattered pieces from touching the screen
            // edges.
            int newboarderoffsetx = (int)(xmoveamount / 2);
            int newboarderoffsety = (int)(ymoveamount / 2);
            // The border rectangle is inset equally on all four sides by the HUD corner offset
            // plus half a cell, so its width is the back buffer width minus twice that inset.
            borderrect = new Rectangle((int)hudcornor.X + newboarderoffsetx, (int)(hudcornor.Y + (ymoveamount / 2)), (int)(graphics.PreferredBackBufferWidth - ((hudcornor.X + newboarderoffsetx) * 2)), (int)(graphics.PreferredBackBufferHeight - ((hudcornor.Y + (ymoveamount / 2)) * 2)));
            int backtexxoffsetx = (int)basetexturelocation.X;
            // When the picture's stored location lies left of or above the border, the exclusion
            // rectangle is moved half a cell inside the border instead.
            if (basetexturelocation.X < borderrect.Left)
            {
                backtexxoffsetx = (int)borderrect.Left + (int)(xmoveamount / 2);
            }
            int backtexxoffsety = (int)basetexturelocation.Y;
            if (basetexturelocation.Y < borderrect.Top)
            {
                backtexxoffsety = (int)borderrect.Top + (int)(ymoveamount / 2);

            }
            int backorgwidth = this.backgroundtexture.Width;
            int borderrectwidth = borderrect.Width;
            // A picture wider or taller than the border is clamped to the border size minus one
            // cell, so the exclusion area stays inside the playable area.
            if (backorgwidth > borderrectwidth)
            {
                backorgwidth = borderrectwidth - (int)xmoveamount;
            }
            int backorgheight = this.backgroundtexture.Height;
            int borderrectheight = borderrect.Height;
            if (backorgheight > borderrectheight)
            {
                backorgheight = borderrectheight - (int)ymoveamount;

            }
            backgroundtexturerect = new Rectangle(backtexxoffsetx, backtexxoffsety, backorgwidth, backorgheight);
            // The top-left timer area is 240 wide plus one cell, or 50 wide plus one cell in
            // classic mode.
            int scoreandtimebarstuffx = 240;
            if(classicmode)
            {scoreandtimebarstuffx = 50;}
            Rectangle cornortimerect = new Rectangle((int)hudcornor.X,(int)hudcornor.Y, scoreandtimebarstuffx+(int)xmoveamount, 100+(int)(ymoveamount/2));
            // The score area sits against the top-right corner; the candidate check below ignores
            // it in classic mode.
            Rectangle cornorscorerect = new Rectangle((int)(graphics.PreferredBackBufferWidth-hudcornor.X-(int)(200+xmoveamount)), (int)hudcornor.Y, (int)(320+(xmoveamount)),85+(int)(ymoveamount/2));


                for (int x = 0; x < currentboard.GetLength(0); x++)
                {
                    for (int i = 0; i < currentboard.GetLength(1); i++)
                    {
                        // Only single-piece groups are scattered; a piece in a larger group moves
                        // with its group and is not given its own target here.
                        if (currentboard[x, i].mygroup.grouppieces.Count == 1 && !currentboard[x, i].mygroup.locked && !currentboard[x,i].mygroup.playerholdingpiece)
                        {
                            int loopit = 0;
                            currentboard[x, i].attargetlocation = false;
                      
                            bool done = false;
                            // Rejection sampling: pick a random point in the border rectangle and
                            // accept it only if it avoids both HUD areas and lies outside the
                            // picture rectangle.
                            while (!done)
                            {
                                currentboard[x, i].targetlocation = new Vector2(borderrect.X + ((float)(borderrect.Width * rand.NextDouble())), (borderrect.Y + ((float)(borderrect.Height * rand.NextDouble()))));
                                if (!cornortimerect.Contains((int)currentboard[x, i].targetlocation.X, (int)currentboard[x, i].targetlocation.Y))
                                {
                                    if(!cornorscorerect.Contains((int)currentboard[x, i].targetlocation.X, (int)currentboard[x, i].targetlocation.Y)||classicmode)
                                    {
                                  
                                    loopit++;
                                    // Because NextDouble is below 1, a candidate always falls
                                    // inside the border rectangle, so the picture-rectangle test
                                    // is what decides acceptance.
                                    if (borderrect.Contains((int)currentboard[x, i].targetlocation.X, (int)currentboard[x, i].targetlocation.Y)&&!backgroundtexturerect.Contains((int)currentboard[x, i].targetlocation.X, (int)currentboard[x, i].targetlocation.Y))
                                    {
                                        done = true;
                                    }

                                    }
                                    
                                }

                                // The counter increases only for candidates that passed the HUD
                                // checks. After more than 1400 of them the loop stops and keeps
                                // the last candidate, even if it lies over the picture.
                                if (loopit > 1400)
                                {
                                    done = true;
                                }

                                }
                            // The full distance is stored when the target is picked, before any
                            // movement, so later steps can compare how far a piece still has to
                            // go.
                            currentboard[x, i].totalmovedistance = Vector2.Distance(currentboard[x, i].targetlocation, currentboard[x, i].myposition);
                                currentboard[x, i].oldrotation = currentboard[x, i].myrotation;
                            
                            // The wanted rotation is one of -180, -90, 0 or 90.
                            currentboard[x, i].wantedrotation = (-180) + (90 * rand.Next(4));

                        }
          
                    }
                }
            

        }
        /// <summary>
        /// Draws the full picture, tinted 169 grey, at its stored location, using
        /// backgroundfadeamount as the alpha, in a batch of its own. During play it is drawn before
        /// the pieces, so it sits under them.
        /// </summary>
        void drawbasetexture()
        {
            spritebatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            spritebatch.Draw(backgroundtexture, basetexturelocation, null, new Color(169, 169, 169, backgroundfadeamount), 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);

            spritebatch.End();
        }


        public void drawtimebar()
        {

        }


        /// <summary>
        /// The drawing order sets the layering: each later SpriteBatch block is painted over the
        /// earlier ones. The order is glow frame, game-over picture, picture sweep or board pieces,
        /// game-over and loading screens, particles, ribbon and pointers, HUD, control and
        /// disconnect screens, then the bloom result.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (HexyTrench.Program.gamesbloom != null)
            {
                HexyTrench.Program.gamesbloom.BeginDraw();
            }
            // The clear colour is the screen colour at 15% brightness, so (200, 100, 0) becomes
            // about (30, 15, 0).
            Color backgroundcolour = new Color(myscreencoloure.ToVector3() * 0.15f);

            ScreenManager.GraphicsDevice.Clear(backgroundcolour);

            base.Draw(gameTime);


            HexyTrench.Program.gamesbloom.Visible = false;

            // These ratios compare the picture size with the frame icon's size, so scaling the
            // icon by them makes it as large as the picture; the small border value and the extra
            // glow scale make the frame reach past the picture's edges.
            float screenicongameboarsratiox = (float)backgroundtexture.Width / (float)iconbackgroundtexture.Width;
            float screenicongameborder = 0.021f;
            float screenicongameboarsratioy = (float)backgroundtexture.Height / (float)iconbackgroundtexture.Height;
            spritebatch.Begin();
            Vector2 screenposition = new Vector2((float)graphics.PreferredBackBufferWidth / 2, (float)graphics.PreferredBackBufferHeight / 2);
            // The fade ratio grows from 0 to 1 and scales both the size and the colour of the
            // frame, so the frame grows in from nothing.
            float fadeboardintimeramount = fadeboardintimer / fadeboardintimermax;
            int biggestgoodloop = 5;
            // coolfadetime adds elapsed seconds and wraps to 0 after 5, giving a repeating
            // five-second glow cycle.
            if (coolfadetime < biggestgoodloop)
            {
                coolfadetime += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
            }
            else
            {
                coolfadetime = 0;
            }
            // At 1 second, goodfadeamount is 0.2, goodbigcost is 0.5 and the extra scale gtoodgg
            // is 0.56, so the glow alpha factor is 0.8 × 0.5 = 0.4. At 3 seconds these are 0.6, 1
            // and 1.68, giving 0.4 × 1 = 0.4. The ring grows outward while it fades, and it also
            // fades in over the first 2 seconds.
            float goodfadeamount = (float)coolfadetime / biggestgoodloop;
            float goodbigcost = 1;
            if (coolfadetime < 2)
            {
                goodbigcost = coolfadetime / 2;
            }
            float gtoodgg = (float)2.8f * goodfadeamount;
            // The x growth is multiplied by the ratio of the x and y scale factors, so the extra
            // glow is wider or narrower to match the picture's shape.
            float iconratioicone = screenicongameboarsratiox / screenicongameboarsratioy;
            // This first glow keeps a fixed extra scale of 0.6 and half alpha; the second glow
            // below is the one that pulses.
            spritebatch.Draw(cooleffecttexture, new Vector2(screenposition.X, screenposition.Y), null,
     new Color((screencolor * fadeboardintimeramount).ToVector4() * 0.5f * screenpulseup), 0.0f, new Vector2(62f, 62f), new Vector2((screenicongameboarsratiox + screenicongameborder + 0.6f*iconratioicone) * fadeboardintimeramount, (screenicongameboarsratioy + screenicongameborder + 0.6f) * fadeboardintimeramount), SpriteEffects.None, 0f);
            spritebatch.Draw(cooleffecttexture, new Vector2(screenposition.X, screenposition.Y), null,
                new Color(((screencolor * fadeboardintimeramount) * ((1 - goodfadeamount) * goodbigcost)).ToVector4() * 1f * screenpulseup), 0.0f, new Vector2(62f, 62f), new Vector2((screenicongameboarsratiox + screenicongameborder + (gtoodgg*iconratioicone)) * fadeboardintimeramount, (screenicongameboarsratioy + screenicongameborder + gtoodgg) * fadeboardintimeramount), SpriteEffects.None, 0f);

            spritebatch.Draw(iconbackgroundtexture, new Vector2(screenposition.X, screenposition.Y), null,
                new Color(screencolor.ToVector3() * screenpulseup) * fadeboardintimeramount, 0f, new Vector2(62f, 62f), new Vector2((screenicongameboarsratiox + screenicongameborder) * fadeboardintimeramount, (screenicongameboarsratioy + screenicongameborder) * fadeboardintimeramount), SpriteEffects.None, 0f);

            spritebatch.Draw(tickboxtexture, screenposition, null,
                new Color(screencolor.ToVector3() * 0.7f) * fadeboardintimeramount, 0f, new Vector2(62f, 62f), new Vector2((screenicongameboarsratiox) * fadeboardintimeramount, (screenicongameboarsratioy) * fadeboardintimeramount), SpriteEffects.None, 0f);
            spritebatch.End();


            // When the game is over, the whole picture is drawn centred on the screen and scaled
            // by the fade ratio.
            if (gameover)
            {
                spritebatch.Begin();
                spritebatch.Draw(backgroundtexture, screenposition, null, Color.White, 0f, new Vector2(backgroundtexture.Width / 2, backgroundtexture.Height / 2), 1 * fadeboardintimeramount, SpriteEffects.None, 0f);

                spritebatch.End();
            }

            // Before play starts, the picture is revealed left to right, then pieces appear in a
            // diagonal wave. Once play has started, the locked and loose groups are drawn instead.
            if (boardedfadedin)
            {
                if (!gamestarted)
                {

                    backgroundfadeamount = 1;



                    // The sweep time adds elapsed seconds; the drawn width is that fraction of the
                    // picture, so halfway through the sweep time half the picture's width is
                    // shown.
                    backgroundtexturesweep += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;

                    if (backgroundtexturesweep < backgroundtexturesweepmax)
                    {
                        spritebatch.Begin();
                        float percentage = backgroundtexturesweep / backgroundtexturesweepmax;
                        int xsweeper = (int)((float)backgroundtexture.Width * percentage);
                        spritebatch.Draw(backgroundtexture, basetexturelocation, new Rectangle(0, 0, xsweeper, backgroundtexture.Height), Color.DarkGray, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        Vector2 shademarker = basetexturelocation;

                        shademarker.X += xsweeper + 5;
                        // The overlay's vertical scale is the picture height divided by 128, so a
                        // 512-pixel-high picture gives a scale of 4. Its origin is (128, 0), so it
                        // is placed from its right edge, just after the swept edge.
                        float overlaybacktextureratio = (float)backgroundtexture.Height / 128;

                        spritebatch.Draw(overlaytexture, shademarker, null, Color.White, 0.0f, new Vector2(128, 0), new Vector2(0.4f, overlaybacktextureratio), SpriteEffects.None, 0);
                        Random rand = new Random();
                        // Ten red and ten plain sparkles are added each frame at random heights,
                        // 20 pixels past the sweep edge.
                        for (int i = 0; i < 10; i++)
                        {
                            Vector2 emitterlocation = basetexturelocation; ;
                            emitterlocation.X += xsweeper + 20;
                            emitterlocation.Y += (float)(backgroundtexture.Height * rand.NextDouble());



                            jigProgram.sparkleparticlesred.AddParticle(new Vector3(emitterlocation, 0), Vector3.Zero);
       
                            jigProgram.sparkleparticles.AddParticle(new Vector3(emitterlocation, 0), Vector3.Zero);
                        }
                        spritebatch.End();
                    }
                    else
                    {
                        spritebatch.Begin();
                        spritebatch.Draw(backgroundtexture, basetexturelocation, null, Color.DarkGray, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        spritebatch.End();


                        // After the sweep, a timer advances gridx and gridy together once every
                        // gridaddtimemax seconds, playing a placement cue on each step until the
                        // wave finishes.
                        gridaddtime += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                        if (gridaddtime > gridaddtimemax)
                        {
                            gridaddtime = 0;
                            gridy++;
                            gridx++;

                            // Row i shows columns below gridx - i, so the last piece appears once
                            // gridx reaches rows + columns - 1. boardready is set one step later,
                            // when gridx reaches rows + columns.
                            if (gridx < (numberofxpieces + numberofypieces))
                            {
                                soundBank.PlayCue("placekk");

                            }
                            else
                            {
                                boardready = true;
                            }
                        }
                        // With gridx = gridy = 3, row 0 shows columns 0 to 2, row 1 shows columns
                        // 0 to 1 and row 2 shows column 0, which makes a diagonal wave from the
                        // top-left.
                        int newgridx = gridx;
                        int newgridy = gridy;
                        spritebatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                        // The clean pass for the whole wave is drawn in its own batch first, so
                        // every piece drawn in the next batch sits above all of the clean passes.
                        for (int i = 0; i < numberofypieces; i++)
                        {
                            if (i < newgridy)
                            {
                                for (int x = 0; x < numberofxpieces; x++)
                                {
                                    if (x < newgridx)
                                    {
                                        currentboard[i, x].drawpiececlean(gameTime, 0.1f);
                                    }
                                }
                            }
                            newgridx--;
                        }
                        spritebatch.End();
                        // The counters are reset so the second pass draws exactly the same set of
                        // pieces.
                        newgridx = gridx;
                        newgridy = gridy;
                        spritebatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                        for (int i = 0; i < numberofypieces; i++)
                        {
                            if (i < newgridy)
                            {
                                for (int x = 0; x < numberofxpieces; x++)
                                {
                                    if (x < newgridx)
                                    {
                                        currentboard[i, x].drawpiece(gameTime, 0f);
                                        // Each group that has appeared is marked as started.
                                        currentboard[i, x].mygroup.startup = true;

                                    }
                                }
                            }
                            newgridx--;
                        }
                        spritebatch.End();
                        drawstarttimer();
                    }
                }
                else
                {//locked peices

                    // During play, locked groups are drawn first in two passes (clean at 0.6, then
                    // the normal piece at 1.0), so loose groups drawn in later batches sit above
                    // them.
                    drawbasetexture();
                    spritebatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                    for (int i = 0; i < peicecolections.Count; i++)
                    {
                        if (peicecolections[i].locked)
                        {
                            for (int x = 0; x < peicecolections[i].grouppieces.Count; x++)
                            {

                                peicecolections[i].grouppieces[x].drawpiececlean(gameTime, 0.6f);
                            }
                        }
                    }
                    spritebatch.End();
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
                    spritebatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

                    for (int i = 0; i < peicecolections.Count; i++)
                    {
                        if (peicecolections[i].locked)
                        {
                            for (int x = 0; x < peicecolections[i].grouppieces.Count; x++)
                            {

                                peicecolections[i].grouppieces[x].drawpiece(gameTime, 1.0f);
                            }
                        }
                    }

                    spritebatch.End();





                    // All loose groups get a clean pass at 0.1 in their own batch before any loose
                    // piece is drawn normally.
                    spritebatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                    for (int i = 0; i < peicecolections.Count; i++)
                    {
                        if (!peicecolections[i].locked)
                        {
                            for (int x = 0; x < peicecolections[i].grouppieces.Count; x++)
                            {


                                peicecolections[i].grouppieces[x].drawpiececlean(gameTime, 0.1f);




                            }
                        }
                    }

                    spritebatch.End();



                    // Each loose group then gets its clean pass again, followed by its normal
                    // pieces, group by group within one batch.
                    spritebatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                    for (int i = 0; i < peicecolections.Count; i++)
                    {
                        if (!peicecolections[i].locked)
                        {
                            for (int x = 0; x < peicecolections[i].grouppieces.Count; x++)
                            {

                                peicecolections[i].grouppieces[x].drawpiececlean(gameTime, 0.1f);
                            }
                            for (int x = 0; x < peicecolections[i].grouppieces.Count; x++)
                            {
                    
                                peicecolections[i].grouppieces[x].drawpiece(gameTime, 1.0f);
                            }
                        }
                    }
                    spritebatch.End();
                }

            }

            // Classic mode has its own game-over screen.
            if (showgameoverscreen)
            {
                if (!classicmode)
                {
                    drawgameoverscreen(gameTime);
                }
                else
                {
                    drawclassicgameover(gameTime);
                }
            }
            // The loading screen shows the final game-over screen when no lives or images remain;
            // otherwise it shows the next-level loading screen.
            if (drawloadingscreen)
            {
                if (lives == 0 || outofimages)
                {
                    drawfinalgameoverscreen(gameTime);
                }
                else
                {
                    drawnextlevelloading(gameTime);
                }
            }
            // The particle systems are drawn here, above the board and the overlay screens, and
            // their Visible flags are then cleared.
            jigProgram.sparkleparticles.Draw(gameTime);

            jigProgram.sparkleparticles.Visible = false;


            jigProgram.sparkleparticlesred.Draw(gameTime);

            jigProgram.sparkleparticlesred.Visible = false;


            // The ribbon is updated with elapsed seconds and drawn only while a started game is
            // not over; the mouse pointers are drawn for any started game.
            if (gamestarted)
            {
                if(!gameover)
                {
                    jigProgram.jiggameribbonComp.Draw((float)gameTime.ElapsedGameTime.Milliseconds / 1000);
                }

                drawmousepointers();
            }
            // The floating numbers and the time bar are drawn only outside classic mode; the
            // player HUD and sliding numbers are drawn in every mode.
            if(!classicmode)
            {
            drawflootingnumbers();
            drawtimebar();

            }
            drawplayershud(0);
            drawslidingnumbers();
            // The control screen and then the disconnect notice are drawn last, so they cover the
            // rest of the scene.
            if (drawcontroilscreen)
            {
                drawcontrolscreen(gameTime);
            }
            if (controllerdisconnected)
            {
                drawdisconnect();
            }
            HexyTrench.Program.gamesbloom.Enabled = false;
            HexyTrench.Program.gamesbloom.Visible = false;
            // The bloom settings are replaced with the same fixed values on every frame, before
            // the bloom draw.
            HexyTrench.Program.gamesbloom.Settings = new HexyTrench.BloomSettings("Hexy", 0.8f, 1.2f, 1.15f, 0.95f, 1.1f, 1f);
            ScreenManager.GraphicsDevice.SetRenderTarget(null);



         HexyTrench.Program.gamesbloom.Draw(gameTime);

            ScreenManager.GraphicsDevice.SetRenderTarget(null);
            // The bloom component's final render target is drawn at the origin with opaque
            // blending, after the render target has been set back to null.
            ScreenManager.SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Opaque);
            ScreenManager.SpriteBatch.Draw(HexyTrench.Program.gamesbloom.finalrendertarget, new Vector2(0, 0), Color.White);
            ScreenManager.SpriteBatch.End();

        }

        /// <summary>
        /// Brings an angle in radians into the range -π to π by adding or subtracting full turns: 4
        /// becomes 4 - 2π ≈ -2.283 and -4 becomes about 2.283. Exactly π or -π is returned as it
        /// is, and NaN fails both tests and comes back unchanged.
        /// </summary>
        public static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }






    }
}
