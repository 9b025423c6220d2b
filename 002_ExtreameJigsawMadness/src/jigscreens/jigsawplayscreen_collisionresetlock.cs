/*
 * Handles the play screen's hand cursor, piece collision, game and puzzle resets, the start
 * countdown and the snapping of pieces into place. updatecolisions clears hover flags on the
 * board. Then, for each player not holding a piece, it tests groups with a distance check, then a
 * bounding-rectangle check from CalculateBoundingRectangle, then a per-pixel test from
 * IntersectPixels. resetgame rebuilds the players from the stored game info, and newgame must
 * follow it because it loops over those players while resetting per-puzzle state and either
 * copying a prebuilt next puzzle or cutting a new one. dolock snaps nearby, nearly unrotated
 * groups to their solved positions, then calls lockedpice and putdownpeice.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using HexyTrench;
namespace ExtreameJigsawMadness.jigscreens
{
	/// <summary>
	/// this is the playscreen
	/// </summary>
	public partial class jigsawplayscreen:jigsawbasescreen
	{
        #region updatecolisions
        /// <summary>
        /// Marks at most one piece per player as hovered, recording its grid coordinates in the
        /// player's currentpiecex and currentpiecey. The board is indexed [y, x], matching the loop
        /// order below.
        /// </summary>
        private void updatecolisions()
		{
			// Every board cell's hover and holding flags are cleared before the scan, so only hits
			// found in this pass stay set.
			for (int pc1 = 0; pc1 < numberofypieces; pc1++)
			{
				for (int pc2 = 0; pc2 < numberofxpieces; pc2++)
				{
                    currentboard[pc1, pc2].mouseover = false;
                    currentboard[pc1, pc2].playerholdingpiece = false;
                }
			}
            
            Vector2 handorigin = new Vector2((float)(handtexture.Height / 2), (float)(handtexture.Width / 2));
            // Compute the matrix transforms for the hand

            for (int screencount = 0; screencount < numberofplayers; screencount++)
            {
                // The hand transform moves the texture centre to the origin, scales it by
                // handscale and moves it to the cursor, with no rotation; IntersectPixels uses it
                // to map hand texels into piece space.
                Matrix handtransform = Matrix.CreateTranslation(new Vector3(-handorigin, 0f))
                                  * Matrix.CreateScale(handscale)
                                  * Matrix.CreateTranslation(new Vector3(currentplayers[screencount].mycoursourposition, 0));
                            
                // Axis-aligned world box of the scaled hand centred on the cursor; for example a
                // 64 pixel wide texture, handscale 0.5 and cursor x 200 give left 184 and width
                // 32.
                Rectangle handrectangle = new Rectangle((int)currentplayers[screencount].mycoursourposition.X - (int)((float)handtexture.Width*handscale/ 2f),
                                                        (int)currentplayers[screencount].mycoursourposition.Y - (int)((float)handtexture.Height * handscale / 2f),
                                                        (int)(handtexture.Width * handscale),
                                                        (int)(handtexture.Height * handscale));

                // Once foundpiece is true the candidate test below fails, so the first piece that
                // passes every check is the one kept for this player.
                bool foundpiece = false;
                int currentbestx = -1;
                int currentbesty = -1;
                // Starts at -1 so any drawnumber of 0 or more passes the first depth test; after a
                // hit it holds the collection index i.
                int currentdrawdepth = -1;

                // Comparing squared distances avoids a square root; with xmoveamount 80 only
                // pieces whose position lies within 80 pixels of the cursor (6400 squared) are
                // considered.
                float squaredlockdraw = xmoveamount * xmoveamount;

                bool alreadyover = false;

                // A player already holding a piece gets no hover detection in this pass.
                if (!currentplayers[screencount].holdingpiece)
                {
                    // Collections are scanned from the end of the list toward the start, so groups
                    // later in the list are tested first.
                    for (int i = peicecolections.Count - 1; i > -1; i--)
                    {
                        // Check every tile for a collision with one in the player piece.
                        for (int pcp = 0; pcp <= peicecolections[i].grouppieces.Count - 1; pcp++)
                        {
                            // Each visited piece has its hover flag reset before testing, so stale
                            // hovers from earlier passes are removed.
                            peicecolections[i].grouppieces[pcp].mouseover = false;

                            // A candidate must belong to an unlocked group not held by a player,
                            // be at its target location, lie above the current draw depth and lie
                            // within the distance radius.
                            if (!foundpiece && !peicecolections[i].locked && peicecolections[i].grouppieces[pcp].attargetlocation 
                                && ! peicecolections[i].grouppieces[pcp].mygroup.playerholdingpiece
                                && peicecolections[i].grouppieces[pcp].drawnumber > currentdrawdepth && Vector2.DistanceSquared(peicecolections[i].grouppieces[pcp].myposition, currentplayers[screencount].mycoursourposition) < squaredlockdraw)
                            {
                                // The piece transform turns about the texture centre: move the
                                // centre to the origin, rotate by myrotation (degrees converted to
                                // radians), then move to myposition, so myposition is the piece's
                                // world centre.
                                Vector2 bottleorigin = new Vector2((float)(peicecolections[i].grouppieces[pcp].mytexture.Height / 2), (float)(peicecolections[i].grouppieces[pcp].mytexture.Width / 2));
                                // Compute the matrix transform for the bottle piece and
                                // rectangle by rotating them based on how far
                                // it has turned.
                                //
                                // The origin of the bottle and rectangle is in the
                                // middle, so we substract bottleOrigin when creating the
                                // transform so the rotation will be around that point.
                                // Then we rotate it and translate it to the position
                                // where we want it to be drawn.
                                Matrix bottleTransform = Matrix.CreateTranslation(
                                    new Vector3(-bottleorigin, 0f))
                                         * Matrix.CreateRotationZ(MathHelper.ToRadians(peicecolections[i].grouppieces[pcp].myrotation))
                                         * Matrix.CreateTranslation(new Vector3(peicecolections[i].grouppieces[pcp].myposition, 0f));

                                // The rotated piece's world box lets the cheap rectangle test
                                // reject most pieces; because of the && short-circuit, the costly
                                // pixel test runs only when the boxes overlap.
                                Rectangle bottleRectangle = CalculateBoundingRectangle(
                                    peicecolections[i].grouppieces[pcp].myboundingrectangle,
                                    bottleTransform);


                                // Check if the bounding rectangles intersect.
                                if (handrectangle.Intersects(bottleRectangle) && IntersectPixels(handtransform, handtexture.Width,
                                                            handtexture.Height, handtexturedata,
                                                           bottleTransform, peicecolections[i].grouppieces[pcp].mytexture.Width,
                                                           peicecolections[i].grouppieces[pcp].mytexture.Height,
                                                           peicecolections[i].grouppieces[pcp].mytexturedata))
                                {
                                    if (alreadyover)
                                    {
                                        currentboard[currentbesty, currentbestx].mouseover = false;
                                        currentboard[currentbesty, currentbestx].mygroup.mouseover = false;
                                    }
                                    if(!alreadyover)
                                    {
                                        alreadyover = true;
                                    }

                                    // A hit sets hover flags on the piece and its group, points
                                    // the player at the piece's grid cell and raises
                                    // currentdrawdepth to this collection index.
                                    foundpiece = true;
                                    currentbestx = peicecolections[i].grouppieces[pcp].mygridlocationx;
                                    currentbesty = peicecolections[i].grouppieces[pcp].mygridlocationy;
                                    peicecolections[i].grouppieces[pcp].mouseover = true;
                                    currentplayers[screencount].overpiece = true;
                                    peicecolections[i].grouppieces[pcp].mygroup.mouseover = true;
                                    currentplayers[screencount].currentpiecex = peicecolections[i].grouppieces[pcp].mygridlocationx;
                                    currentplayers[screencount].currentpiecey = peicecolections[i].grouppieces[pcp].mygridlocationy;
                                    currentdrawdepth = i;
                                }

                            }
                        }
                    }
                }

            }
        }

		/// <summary>
		/// Takes a local rectangle through a transform and returns the axis-aligned box holding all
		/// four transformed corners, with each value truncated to int. For example, a 10x10
		/// rectangle centred and rotated 45 degrees about (100,100) has corners spanning 92.93 to
		/// 107.07, which gives Rectangle(92, 92, 14, 14).
		/// </summary>
		public static Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
		{
			// Get all four corners in local space
			Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
			Vector2 rightTop = new Vector2(rectangle.Right, rectangle.Top);
			Vector2 leftBottom = new Vector2(rectangle.Left, rectangle.Bottom);
			Vector2 rightBottom = new Vector2(rectangle.Right, rectangle.Bottom);

			// Transform all four corners into work space
			Vector2.Transform(ref leftTop, ref transform, out leftTop);
			// All four corners are needed because under rotation any of them can become the
			// extreme in x or y.
			Vector2.Transform(ref rightTop, ref transform, out rightTop);
			Vector2.Transform(ref leftBottom, ref transform, out leftBottom);
			Vector2.Transform(ref rightBottom, ref transform, out rightBottom);

			// Find the minimum and maximum extents of the rectangle in world space
			Vector2 min = Vector2.Min(Vector2.Min(leftTop, rightTop),
									  Vector2.Min(leftBottom, rightBottom));
			// The per-component min and max of the corners give the box's opposite corners even
			// when the transform flips or rotates the order of the corners.
			Vector2 max = Vector2.Max(Vector2.Max(leftTop, rightTop),
									  Vector2.Max(leftBottom, rightBottom));

			// Return that as a rectangle
			return new Rectangle((int)min.X, (int)min.Y,
								 (int)(max.X - min.X), (int)(max.Y - min.Y));
		}
        #endregion updatecolisions
        #region intersectpixles
		/// <summary>
		/// Tests whether two transformed textures share any pixel where both alphas are nonzero. It
		/// walks every pixel of A, maps it into B's local space, and rounds to B's nearest pixel.
		/// The colour arrays must be row-major with width*height entries, and transformB must be
		/// invertible. Cost is up to widthA*heightA lookups, so A should be the smaller texture
		/// (here the hand).
		/// </summary>
		public static bool IntersectPixels(
			Matrix transformA, int widthA, int heightA, Color[] dataA,
			Matrix transformB, int widthB, int heightB, Color[] dataB)
		{
			// Calculate a matrix which transforms from A's local space into
			// world space and then into B's local space
			Matrix transformAToB = transformA * Matrix.Invert(transformB);

			// When a point moves in A's local space, it moves in B's local space with a
			// fixed direction and distance proportional to the movement in A.
			// This algorithm steps through A one pixel at a time along A's X and Y axes
			// Calculate the analogous steps in B:
			Vector2 stepX = Vector2.TransformNormal(Vector2.UnitX, transformAToB);
			// TransformNormal ignores translation, so these are pure per-pixel steps; a hand
			// scaled by 0.5 over an unrotated piece gives stepX = (0.5, 0), so two hand texels map
			// to about one piece texel.
			Vector2 stepY = Vector2.TransformNormal(Vector2.UnitY, transformAToB);

			// Calculate the top left corner of A in B's local space
			// This variable will be reused to keep track of the start of each row
			Vector2 yPosInB = Vector2.Transform(Vector2.Zero, transformAToB);

			// For each row of pixels in A
			for (int yA = 0; yA < heightA; yA++)
			{
				// Start at the beginning of the row
				Vector2 posInB = yPosInB;

				// For each pixel in this row
				for (int xA = 0; xA < widthA; xA++)
				{
					// Round to the nearest pixel
					int xB = (int)Math.Round(posInB.X);
					// Rounding, not truncating, picks B's nearest pixel, so rows and columns are
					// not biased toward the top left.
					int yB = (int)Math.Round(posInB.Y);

					// If the pixel lies within the bounds of B
					if (0 <= xB && xB < widthB &&
						0 <= yB && yB < heightB)
					{
						// Get the colors of the overlapping pixels
						Color colourA = dataA[xA + yA * widthA];
						// Row-major lookup: pixel (xB, yB) sits at xB + yB * widthB.
						Color colourB = dataB[xB + yB * widthB];

						// If both pixels are not completely transparent,
						if (colourA.A != 0 && colourB.A != 0)
						{
							// The first overlapping pair of opaque pixels ends the search.
							return true;
						}
					}

					// Move to the next pixel in the row
					posInB += stepX;
				}

				// Move to the next row
				yPosInB += stepY;
			}

			// No intersection found
			return false;
		}
		#region Reset

		/// <summary>
		/// this resets all the game stats
		/// </summary>
		private void resetgame()
		{
            // Stays 0 when no stored game info exists, which leaves an empty player array and zero
            // players.
            int numberofhumans=0;
            lives = 3;          
            // A fresh base image list is fetched so the new game can again pick from every image.
            imagestopictfrom = jigProgram.generatenewbaselist();
            jigProgram.jiggameribbonComp.clearremovetrails();
            outofimages = false;
            colorchanged = true;
            colorchangetimer = 0;
            numberofpuzzelscompleted = 0;
            oldcolor = currentcolor;
            newcolor = levelcolors[0];
            gotonscoreboard = false;
            sethighestscore = false;
            currenthighscorelevel = 9;

            createnewtexturesteps = 0;

            displaytotalscore = 0;
            basetotalscore = 0;
            drawmultipliedscore = 0;

            currentstars = 0;
            startingxp = 0;
            xpafterscore = 0;
            totalamountscorecd = 0;
            xpafterscore = 0;
            totalamountscorecd = 0;
            xpaftertimeleft = 0;
            totaldisplayxptoadd = 0;
            displaytimelefttdrain = 0f;
            displaytimepool = 0;
            displaycurrentxp = 0;
            hiddentotalexpool = 0;
            displayfinalxp = 0;
            nexttimepool = 0;
            currentxp = 0;
            currentlevel = 0;
            totalplaytime = 0;

            wantedlevel = 0;
            totalscore = 0;
            totalmultiplyedscore = 0;
            totalmultiplyedscorepool = 0;

            // Player count comes from the stored game info only when that info is present.
            if (Program.currentgameinfostorage != null)
            {
                numberofhumans = Program.currentgameinfostorage.numberofrealplayer;
            }

            // numberofplayers is kept equal to the array length because the loops in
            // updatecolisions and newgame use it as the bound.
            currentplayers = new jigsawplayer[numberofhumans];
            numberofplayers = numberofhumans;
            for (int p = 0; p < numberofhumans;p++ )
            {
                currentplayers[p] = new jigsawplayer();
                currentplayers[p].mygamescreen = this;
                if (Program.currentgameinfostorage != null)
                {
                    // A stored control method is shifted down by one to form the player index, so
                    // a stored 1 becomes PlayerIndex.One; the raw value is kept as controllmethod.
                    currentplayers[p].myplayerindex = (PlayerIndex)(Program.currentgameinfostorage.controlmethods[p]-1);
                    currentplayers[p].controllmethod = Program.currentgameinfostorage.controlmethods[p];

                    currentplayers[p].myplayercoloure = Program.currentgameinfostorage.coloures[p];
                    // In single-player games the stored colour is replaced by white.
                    if (numberofhumans == 1)
                    {
                        currentplayers[p].myplayercoloure = Color.White;
                    }

                }
                else
                {
                    currentplayers[p].myplayerindex = (PlayerIndex)(p);
                    currentplayers[p].controllmethod = p;
                }
                    
                    
            }

            totalplaytime = 0;
        }
		/// <summary>
		/// this resets all the local information for a new game
		/// </summary>
		private void newgame(bool usedprebuiltpuzzel)
		{
            autolocktimer = 0f;
            jigProgram.jiggameribbonComp.clearremovetrails();
            // Ribbon trails are cleared first, then each player's trail reference is dropped.
            for (int t = 0; t < numberofplayers; t++)
            {
                currentplayers[t].mytrail = null;
            }
            playedping = false;
            canskipgameoverscreen = false;
            totalcombinedscore = 0;
			lostlife = false;

			startedgameoverslide = false;
			srunkheart = false;
			displaycurrentxp = 0f;
			xpmultiplier = 1;
			   xpmultiplierdraw = 1;            
			drainxpearned = false;
			setcolorchange = false;
			waitingforcolorchange = false;
            nextpuzzleready = false;
            drainscoreerned = false;            
            combo = 0;
			combotime = 0;
            // Any score cue still sounding from the previous puzzle is stopped at once.
            if (addscorecue != null)
            {
                addscorecue.Stop(AudioStopOptions.Immediate);
            }
            
			incombo = false;
			// Setting fadeready lets dolock act at the start of the puzzle, since dolock refuses
			// to lock while it is false.
			fadetime = fadetimemax;
            fadeready = true;
			playedendsound = false;
			highestcombo = 0;
			addedcombostar = false;
			addcombotolevelcombo = false;
			gameoverdisplaycombo = 0f;
			addedtimestar = false;
			addtimetoleveltime = false;
			gameoverdisplaytime = 0f;
			addlefttolevelleft = false;
			gameoverdisplayleft = 0f;
			addedleftstar = false;
			addedscorestar = false;
			addscoretolevelscore = false;
			gameoverdisplayscore = 0f;
			startadding = false;
			
			// currentlevel indexes levelcolors and startingtime below, so wantedlevel must be a
			// valid index for both.
			currentlevel =wantedlevel;
			startbackgroundloadtimer = 0f;
            timetaken = 0;
            startedbackgroundtimer = false;
            addedlevel = false;			
			createnewtexturesteps = 0;
			builddroplist = false;
			hudalphaamount = 0;
			played3 = false;
			played2 = false;
			played1 = false;
			popfiished = false;
			gameoverscreentimer = 0f;
			showgameoverscreen = false;
			currentcolor = levelcolors[currentlevel];
			if (classicmode == true)
			{
				currentcolor = levelcolors[0];
                totalplaytime = 0;
			}
			resetgrid();
			classicmode = false;

			Jiggameplayinfomationstorage temp = (Jiggameplayinfomationstorage)Program.currentgameinfostorage;

            if (temp.classicmode == true)
			{
				backgroundtexture = newbackgroundimage;
                if (usedprebuiltpuzzel)
                {
                    // The prebuilt path takes the board, grid size, move amounts, texture location
                    // and border offsets from the next-puzzle fields so they match the prepared
                    // pieces.
                    currentboard = nextpuzzleboard;
                    // The existing list is cleared and refilled item by item, so the same list
                    // object is kept.
                    peicecolections.Clear();
                    for (int p = 0; p < ffnewpeicecolections.Count; p++)
                    {
                        peicecolections.Add(ffnewpeicecolections[p]);
                    }

                    xmoveamount = nextpuzzlexmoveamount;
                    ymoveamount = nextpuzzleymoveamount;
                    numberofypieces = nextpuzzlenumberofypieces;
                    numberofxpieces = nextpuzzlenumberofxpieces;
                    basetexturelocation = nextpuzzlebasetexturelocation;
                    boarderoffsetx = nextpuzzleboarderoffsetx;
                    boarderoffsety = nextpuzzleboarderoffsety;
                }
                else
                {
                    // Without a prebuilt puzzle, the image is loaded by the stored name and the
                    // stored cut count sets the x piece count before cutoutpeices fills in the
                    // board, y count, groups, background, move amounts and offsets.
                    baseimage = content.Load<Texture2D>(temp.classicmodenexttexture);
                    numberofxpieces = temp.classicmodenextnumberofcuts;
                    peicecolections.Clear();
                    cutoutpeices(false, ref boardready, baseimage, out currentboard, ref  numberofypieces,
                    ref  numberofxpieces, ref  peicecolections, out  backgroundtexture, ref  xmoveamount, ref  ymoveamount,
             ref basetexturelocation, ref boarderoffsety, ref  boarderoffsetx);
                }

                nextimageartist = temp.classicmodeartist;
                nextimagetitle = temp.classicmodetitle;
				classicmode = true;
			}
            else
            {
                if (!usedprebuiltpuzzel)
                {
                    // Non-classic puzzles are always cut with 3 x pieces from the current
                    // baseimage.
                    numberofxpieces = 3;
                    peicecolections.Clear();
                    cutoutpeices(false, ref boardready, baseimage, out currentboard, ref  numberofypieces,
                    ref  numberofxpieces, ref  peicecolections, out  backgroundtexture, ref  xmoveamount, ref  ymoveamount,
             ref basetexturelocation, ref boarderoffsety, ref  boarderoffsetx);
                }
                else
                {
                    backgroundtexture = newbackgroundimage;
                    currentboard = nextpuzzleboard;
                    peicecolections.Clear();
                    for (int p = 0; p < ffnewpeicecolections.Count; p++)
                    {
                        peicecolections.Add(ffnewpeicecolections[p]);
                    }

                    xmoveamount = nextpuzzlexmoveamount;
                    ymoveamount = nextpuzzleymoveamount;
                    numberofypieces = nextpuzzlenumberofypieces;
                    numberofxpieces = nextpuzzlenumberofxpieces;
                    basetexturelocation = nextpuzzlebasetexturelocation;
                    boarderoffsetx = nextpuzzleboarderoffsetx;
                    boarderoffsety = nextpuzzleboarderoffsety;
                }
            }

			startpoptimer = 0;

            // Every player's cursor starts at the centre of the preferred back buffer.
            Vector2 tempcurorsorlocation = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f);

            for (int t = 0; t < numberofplayers; t++)
            {
                currentplayers[t].mycoursourposition = tempcurorsorlocation;
            }

            boardedfadedin = false;
            gridy = 0;
			boardready = false;
            fadeboardintimer = 0f;
			addedgetreadytext = false;
			gridx = 0;
			gameover = false;
			playerwon = false;
			// Time allowed comes from the level's entry in startingtime, and startimetime keeps
			// that starting value.
			timeleft = startingtime[currentlevel];
            // A value of 4 seconds drives the countdown drawn by drawstarttimer.
            matchstarttimer = 4f;
			totaltimeleft = nexttimepool;
			backgroundtexturesweep = 0;
			startimetime = timeleft;
			gamestarted =false;			
            
			soundBank.PlayCue("Powerup");
		}
        #endregion reset
		/// <summary>
		/// this draws the start time graphics
		/// </summary>
		public void drawstarttimer()
		{
			// intpos is the whole-second part of the countdown, and pos is how far the value sits
			// past intpos + 0.6, so pos stays 0 for the lower 0.6 of each second. For example, at
			// 2.8 pos is 0.2, the digit shown is 3, the scale is 3.84, the alpha is 0.8 and the
			// rotation is 72 degrees; at 2.3 pos is 0 and the digit is shown still at scale 0.5.
			int intpos = (int)matchstarttimer;
            float wait = 0.6f;
			float pos = (matchstarttimer - ((float)intpos + wait)) / ((1f));
			if(matchstarttimer < (float)intpos + wait)
			{
				pos = 0;
			}
			// The digit drawn is one more than the whole-second part, so a value from 2 up to 3
			// shows the 3.
			intpos+=1;
			
			spritebatch.Begin();
			{
				Viewport viewp = Program.graphics.GraphicsDevice.Viewport;
				Vector2 myposition = new Vector2( viewp.Width /2f,
					(float)(Program.graphics.GraphicsDevice.Viewport.Height / 2));
				float tempscale = 16.7f*pos+0.5f;
				Texture2D tempobject = number3texture;
				// At 3 or more intpos becomes 4, so nothing is drawn.
				if(intpos < 4)
				{
					if(intpos == 3)
					{
						tempobject = number3texture;
					}
					if(intpos == 2)
					{
						tempobject = number2texture;
					}
					if(intpos == 1)
					{
						tempobject = number1texture;
					}
					// For the go texture pos is forced to 1, which makes it fully transparent and
					// turned a full circle; tempscale was already computed from the earlier pos.
					if(intpos == 0)
					{
						tempobject = gotexture;
						pos = 1;
					}
				spritebatch.Draw(
					tempobject,
					myposition,
					null,
					new Color(255,255,255)*((float)(1f-pos)),
					MathHelper.ToRadians(360 * pos),
					new Vector2(124,124),
					tempscale,
					SpriteEffects.None, 0f );
				}
				spritebatch.End();
			}
		}

        #endregion intersectpixles
		#region lockpiece

		/// <summary>
		/// Runs only while the game is not over: it refills combotime, adds 10 seconds plus a cue
		/// when under 11 seconds remain, then always adds 1.5. For example, 8 seconds becomes 19.5,
		/// while 20 becomes 21.5.
		/// </summary>
		private void lockedpice()
		{
			if(gameover == false)
			{
				combotime = combotimemax;
				if(timeleft < 11)
				{
					timeleft += 10f;
				 	soundBank.PlayCue("justintime");
				}
				timeleft += 1.5f;
			}
		}

		/// <summary>
		/// this locks peices into place
		/// </summary>
		private void dolock(int playernumber)
		{

			if(gamestarted && timetaken > 1)
			{
                if (fadeready)
                {
                    showlockhint = false;
                    autolocktimer = 0f;
                    fadetime = 0f;
                    fadeready = false;
                    backgroundfadeamount = 1f;
                    soundBank.PlayCue("boom_1");
                    // Each group not held by a player is checked, and its first piece within
                    // lockdistance of its perfect position decides the whole group.
                    for (int i = 0; i < peicecolections.Count; i++)
                    {
                        bool playedsoundhinthint = false;
                        if (!peicecolections[i].playerholdingpiece)
                        {
                            for (int p = 0; p < peicecolections[i].grouppieces.Count; p++)
                            {
                                if (!peicecolections[i].locked)
                                {
                                    if (Vector2.Distance(peicecolections[i].grouppieces[p].myperfectposition, peicecolections[i].grouppieces[p].myposition) < lockdistance)
                                    {
                                        // The rotation in degrees is converted to radians and
                                        // passed through WrapAngle before being compared with the
                                        // ±0.3 window.
                                        float rotation = WrapAngle(MathHelper.ToRadians(peicecolections[i].grouppieces[p].myrotation));

                                        if (rotation > -0.3f && rotation < 0.3f)
                                        {
                                            int squareindex;
                                            for (squareindex = 0; squareindex < peicecolections[i].grouppieces.Count; squareindex++)
                                            {
                                                // Every piece in the group is moved to its perfect
                                                // position, with pulleddrawpos matched so drawing
                                                // does not lag behind the snap.
                                                peicecolections[i].grouppieces[squareindex].myposition = peicecolections[i].grouppieces[squareindex].myperfectposition;
                                                peicecolections[i].grouppieces[squareindex].mygroup.locked = true;
                                                peicecolections[i].grouppieces[squareindex].pulleddrawpos = peicecolections[i].grouppieces[squareindex].myperfectposition;
                                            }

                                            // The group centre is recomputed after the snap so the
                                            // "Locked!" text appears over the placed group.
                                            peicecolections[i].findcenterpoint();
                                            peicecolections[i].locked = true;
                                            // The flag is fresh for each group and the loop breaks
                                            // right after, so each group locked in one call adds
                                            // its own text, time bonus and putdownpeice call.
                                            if (!playedsoundhinthint)
                                            {
                                                floatingnumber temp = new floatingnumber();
                                                temp.mystring = "Locked!";
                                               temp.myposition = peicecolections[i].grouppieces[p].mygroup.groupcenterpoint;
                                                floatingnumberstoadd.Add(temp);
                                                playedsoundhinthint = true;

                                                lockedpice();                                               
                                                putdownpeice(playernumber);                                                
                                            }
                                            break;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                else
                {
                    soundBank.PlayCue("tilecantbeplacedhere");
                }
			}

		}
		#endregion lockpiece

	}
}
