/*
 * Fits an image to the screen space left by the HUD, cuts it into a grid of tabbed piece textures,
 * and runs the per-frame piece logic of the play screen. The cut uses each piece's corner and edge
 * alpha masks and hands its results back through ref and out parameters. A background thread loop
 * drives that cutting for the next puzzle in steps: it loads the image through its own content
 * manager and holds a lock on graphics while cutting. UnloadContent stops that thread before it
 * releases the content managers. During play, snapheldgroud computes a pulled draw position for a
 * held group, toward its solved spot or toward an adjacent piece. Updatepicedrop pops pieces off
 * one at a time on a timer, and drawmousepointers draws each player's hand cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.Threading;
using ExtreameJigsawMadness.pieces;
using Quadetix;

namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen : jigsawbasescreen
    {


        #region Methods


        /// <summary>
        /// Cuts newimage into a board of newnumberofxpieces columns. The row count, offsets, move
        /// amounts, background texture and board are written back through ref and out parameters,
        /// so the caller chooses which fields receive them. newnumberofxpieces must be above zero,
        /// because the tile size is divided by it. newpeicecolections is only handed on to
        /// setupboard here.
        /// </summary>
        void cutoutpeices(bool earlyout,ref bool newboardready,Texture2D newimage,out jigsawpiece[,] newboard,ref int newnumberofypieces,ref int newnumberofxpieces,ref List<piecegroup> newpeicecolections,out Texture2D newbackgroundtexture,ref float newxmoveamount,
            ref float newymoveamount,ref Vector2 newbasetexturelocation, ref int newboarderoffsety, ref int newboarderoffsetx)
        {

            // Reads the whole source image into a row-major array, so a pixel is sampled at
            // mappedx + mappedy * Width.
            Texture2D uncutimage = newimage;
            Color[] unCutData = new Color[uncutimage.Height * uncutimage.Width];
            uncutimage.GetData<Color>(unCutData);

            
            int actualhudsize = 0;
            #region CalculateIntendedImageSize

            // Pixels reserved for the HUD in the fitted dimension: 268 normally, 178 when
            // Program.widescreen is set.
            actualhudsize = 268;

            if (Program.widescreen)
            {
                actualhudsize = 178;
            }
            float intendedImageHeight,intendedimagewidth;

            // In widescreen the height is fitted first: the back-buffer height minus two
            // hudcornor.Y margins and the HUD size. The width then follows from the image's aspect
            // ratio. For example, height 720 with hudcornor.Y 40 and HUD 178 gives 720 - (80 +
            // 178) = 462 rows.
            intendedImageHeight = (int)(graphics.PreferredBackBufferHeight - ((hudcornor.Y*2) + actualhudsize));

            float intendedimagescale = (float)intendedImageHeight / (float)uncutimage.Height;

            intendedimagewidth = uncutimage.Width * intendedimagescale;

            // Without widescreen the width is fitted instead and the height follows from the
            // aspect ratio, replacing the values just computed.
            if (!Program.widescreen)
            {
                intendedimagewidth = (int)(graphics.PreferredBackBufferWidth - ((hudcornor.X*2) + actualhudsize));

                intendedimagescale = (float)intendedimagewidth / (float)uncutimage.Width;

                intendedImageHeight = uncutimage.Height * intendedimagescale;
            }

            // Centres the fitted image horizontally; the vertical offset is worked out after the
            // row count is known.
            newboarderoffsetx = (int)((graphics.PreferredBackBufferWidth - intendedimagewidth) / 2);


            #endregion

            // Nearest-neighbour resample into a buffer of the truncated sizes (int)width by
            // (int)height. Each destination pixel copies the source pixel at the same fractional
            // position.
            Color[] normaldata = new Color[(int)intendedimagewidth * (int)intendedImageHeight];
           
            
            // For destination row y the source row is Height * y / intendedHeight, truncated. For
            // example, a 1000-row source fitted to 462 rows samples source row 2 for y = 1 (1000 /
            // 462 = 2.16).
            for (int y = 0; y < (int)intendedImageHeight; y++)
            {
                float yscale = (float)y / (float)intendedImageHeight;
                int mappedy = (int)(uncutimage.Height * yscale);

                for (int x = 0; x < (int)intendedimagewidth; x++)
                {
                    float xscale = (float)x / (float)intendedimagewidth;
                    int mappedx = (int)(uncutimage.Width * xscale);

                  

                    ref Color val = ref normaldata[x + (y * (int)(intendedimagewidth))];

                    val = unCutData[mappedx + (mappedy * uncutimage.Width)];
                }

            }

            // The resampled pixels become the texture returned through newbackgroundtexture.
            // normaldata is then reused below as the source for every piece.
            newbackgroundtexture = new Texture2D(graphics.GraphicsDevice, (int)intendedimagewidth, (int)intendedImageHeight);

            newbackgroundtexture.SetData<Color>(normaldata);

            // Side of a square tile in pixels: the fitted width split into the requested columns.
            // Both tile variables hold this same value.
            float tessarravSize = intendedimagewidth / newnumberofxpieces;
            float tesseravwidth = tessarravSize;
            // Rows are the number of whole tiles that fit the height, plus one, so the grid covers
            // at least the full height. For example, height 450 with tile 120 gives 3 + 1 = 4
            // rows.
            newnumberofypieces = ((int)(intendedImageHeight / tessarravSize)+1);

            // Margin added on every side of a tile so tabs can stick out past the square, about a
            // quarter of the tile. For a 120 tile it is 29.4, used as 29.
            float normaltopcut = tesseravwidth * 0.245091f;
            // How far the rows overshoot the image height, for example 4 * 120 - 450 = 30. Half of
            // it is trimmed from the top both when pieces are cut and when the board is
            // positioned.
            float offsetallround = ((tessarravSize * newnumberofypieces) - intendedImageHeight);

            // Centres the image vertically on screen. newbasetexturelocation records this top-left
            // corner before the tile-centre adjustments below.
            newboarderoffsety = (int)((graphics.PreferredBackBufferHeight - intendedImageHeight) / 2);

            newbasetexturelocation = new Vector2(newboarderoffsetx, newboarderoffsety);
            // Moves the board offsets from the image corner to the centre of the first tile: half
            // a tile right and down, then up by half the row overshoot. With tile 120 and
            // overshoot 30, y moves by 60 - 15 = 45 and x moves by 60.
            newboarderoffsety += ((int)((float)tessarravSize / 2f) - (int)((float)offsetallround / 2f));
            newboarderoffsetx += (int)((float)tessarravSize / 2f);
            // The spacing used to place pieces is half a pixel less than the tile side, for
            // example 119.5 for a 120 tile.
            newxmoveamount = tessarravSize-0.5f;
            newymoveamount = tessarravSize-0.5f;

           

            // setupboard receives the new board together with the grid size, spacing and offsets.
            // The piece fields read below (corner, top/down and left/right mask textures, and
            // corner flip) are taken from the board after it returns.
            newboard = new jigsawpiece[newnumberofypieces, newnumberofxpieces];

            setupboard(ref newboard,ref newpeicecolections,newnumberofxpieces,newnumberofypieces,newxmoveamount,newymoveamount,newboarderoffsetx,newboarderoffsety);

            // The ready flag is raised here, before any piece texture has been cut. The piece
            // textures and grid numbers are filled in by the loops that follow.
            newboardready = true;

            
            int newx=0;
            
            // Top-left source pixel of the first piece's padded square: up by half the row
            // overshoot and by the tab margin, for example -15 - 29 = -44. Each row then moves
            // down one whole tile, since topcut stays 0.
            int newy = -(int)((float)offsetallround / 2f) - (int)normaltopcut;



            

            int topcut = 0;
           

            // Cuts the pieces row by row. Each piece reads a padded square of side S = tile + 2 *
            // margin from normaldata, starting at (newx, newy), so neighbouring squares overlap by
            // their margins.
            for (int yLoop = 0; yLoop < newnumberofypieces; yLoop++)
            {
                 // Each row starts one margin to the left of the image edge, so a first-column
                 // piece's padded square begins off the image.
                 newx = -(int)normaltopcut;
                for (int xLoop = 0; xLoop < newnumberofxpieces; xLoop++)
                {
                    // Pauses 20 ms per piece, so a 5 by 4 board spends at least 400 ms sleeping
                    // here.
                    Thread.Sleep(20);
                    bool startrow=false;
                    bool endrow=false;
                    // Flags pieces on the board's outer rows and columns. Their outer regions are
                    // made fully opaque instead of using a mask.
                    if (yLoop == 0)
                    {
                        startrow = true;
                    }
                    if (yLoop == newnumberofypieces - 1)
                    {
                        endrow = true;
                    }

                    bool startcell = false;
                    bool endcell = false;
                    if (xLoop == 0)
                    {
                        startcell = true;
                    }
                    if (xLoop == newnumberofxpieces - 1)
                    {
                        endcell = true;
                    }

                    // Holds the cut piece with its colour scaled by the mask alpha. Pixels that
                    // fall outside the image are never written and stay transparent black.
                    Color[] cutdata = new Color[((int)tessarravSize + ((int)normaltopcut * 2)) * ((int)tessarravSize + ((int)normaltopcut * 2))];


                    // Records the piece's tile corner within the image: the column and row indices
                    // times the tile side.
                    newboard[yLoop,xLoop].mainsquarreupperleftpos = new Vector2(tesseravwidth * xLoop, tesseravwidth * yLoop);


                  

                    // The padded square is split into a 3 by 3 layout of cells of side innersize.
                    // For example, S = 178 gives innersize 59.33, so the corner cells cover pixels
                    // 0 to 59 and 119 to 177 on each axis, and the middle band covers 60 to 118.
                    float innersize = (float)(tessarravSize+(int)(normaltopcut*2)) / 3;
                    int divdedtessarravsize = (int)tessarravSize + ((int)normaltopcut * 2);
                    // These bounds use the unrounded tile size, so a fractional tile can add one
                    // extra row and column beyond S. The check before writing keeps those pixels
                    // out of cutdata.
                    for (int loopy = 0; loopy < tessarravSize + (int)normaltopcut * 2; loopy++)
                    {
                        for (int loopx = 0; loopx < tessarravSize + (int)normaltopcut * 2; loopx++)
                        {

                            // Alpha factor used to scale the colour. The mask helpers overwrite it
                            // through their out parameter, while the opaque branches leave it at
                            // 255.
                            float mypixilalpha = 255;
                           
                            // Only pixels strictly inside the image are sampled. Column 0 and row
                            // 0 of the image also fail the > 0 test, so they stay transparent in
                            // every piece.
                            if (newx + loopx > 0 && newy + loopy > 0 && newy + loopy < (int)intendedImageHeight && newx + loopx < (int)intendedimagewidth)
                            {
                                // Takes the image colour with alpha 0. One of the branches below
                                // then sets the alpha for the region this pixel lies in.
                                Color mycolour = new Color(normaldata[(newx + loopx) + ((newy + loopy) * (int)intendedimagewidth)].R, normaldata[newx + loopx + ((newy + loopy) * (int)intendedimagewidth)].G, normaldata[newx + loopx + ((newy + loopy) * (int)intendedimagewidth)].B, (byte)0);
                                


                                // The region tests overlap exactly at the innersize boundaries, so
                                // branch order decides where a boundary pixel belongs. Corners are
                                // tested first, then the top and bottom middles, then the left and
                                // right middles; whatever remains is the opaque centre.
                                if (loopy <= innersize && loopx <= innersize)
                                {



                                    // Top-left corner region. On the board's top-left piece it is
                                    // solid. Otherwise the pixel's position inside the region, 0
                                    // to 1 on each axis, is looked up in corner mask 0 with the
                                    // piece's corner flip.
                                    if (startrow && startcell != false)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {

                                        float notee = loopx / (innersize);
                                        float note = loopy / (innersize);
                                        // Clamps the lookup coordinate below 1, so the pixel on
                                        // the region's far edge still maps inside the mask.
                                        if (notee > 0.999f)
                                        {
                                            notee = 0.999f;
                                        }
                                        if (note > 0.999f)
                                        {
                                            note = 0.999f;
                                        }

                
                                        mycolour.A = getmainpixilalpha(newboard[yLoop, xLoop].cornortextures[0], notee, note,  0,newboard[yLoop, xLoop].cornorflip,out mypixilalpha);
                                         
                                        
                                    }
                                }
                                else if (loopy <= innersize && loopx >= innersize * 2)
                                {


                                    if (startrow && endcell != false)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {

                                        float notee = (float)(loopx - innersize * 2) / (float)(innersize);
                                        if (notee > 0.999f)
                                        {
                                            notee = 0.999f;
                                        }
                                        float note = (float)loopy / (float)(innersize);
                                        if (note > 0.999f)
                                        {
                                            note = 0.999f;
                                        }

                                        // The top-right corner uses mask 1, with x measured from
                                        // the start of the right third. For example, loopx 150
                                        // with innersize 59.33 gives (150 - 118.67) / 59.33 =
                                        // 0.53.
                                        mycolour.A = getmainpixilalpha(newboard[yLoop, xLoop].cornortextures[1], notee, note, 1, newboard[yLoop, xLoop].cornorflip, out mypixilalpha);
                                       
                                    }
                                }
                                else if (loopy >= innersize * 2 && loopx >= innersize * 2)
                                {
                                    if (endrow && endcell != false)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {

                                        float notee = (float)(loopx - innersize * 2) / (float)(innersize);
                                        float note = (float)(loopy - innersize * 2) / (float)innersize;
                                        if (note > 0.99f)
                                        {
                                            note = 0.99f;
                                        }
                                        if (notee > 0.99f)
                                        {
                                            notee = 0.99f;
                                        }
                                        // The bottom-right and bottom-left corners use masks 2 and
                                        // 3; these clamp at 0.99 rather than 0.999.
                                        mycolour.A = getmainpixilalpha(newboard[yLoop, xLoop].cornortextures[2], notee, note, 2,  newboard[yLoop, xLoop].cornorflip, out mypixilalpha);
                                       
                                    }
                                }
                                else if (loopy >= innersize * 2 && loopx <= innersize)
                                {

                                    if (endrow && startcell != false)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {

                                        float notee = (float)(loopx) / (float)(innersize);
                                        float note = (float)(loopy - innersize * 2) / (float)innersize;
                                        if (note > 0.99f)
                                        {
                                            note = 0.99f;
                                        }
                                        if (notee > 0.99f)
                                        {
                                            notee = 0.99f;
                                        }

                                        mycolour.A = getmainpixilalpha(newboard[yLoop, xLoop].cornortextures[3], notee, note,  3, newboard[yLoop, xLoop].cornorflip, out mypixilalpha);
                                       
                                    }
                                }
                                else if (loopy <= innersize && loopx >= innersize && loopx <= innersize * 2)
                                {
                                    // Top middle edge: solid on the board's first row, otherwise
                                    // alpha comes from topdown mask 0, with the along-edge
                                    // coordinate passed first.
                                    if (startrow)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {
                                        float noteyy = (float)(loopx - innersize) / (float)(innersize);
                                        float notexx = (float)loopy / (float)innersize;
                                        if (notexx > 0.99f)
                                        {
                                            notexx = 0.99f;
                                        }
                                        if (noteyy > 0.99f)
                                        {
                                            noteyy = 0.99f;
                                        }
                                        mycolour.A = gettopdownpixilalpha(newboard[yLoop, xLoop].topdowntextures[0], noteyy, notexx, 0, 0, out mypixilalpha);
                                     
                                    }
                                }
 

                                else if (loopy >= innersize*2 && loopx >= innersize && loopx <= innersize * 2)
                                {
                                    // Bottom middle edge: solid on the last row, otherwise alpha
                                    // comes from topdown mask 1, with the across-edge coordinate
                                    // measured from the start of the bottom third.
                                    if (endrow)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {

                                        float noteyy = (float)(loopx - innersize) / (float)(innersize);
                                        float notexx = (float)(loopy - innersize*2) / (float)innersize;
                                        if (notexx > 0.99f)
                                        {
                                            notexx = 0.99f;
                                        }
                                        if (noteyy > 0.99f)
                                        {
                                            noteyy = 0.99f;
                                        }

                                        mycolour.A = gettopdownpixilalpha(newboard[yLoop, xLoop].topdowntextures[1], noteyy, notexx, 1,0, out mypixilalpha);
                                      
                                    }
                                }

                                else if (loopy <= innersize*2 && loopy >= innersize && loopx <= innersize)
                                {
                                    // Left middle edge: solid in the first column, otherwise alpha
                                    // comes from leftright mask 0.
                                    if (startcell)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {

                                        float noteyy = (float)(loopx) / (float)(innersize);
                                        float notexx = (float)(loopy - innersize)/ (float)innersize;
                                        if (notexx > 0.99f)
                                        {
                                            notexx = 0.99f;
                                        }
                                        if (noteyy > 0.99f)
                                        {
                                            noteyy = 0.99f;
                                        }

                                        mycolour.A = getleftrightpixilalpha(newboard[yLoop, xLoop].leftrighttextures[0], noteyy, notexx,0, 0, out mypixilalpha);
                                    }
                                }

 

                                else if (loopy <= innersize*2 && loopy >= innersize && loopx >= innersize*2)
                                {
                                    // Right middle edge: solid in the last column, otherwise alpha
                                    // comes from leftright mask 1.
                                    if (endcell)
                                    {
                                        mycolour.A = (byte)255;
                                    }
                                    else
                                    {
                                        float noteyy = ((float)loopx - (innersize * 2f)) / (float)(innersize);
                                        float notexx = ((float)loopy - innersize) / (float)innersize;
                                        if (notexx > 0.99f)
                                        {
                                            notexx = 0.99f;
                                        }

                                        if (noteyy > 0.99f)
                                        {
                                            noteyy = 0.99f;
                                        }
                                        mycolour.A = getleftrightpixilalpha(newboard[yLoop, xLoop].leftrighttextures[1], noteyy, notexx, 1, 0, out mypixilalpha);
                                    }
                                }

                                else
                                {
                                    // The centre cell is always fully opaque.
                                    mycolour.A = (byte)255;
                                }


                                // Skips the extra row and column that the float loop bounds can
                                // produce, keeping each write inside the S by S buffer.
                                if (loopy < divdedtessarravsize && loopx < divdedtessarravsize)
                                {
                                    Vector4 vectors = mycolour.ToVector4();
                                    // Colour channels are scaled by the mask's alpha factor: a
                                    // factor of 0 gives black, and 127 roughly halves the colour.
                                    // The alpha byte is then replaced by the value the region
                                    // branch chose.
                                    vectors = vectors * ((float)mypixilalpha / 255f);

                                    ref Color mycol = ref cutdata[loopx + (loopy * ((int)tessarravSize + (int)normaltopcut * 2))];

                                    mycol = new Color(vectors);


                                    cutdata[loopx + (loopy * ((int)tessarravSize + (int)normaltopcut * 2))].A = mycolour.A;
                                }
                               
                            }

                        }
                    }

                    // The next piece in the row starts one whole tile to the right, so its padded
                    // square overlaps its neighbour's margins.
                    newx += (int)tesseravwidth-topcut;

                    // Two copies of the cut piece are made: sillyholedata becomes the piece's main
                    // texture and finaltexture2ddata the outlined one.
                    Color[] finaltexture2ddata = new Color[((int)tessarravSize + ((int)normaltopcut * 2)) * ((int)tessarravSize + ((int)normaltopcut * 2))];

                    Color[] sillyholedata = new Color[((int)tessarravSize + ((int)normaltopcut * 2)) * ((int)tessarravSize + ((int)normaltopcut * 2))];

                    // An element-for-element copy of the whole square. The index swaps the roles
                    // of the two loop variables, but both sides use the same layout.
                    for (int loopy = 0; loopy < (int)tessarravSize + (int)normaltopcut * 2; loopy++)
                    {
                        for (int loopx = 0; loopx < (int)tessarravSize + (int)normaltopcut * 2; loopx++)
                        {
                            ref Color val = ref finaltexture2ddata[loopy + (loopx * divdedtessarravsize)];
                            val = cutdata[loopy + (loopx * ((int)tessarravSize + (int)normaltopcut * 2))];
                            ref Color val2 = ref sillyholedata[loopy + (loopx * divdedtessarravsize)];
                            val2 = cutdata[loopy + (loopx * ((int)tessarravSize + (int)normaltopcut * 2))];
                        }
                    }

                    // First pass: around each non-transparent pixel at least two pixels from the
                    // square's edge, transparent neighbours in sillyholedata get alpha 255 and
                    // keep their copied colour. With bevealsize 2 and counter 1, step 0 only looks
                    // at the pixel itself and step 1 only at its four diagonals, so only diagonal
                    // neighbours are raised.
                    int bevealsize = 2;
                    Color beveledcolour = Color.White;

                    for (int loopy = bevealsize; loopy < (int)tessarravSize + (int)normaltopcut * 2 - bevealsize; loopy++)
                    {
                        for (int loopx = bevealsize; loopx < (int)tessarravSize + (int)normaltopcut * 2 - bevealsize; loopx++)
                        {
                            // Tests read cutdata, not the copy, so pixels raised in this pass do
                            // not spread any further.
                            if (cutdata[loopy + (loopx * ((int)tessarravSize + (int)normaltopcut * 2))].A > 0)
                            {

                                int counter = 1;

                                for (int loop = 0; loop < bevealsize; loop++)
                                {




                                    if (cutdata[loopy - loop + ((loopx - loop) * divdedtessarravsize)].A == 0)
                                    {
                                        sillyholedata[loopy - loop + ((loopx - loop) * divdedtessarravsize)].A = 255;
                                    }

                                    if (cutdata[loopy + loop + ((loopx + loop) * divdedtessarravsize)].A == 0)
                                    {
                                        sillyholedata[loopy + loop + ((loopx + loop) * divdedtessarravsize)].A = 255;
                                    }

                                    if (cutdata[loopy + loop + ((loopx - loop) * divdedtessarravsize)].A == 0)
                                    {
                                        sillyholedata[loopy + loop + ((loopx - loop) * divdedtessarravsize)].A = 255;
                                    }


                                    if (cutdata[loopy - loop + ((loopx + loop) * divdedtessarravsize)].A == 0)
                                    {
                                        sillyholedata[loopy - loop + ((loopx + loop) * divdedtessarravsize)].A = 255;
                                    }


                                    // The straight, non-diagonal checks run only while loop is
                                    // below counter, which here means only the zero step.
                                    if (loop < counter)
                                    {
                                        if (cutdata[loopy - loop + ((loopx) * divdedtessarravsize)].A == 0)
                                        {
                                            sillyholedata[loopy - loop + ((loopx) * divdedtessarravsize)].A = 255;
                                        }

                                        if (cutdata[loopy + ((loopx + loop) * divdedtessarravsize)].A == 0)
                                        {
                                            sillyholedata[loopy + ((loopx + loop) * divdedtessarravsize)].A = 255;
                                        }

                                        if (cutdata[loopy + loop + ((loopx) * divdedtessarravsize)].A == 0)
                                        {
                                            sillyholedata[loopy + loop + ((loopx) * divdedtessarravsize)].A = 255;
                                        }

                                        if (cutdata[loopy + ((loopx - loop) * divdedtessarravsize)].A == 0)
                                        {
                                            sillyholedata[loopy + ((loopx - loop) * divdedtessarravsize)].A = 255;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Second pass: around each non-transparent pixel at least four pixels from the
                    // edge, any pixel with alpha under 10 within three steps along the eight
                    // straight and diagonal directions is painted white in finaltexture2ddata. The
                    // result is an outline up to three pixels wide.
                    bevealsize = 4;
                    for (int loopy = bevealsize; loopy < (int)tessarravSize + (int)normaltopcut * 2 - bevealsize; loopy++)
                    {
                        for (int loopx = bevealsize; loopx < (int)tessarravSize + (int)normaltopcut * 2 - bevealsize; loopx++)
                        {
                            if (cutdata[loopy + (loopx * divdedtessarravsize)].A > 0)
                            {


                                

                                

                                int threshold = bevealsize;


                                // threshold equals bevealsize, so the diagonal checks run on every
                                // step, just like the straight ones below.
                                for (int loop = 0; loop < bevealsize; loop++)
                                {

                                    if (loop < threshold)
                                    {
                                        if (cutdata[loopy - loop + ((loopx - loop) * divdedtessarravsize)].A < 10)
                                        {
                                            finaltexture2ddata[loopy - loop + ((loopx - loop) * divdedtessarravsize)] = beveledcolour;
                                        }

                                        if (cutdata[loopy + loop + ((loopx + loop) * divdedtessarravsize)].A < 10)
                                        {
                                            finaltexture2ddata[loopy + loop + ((loopx + loop) * divdedtessarravsize)] = beveledcolour;
                                        }

                                        if (cutdata[loopy + loop + ((loopx - loop) * divdedtessarravsize)].A < 10)
                                        {
                                            finaltexture2ddata[loopy + loop + ((loopx - loop) * divdedtessarravsize)] = beveledcolour;
                                        }


                                        if (cutdata[loopy - loop + ((loopx + loop) * divdedtessarravsize)].A < 10)
                                        {
                                            finaltexture2ddata[loopy - loop + ((loopx + loop) * divdedtessarravsize)] = beveledcolour;
                                        }

                                    }

                                    if (cutdata[loopy + ((loopx + loop) * divdedtessarravsize)].A < 10)
                                    {
                                        finaltexture2ddata[loopy + ((loopx + loop) * divdedtessarravsize)] = beveledcolour;
                                    }


                                    if (cutdata[loopy + ((loopx - loop) * divdedtessarravsize)].A < 10)
                                    {
                                        finaltexture2ddata[loopy + ((loopx - loop) * divdedtessarravsize)] = beveledcolour;
                                    }

                                    if (cutdata[loopy + loop + ((loopx) * divdedtessarravsize)].A < 10)
                                    {
                                        finaltexture2ddata[loopy + loop + ((loopx) * divdedtessarravsize)] = beveledcolour;
                                    }


                                    if (cutdata[loopy - loop + ((loopx) * divdedtessarravsize)].A < 10)
                                    {
                                        finaltexture2ddata[loopy - loop + ((loopx) * divdedtessarravsize)] = beveledcolour;
                                    }

                                }
                            }
                        }
                    }
                    

                    

                    // The piece keeps the first-pass pixels as its data; these are the same pixels
                    // behind mytexture and beveldedtexture.
                    newboard[yLoop, xLoop].mytexturedata = sillyholedata;


                    // Both piece textures are S by S, the size of the padded square.
                    Texture2D newway1 = new Texture2D(graphics.GraphicsDevice, (int)tessarravSize + (int)normaltopcut * 2, (int)tessarravSize + (int)normaltopcut * 2);

                    newway1.SetData<Color>(sillyholedata);


                    Texture2D newway2 = new Texture2D(graphics.GraphicsDevice, (int)tessarravSize + (int)normaltopcut * 2, (int)tessarravSize + (int)normaltopcut * 2);

                    newway2.SetData<Color>(finaltexture2ddata);


              

                    newboard[yLoop,xLoop].beveldedtexture = newway1;
                    newboard[yLoop,xLoop].cleantexture = newway2;

                    // mytexture starts as the first-pass texture, while cleantexture holds the
                    // white-outlined version.
                    newboard[yLoop,xLoop].mytexture = newway1;
                }
                newy += (int)tesseravwidth-topcut;
            }

            // Each bounding rectangle is sized from its piece's texture and starts at 0,0.
            for (int yLoop = 0; yLoop < newnumberofypieces; yLoop++)
            {
                for (int xLoop = 0; xLoop < newnumberofxpieces; xLoop++)
                {
                    newboard[yLoop,xLoop].myboundingrectangle = new Rectangle(0, 0, newboard[yLoop,xLoop].mytexture.Width, newboard[yLoop,xLoop].mytexture.Height);
                }
            }


            // Gives each piece its column and row, then a draw number in row-major order from 0 to
            // pieces - 1. getmygridnumbers runs only after both coordinates are set.
            int piecedrawnrmber = 0;
            for (int yLoop = 0; yLoop < newnumberofypieces; yLoop++)
            {

                for (int xLoop = 0; xLoop < newnumberofxpieces; xLoop++)
                {
                    newboard[yLoop,xLoop].mygridlocationx = xLoop;
               
                    newboard[yLoop,xLoop].mygridlocationy = yLoop;

                    newboard[yLoop,xLoop].getmygridnumbers();

                    newboard[yLoop, xLoop].drawnumber = piecedrawnrmber;
                    piecedrawnrmber++;
                }
            }
            // Upper bound of the draw numbers just assigned.
            maxdrawnumer = newnumberofxpieces * newnumberofypieces;
        }


        /// <summary>
        /// Draws one hand per player at that player's cursor position, centred on the texture,
        /// using the closed hand while the player holds a piece.
        /// </summary>
        void drawmousepointers()
        {
            // NonPremultiplied blending treats the tint's alpha, hudalphaamount, as straight
            // alpha. Immediate mode draws each hand as it is submitted.
            spritebatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            for (int loopity = 0; loopity < numberofplayers; loopity++)
            {
                if (currentplayers[loopity].holdingpiece)
                {
                    // The player's colour is doubled in brightness; any channel pushed above 1 is
                    // clamped when the Color is built.
                    spritebatch.Draw(handtextureclosed, currentplayers[loopity].mycoursourposition, null, new Color(new Vector4(currentplayers[loopity].myplayercoloure.ToVector3() * 2, hudalphaamount)), 0, new Vector2((float)handtextureclosed.Width / 2, (float)handtextureclosed.Height / 2), handscale, SpriteEffects.None, 0);
                }
                else
                {
                    spritebatch.Draw(handtexture, currentplayers[loopity].mycoursourposition, null, new Color(new Vector4(currentplayers[loopity].myplayercoloure.ToVector3() * 2, hudalphaamount)), 0, new Vector2((float)handtexture.Width / 2, (float)handtexture.Height / 2), handscale, SpriteEffects.None, 0);
                }

                
            }
            spritebatch.End();
        }

        /// <summary>
        /// The first call builds the list of pieces to drop. Each later call adds the frame time,
        /// and pops one random piece whenever the timer passes the current level's interval. Once
        /// the list is empty, popfiished is set.
        /// </summary>
        public void Updatepicedrop(GameTime gameTime)
        {

            

            // One-time setup guarded by builddroplist. It clears the pulled state of every group
            // and, if the player won, puts each piece at its solved position before any drop.
            if (!builddroplist)
            {

                for (int loop = 0; loop < peicecolections.Count; loop++)
                {

                    for (int loop2 = 0; loop2 < peicecolections[loop].grouppieces.Count; loop2++)
                    {
                        if (playerwon)
                        {
                            peicecolections[loop].grouppieces[loop2].myposition = peicecolections[loop].grouppieces[loop2].myperfectposition;
                        }
                        peicecolections[loop].beingpulled=false;

                    }

                    
                }

                // Every piece of every group is queued, so the drop list starts with all pieces.
                picestodrop = new List<jigsawpiece>();

                for (int loop = 0; loop < peicecolections.Count; loop++)
                {

                    for (int loop2 = 0; loop2 < peicecolections[loop].grouppieces.Count; loop2++)
                    {
                       

                          picestodrop.Add(peicecolections[loop].grouppieces[loop2]);

                        

                    }


                }
                builddroplist = true;
            }


            // Elapsed time of this frame in seconds, added to the timer until the level's interval
            // is exceeded.
            float delta = (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
            droppicestimer += delta;

            if (droppicestimer > droppicestimermax[currentlevel])
            {



                if (picestodrop.Count > 0)
                {
                    Random rng = new Random();
                
                    // Next(Count - 1) returns an index from 0 to Count - 2, or 0 when Count is 1,
                    // so the last remaining piece can still be taken.
                    int value = rng.Next((int)picestodrop.Count-1);

                    for (int loop = 0; loop < 30; loop++)
                    {
                        // Sparkles start at the piece position with Y flipped against the
                        // back-buffer height. The red burst spreads up to ±200 per axis and the
                        // second burst up to ±400.
                        jigProgram.sparkleparticlesred.AddParticle(new Vector3(picestodrop[value].myposition.X, Program.graphics.PreferredBackBufferHeight - picestodrop[value].myposition.Y, 0), new Vector3((float)(-200 + (400.3f * rng.NextDouble())),
                            (float)(-200 + (400.3f * rng.NextDouble())), 0));
                    }
                    for (int loop = 0; loop < 30; loop++)
                    {
                        jigProgram.sparkleparticles.AddParticle(new Vector3(picestodrop[value].myposition.X, Program.graphics.PreferredBackBufferHeight - picestodrop[value].myposition.Y, 0), new Vector3((float)(-400 + (800.3f * rng.NextDouble())),
                            (float)(-400 + (800.3f * rng.NextDouble())), 0));


                        
                    }

                    // Gives a sideways speed between -3 and 3 and an upward (negative Y) speed up
                    // to 20.3, then marks the piece as dropping.
                    picestodrop[value].velocity = new Vector2((float)(-3 + (6 * rng.NextDouble())), (float)0 - (float)((20.3f) * rng.NextDouble()));
                    picestodrop[value].drop = true;

                    // The piece leaves its group, and a group left empty is removed from the
                    // collection. The piece is then placed alone in a new group that is added to
                    // the collection.
                    picestodrop[value].mygroup.grouppieces.Remove(picestodrop[value]);

                    if (picestodrop[value].mygroup.grouppieces.Count == 0)
                    {
                        peicecolections.Remove(picestodrop[value].mygroup);
                    }


                    piecegroup newgroup = new piecegroup();

                    newgroup.grouppieces = new List<jigsawpiece>();

                    newgroup.grouppieces.Add(picestodrop[value]);

                    peicecolections.Add(newgroup);

                    // Removing by index after use keeps only undropped pieces in the list.
                    picestodrop.RemoveAt(value);
                    


                    soundBank.PlayCue("pop");


                    // Resetting the timer and returning limits drops to one per interval.
                    droppicestimer = 0;
                    return;
                }
                else
                {
                    // Reached only when an interval passes with nothing left to drop.
                    popfiished = true;
                }
            }

        }

        #region UnLoadContent

        /// <summary>
        /// The background thread is stopped before either content manager is unloaded, because that
        /// thread loads into backcontent.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            if (backgroundThread != null)
            {
                backgroudthreadstarted = false;

                // Setting the exit event makes the worker's WaitOne return true, which ends its
                // loop; Join then blocks until the thread returns.
                backgroundThreadExit.Set();

                // Wait for it to finish.
                backgroundThread.Join();

                backgroundThread = null;
            }

            if (content != null)
            {
                content.Unload();
                content.Dispose();
                content = null;
            }

            if (backcontent != null)
            {
                backcontent.Unload();
                backcontent.Dispose();

                backcontent = null;
            }

            // The sound and wave banks are disposed last, without null checks.
            soundBank.Dispose();
            waveBank.Dispose();
        }

        #endregion

        #region Background Loader


        /// <summary>
        /// Worker loop that prepares the next puzzle one step per tick. Step 0 loads the next
        /// image, step 1 picks the column count and cuts the board, and later ticks mark the puzzle
        /// as ready. Each tick first waits up to 33 ms on the exit event, so there are at most
        /// about 30 ticks a second.
        /// </summary>
        void BackgroundWorkerThread()
        {
            // WaitOne returns false on timeout, so the loop keeps running until the exit event is
            // set.
            while (!backgroundThreadExit.WaitOne(33))
            {
                backgroudthreadstarted = true;
                if (backcontent == null)
                {
                    // The thread's own content manager is created on first use, so its assets can
                    // be unloaded separately from the screen's content.
                    backcontent = new ContentManager(ScreenManager.Game.Services, "Content");


                }
                // Once out of images the thread clears loadnexttexture and leaves the loop.
                if (outofimages)
                {
                    loadnexttexture = false;
                    break;
                }



                if (createnewtexturesteps == 0)
                {

                    nextpuzzleready = false;

                  

                    if (!classicmode)
                    {



                    // An empty image list sets outofimages. The step still advances, and the next
                    // tick exits at the check above.
                    if (imagestopictfrom.Count <= 0)
                    {
                        outofimages = true;
                    }
                    else
                    {

                        string ss1 = getnextimage();


                      

                        // Everything loaded through backcontent so far is unloaded before the next
                        // image is loaded. In classic mode this step loads nothing.
                        backcontent.Unload();


                       

                        if (nextimage != null)
                        {
                            nextimage.Dispose();
                        }
                        nextimage = backcontent.Load<Texture2D>(ss1);


                       



                    }
            


                    }

                    // Step 1 follows on the next tick.
                    createnewtexturesteps++;
                }
                else if (createnewtexturesteps == 1)
                {
                    // The step advances only while the device is still alive; otherwise the thread
                    // retries this step on each tick.
                    if (!graphics.GraphicsDevice.IsDisposed)
                    {




                        if (!classicmode)
                        {
                            // Levels 0 to 12 map to 3 to 12 columns, with levels 7 and 8, 9 and
                            // 10, and 11 and 12 sharing a count. Any other level keeps the
                            // previous nextpuzzlenumberofxpieces.
                            if (wantedlevel == 0)
                            {
                                nextpuzzlenumberofxpieces = 3;
                            }
                            else if (wantedlevel == 1)
                            {
                                nextpuzzlenumberofxpieces = 4;
                            }
                            else if (wantedlevel == 2)
                            {
                                nextpuzzlenumberofxpieces = 5;
                            }
                            else if (wantedlevel == 3)
                            {
                                nextpuzzlenumberofxpieces = 6;
                            }
                            else if (wantedlevel == 4)
                            {
                                nextpuzzlenumberofxpieces = 7;
                            }
                            else if (wantedlevel == 5)
                            {
                                nextpuzzlenumberofxpieces = 8;
                            }
                            else if (wantedlevel == 6)
                            {
                                nextpuzzlenumberofxpieces = 9;
                            }
                            else if (wantedlevel == 7)
                            {
                                nextpuzzlenumberofxpieces = 10;
                            }
                            else if (wantedlevel == 8)
                            {
                                nextpuzzlenumberofxpieces = 10;
                            }
                            else if (wantedlevel == 9)
                            {
                                nextpuzzlenumberofxpieces = 11;
                            }
                            else if (wantedlevel == 10)
                            {
                                nextpuzzlenumberofxpieces = 11;
                            }
                            else if (wantedlevel == 11)
                            {
                                nextpuzzlenumberofxpieces = 12;
                            }
                            else if (wantedlevel == 12)
                            {
                                nextpuzzlenumberofxpieces = 12;
                            }
                        }

                        else
                        {
                            // Classic mode instead reads the next image, column count, artist and
                            // title from the stored game information.
                            Jiggameplayinfomationstorage store=(Jiggameplayinfomationstorage)Program.currentgameinfostorage;

                            nextpuzzlenumberofxpieces = store.classicmodenextnumberofcuts;

                            nextimage = backcontent.Load<Texture2D>(store.classicmodenexttexture);

                            // newbackgroundimage is loaded from the same asset, but it is replaced
                            // by the out parameter of cutoutpeices below.
                            newbackgroundimage = backcontent.Load<Texture2D>(store.classicmodenexttexture);

                            nextpuzzlenumberofxpieces = store.classicmodenextnumberofcuts;

                            nextimageartist = store.classicmodeartist;
                            nextimagetitle = store.classicmodetitle;
                        }


                        // Cutting creates textures on the graphics device, so it runs while
                        // holding the lock on the graphics object.
                        lock (graphics)
                        {
                            try{
                            // Cuts the next image into the next-puzzle fields. Any exception is
                            // caught and discarded: texturesloaded then stays unchanged, while the
                            // step still advances.
                            cutoutpeices(true,ref nextpuzzleboardready, nextimage, out nextpuzzleboard,ref nextpuzzlenumberofypieces, ref nextpuzzlenumberofxpieces, ref ffnewpeicecolections, out newbackgroundimage,ref nextpuzzleymoveamount,ref nextpuzzlexmoveamount,ref nextpuzzlebasetexturelocation,ref nextpuzzleboarderoffsety,ref nextpuzzleboarderoffsetx);
                            texturesloaded++;
                            }catch{
                            }
                        }

                        createnewtexturesteps++;
                    }


                }
                else
                {
                    // Every tick after step 1 lands here, keeping nextpuzzleready true and
                    // incrementing the step.
                    loadnexttexture = false;
                    createnewtexturesteps++;
                    nextpuzzleready = true;
                }

            }
        }

        #endregion




        /// <summary>
        /// Works on the group of the piece at the player's currentpiecex and currentpiecey. It
        /// moves no piece: it only sets each member's pulleddrawpos and flags beingpulled when the
        /// group is near its solved spot or beside a matching neighbour.
        /// </summary>
        public void snapheldgroud(int playernumber)
        {

            //look for any pieces close by holding that piece
            piecegroup mygroup = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup;


               

            mygroup.beingpulled = false;
            // Snapping to the solved position applies only while backgroundfadeamount is above
            // zero.
            if (backgroundfadeamount > 0)
            {

                for (int piecetobesnappedandflyin = 0; piecetobesnappedandflyin < mygroup.grouppieces.Count; piecetobesnappedandflyin++)
                {
                    float rotation = WrapAngle(MathHelper.ToRadians(mygroup.grouppieces[piecetobesnappedandflyin].myrotation));

                    // A piece qualifies only when its rotation is within 0.3 radians (about 17
                    // degrees) of upright and it lies within lockdistance of its solved position.
                    // The distance is compared squared, so no square root is taken.
                    if (rotation > -0.3f && rotation < 0.3f)
                    {
                        if (Vector2.DistanceSquared(mygroup.grouppieces[piecetobesnappedandflyin].myperfectposition, mygroup.grouppieces[piecetobesnappedandflyin].myposition) < lockdistance * lockdistance)
                        {
                            mygroup.beingpulled = true;

                            // The whole group is offset by the vector that would put this piece
                            // exactly on its solved spot. When several pieces qualify, the last
                            // one checked sets the result.
                            Vector2 posdiff = mygroup.grouppieces[piecetobesnappedandflyin].myperfectposition - mygroup.grouppieces[piecetobesnappedandflyin].myposition;

                            for (int loop = 0; loop < mygroup.grouppieces.Count; loop++)
                            {

                                mygroup.grouppieces[loop].pulleddrawpos = mygroup.grouppieces[loop].myposition + posdiff;
                            }

                        }
                    }
                }
            }


            // Neighbour snapping: each piece in the held group is checked against every board
            // piece outside the group whose group's playerholdingpiece flag is clear.
            for (int pieceholding = 0; pieceholding < mygroup.grouppieces.Count; pieceholding++)
            {


                jigsawpiece holdingpiece = mygroup.grouppieces[pieceholding];

                for (int yloop = 0; yloop < numberofypieces; yloop++)
                {
                    for (int xloop = 0; xloop < numberofxpieces; xloop++)
                    {
                        if (!currentboard[yloop, xloop].mygroup.playerholdingpiece && currentboard[yloop, xloop].mygroup != mygroup)
                        {
                            if (xloop != holdingpiece.mygridlocationx || yloop != holdingpiece.mygridlocationy)
                            {

                                float rotatedbyloooop = 0;
                                // The four directions are tried in order; rotatedbyloooop adds 90
                                // degrees per direction, so the probe vector turns with loop.
                                for (int loop = 0; loop < 4; loop++)
                                {
                                    // Only the board cell listed as this piece's neighbour in the
                                    // current direction is considered.
                                    if (xloop == holdingpiece.adjacentsquarenumbers[loop].x && yloop == holdingpiece.adjacentsquarenumbers[loop].y)
                                    {

                                        float dis = Vector2.DistanceSquared(currentboard[yloop, xloop].myposition, holdingpiece.myposition);

                                        // The two centres must be about one grid step apart,
                                        // within 35 pixels of xmoveamount. For example, with
                                        // spacing 119.5 the distance must lie between 84.5 and
                                        // 154.5.
                                        if (dis > (xmoveamount - 35) * (xmoveamount - 35) && dis < (xmoveamount + 35) * (xmoveamount + 35))
                                        {

                                            float mainpiecerotation = WrapAngle(MathHelper.ToRadians(holdingpiece.myrotation));

                                            float otherpiecerotation = WrapAngle(MathHelper.ToRadians(currentboard[yloop, xloop].myrotation));



                                            // Angles beyond ±3 radians are near a half turn, where
                                            // wrapping can flip the sign. Taking the absolute
                                            // value turns both -3.1 and 3.1 into 3.1, so they
                                            // compare as equal below.
                                            if (mainpiecerotation > 3 || mainpiecerotation < -3)
                                            {
                                                mainpiecerotation = Math.Abs(MathHelper.WrapAngle(MathHelper.ToRadians(holdingpiece.myrotation)));
                                            }

                                            if (otherpiecerotation < -3 || otherpiecerotation > 3)
                                            {

                                                otherpiecerotation = Math.Abs(MathHelper.WrapAngle(MathHelper.ToRadians(currentboard[yloop, xloop].myrotation)));

                                            }
                                            // Directions already connected are skipped, and the
                                            // two pieces' rotations must agree within 1 radian.
                                            if (!holdingpiece.connected[loop])
                                            {
                                                if (mainpiecerotation > otherpiecerotation - 1 && mainpiecerotation < otherpiecerotation + 1)
                                                {


                                                    Vector2 myangledvector = new Vector2(0, 1);

                                                    // The unit vector (0,1), turned by the neighbour's
                                                    // rotation plus this direction's quarter turns,
                                                    // points to where the held piece should sit.
                                                    myangledvector = Vector2.TransformNormal(myangledvector, Matrix.CreateRotationZ(MathHelper.ToRadians(currentboard[yloop, xloop].myrotation) + rotatedbyloooop));


                                                   
                                                    Vector2 dir = (holdingpiece.myposition - currentboard[yloop, xloop].myposition);
                                                    dir = Vector2.Normalize(dir);

                                                    // Dot product of the actual direction (from
                                                    // neighbour to held piece) with the expected
                                                    // direction. Above 0.97 means within about 14
                                                    // degrees; the last value computed is kept in
                                                    // drawdot.
                                                    float dotpr = Vector2.Dot(dir, myangledvector);

                                                    drawdot = dotpr;
                                                    
                                                   
                                                        if (dotpr > 0.97f)
                                                        {

                                                            // The target is one ymoveamount step from the
                                                            // neighbour along the expected direction, and every
                                                            // group member gets the same offset.
                                                            Vector2 pulltowards = currentboard[yloop, xloop].myposition + (myangledvector * ymoveamount);

                                                            mygroup.beingpulled = true;

                                                            Vector2 posdiff = pulltowards - holdingpiece.myposition;

                                                            for (int loop2 = 0; loop2 < mygroup.grouppieces.Count; loop2++)
                                                            {

                                                                mygroup.grouppieces[loop2].pulleddrawpos = mygroup.grouppieces[loop2].myposition + posdiff;
                                                            }

                                                            // break ends only the direction loop for this cell.
                                                            // The scan continues through the remaining cells and
                                                            // pieces, so a later match can replace the offset.
                                                            break;
                                                        }
                                                    
                                                }
                                            }
                                        }
                                    }
                                    rotatedbyloooop += MathHelper.ToRadians(90);
                                }

                            }
                        }
                    }
                }
            }


        }
        #endregion

    }
}
