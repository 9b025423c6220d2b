/*
 * Loads every asset the jigsaw play screen uses and converts piece-shape textures into flat colour
 * arrays. It also provides the per-pixel tests and the background scaler that work from that data.
 * LoadContent must run first: the three pixel-alpha methods read the colour arrays it fills, and
 * getnewbackgroundtexture relies on the graphics field it assigns. Each alpha method maps a
 * fractional position inside a piece to one pixel of a mask texture. It returns 255 when that
 * pixel's colour channels match the colour key of the requested corner or connector.
 * getnewbackgroundtexture resizes a picture with nearest-neighbour sampling so that it fits the
 * screen height between the HUD margins.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using HexyTrench;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;


namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen: jigsawbasescreen
    {
        #region load content

        public override void LoadContent()
        {

            // Every signed-in gamer's presence is set to FoundSecret while this screen is loading.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.FoundSecret;
            }
          


           
           

            // Clearing stopped lets the shared music player carry on.
            if (jigProgram.mymusicplayer != null)
            {
                jigProgram.mymusicplayer.stopped = false;
            }
            base.LoadContent();

            // A content manager is only created here when base.LoadContent did not already supply
            // one; it loads from the "Content" root through the game's services.
            if (content == null)
                content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, "Content");


            buttonATexture= content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
            buttonBTexture= content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonB");
            buttonXTexture= content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonX");
            buttonYTexture= content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonY");


            controlsscreencontrols = content.Load<Texture2D>("interface\\ingamecontrollsscreencontrolles");
           
            controlsscreen = content.Load<Texture2D>("interface\\ingamecontrollsscreen");

            hearttexture = content.Load<Texture2D>("interface\\heart");

            loadingspin = content.Load<Texture2D>("textures\\loadingspin");

            messagebackgroundtexture = content.Load<Texture2D>("interface\\messagebackground");

            // Records whether the game was in trial mode at the moment the screen loaded.
            wastrialmode = Guide.IsTrialMode;


            messageboxlefttexture = content.Load<Texture2D>("interface\\messageboxleft");
            messageboxrighttexture = content.Load<Texture2D>("interface\\messageboxright");


            imagestopictfrom =jigProgram.generatenewbaselist();

            ticktexture = content.Load<Texture2D>("interface\\tick");
            basictexture = content.Load<Texture2D>("interface\\jigsaw");
            padlocktexture = content.Load<Texture2D>("interface\\padlock");
            cornortexture = content.Load<Texture2D>("interface\\set1base");
            Color[] pixels = new Color[cornortexture.Height * cornortexture.Width];
            cornortexture.GetData(pixels);

            overlaytexture = content.Load<Texture2D>("interface\\overlay");

            cooleffecttexture = content.Load<Texture2D>("interface\\coolfade");


            topbottomtexture = content.Load<Texture2D>("interface\\connectortopbottom1");
            leftrighttexture = content.Load<Texture2D>("interface\\leftrightconection1");


            // The count sizes both mainsettextures and the first dimension of maintexturesdata, so
            // it must match the number of Load calls below.
            numberofmainsettextures = 7;

            mainsettextures = new Texture2D[numberofmainsettextures];
            mainsettextures[0] = content.Load<Texture2D>("interface\\set1base");

            mainsettextures[1] = content.Load<Texture2D>("interface\\set2base");
            mainsettextures[2] = content.Load<Texture2D>("interface\\set3base");
            mainsettextures[3] = content.Load<Texture2D>("interface\\setleftbase1");
            mainsettextures[4] = content.Load<Texture2D>("interface\\setrightbase1");
            mainsettextures[5] = content.Load<Texture2D>("interface\\settopleftright");
            mainsettextures[6] = content.Load<Texture2D>("interface\\setbottomleftright");


            skullandcrossbones = content.Load<Texture2D>("interface\\skullandcrossbones");

            startexture = content.Load<Texture2D>("interface\\star");
            crosstexture = content.Load<Texture2D>("interface\\cross");

            cooltimertexture = content.Load<Texture2D>("interface\\timerbackground");
            xpbar = content.Load<Texture2D>("interface\\xpbar");
            xpbarfill = content.Load<Texture2D>("interface\\xpbarfill");
           
            cooltimerfill = content.Load<Texture2D>("interface\\timerbackfill");
                
               
           
            // Each row of this array is one set texture's pixels in row-major order. The row
            // length comes from texture 0, so no set texture may have more pixels than set1base.
            maintexturesdata = new Color[numberofmainsettextures, (int)mainsettextures[0].Width * (int)mainsettextures[0].Height];
            for (int m = 0; m < numberofmainsettextures; m++)
            {
                Color[] abc = new Color[(int)mainsettextures[m].Width * (int)mainsettextures[m].Height];
                mainsettextures[m].GetData(abc);
                for (int g = 0; g < (int)mainsettextures[m].Width * (int)mainsettextures[m].Height; g++)
                {
                    maintexturesdata[m, g] = abc[g];
                }
            }

            // Two left-right connector masks; the index chosen here is the setnumber later passed
            // to getleftrightpixilalpha.
            numberofleftrighttextures = 2;

            leftrightsettextures = new Texture2D[numberofleftrighttextures];
            leftrightsettextures[0] = content.Load<Texture2D>("interface\\leftrightconection1");

            leftrightsettextures[1] = content.Load<Texture2D>("interface\\leftrightconection2");


            // Same layout as maintexturesdata: one flat row per connector texture, with the row
            // length taken from texture 0.
            leftrighttexturesdata = new Color[numberofleftrighttextures, (int)leftrightsettextures[0].Width * (int)leftrightsettextures[0].Height];
            for (int m = 0; m < numberofleftrighttextures; m++)
            {
                Color[] abc = new Color[(int)leftrightsettextures[m].Width * (int)leftrightsettextures[m].Height];
                leftrightsettextures[m].GetData(abc);
                for (int g = 0; g < (int)leftrightsettextures[m].Width * (int)leftrightsettextures[m].Height; g++)
                {
                    leftrighttexturesdata[m, g] = abc[g];
                }
            }

            // Two top-bottom connector masks, indexed by gettopdownpixilalpha in the same way.
            numberoftopbottomtextures = 2;

            topbottomsettextures = new Texture2D[numberoftopbottomtextures];
            topbottomsettextures[0] = content.Load<Texture2D>("interface\\connectortopbottom1");

            topbottomsettextures[1] = content.Load<Texture2D>("interface\\connectortopbottom2");


            topbottomtexturesdata = new Color[numberoftopbottomtextures, (int)topbottomsettextures[0].Width * (int)topbottomsettextures[0].Height];
            for (int m = 0; m < numberoftopbottomtextures; m++)
            {
                Color[] abc = new Color[(int)topbottomsettextures[m].Width * (int)topbottomsettextures[m].Height];
                topbottomsettextures[m].GetData(abc);
                for (int g = 0; g < (int)topbottomsettextures[m].Width * (int)topbottomsettextures[m].Height; g++)
                {
                    topbottomtexturesdata[m, g] = abc[g];
                }
            }


            // Nine empty slots are allocated here; none of them is filled by this method.
            randomtextures = new Texture2D[9];





                iconbackgroundtexture = content.Load<Texture2D>("textures\\newiconbackground");
                tickboxtexture = content.Load<Texture2D>("textures\\newtickbox");
               
                hudfilltexturetop = content.Load<Texture2D>("textures\\hudfilltop");
                hudfilltexture = content.Load<Texture2D>("textures\\hudfill");

                number3texture = content.Load<Texture2D>("textures\\number3texture");
                number2texture = content.Load<Texture2D>("textures\\number2texture");
                number1texture = content.Load<Texture2D>("textures\\number1texture");


                handtexture = content.Load<Texture2D>("interface\\handtexture");
                // Copies the open hand's pixels into a flat row-major array of Width times Height
                // entries.
                handtexturedata = new Color[(int)handtexture.Width * handtexture.Height];
                handtexture.GetData(handtexturedata);

                handtextureclosed= content.Load<Texture2D>("interface\\handtextureclosed");

                floatingnumberfont = content.Load<SpriteFont>("Fonts\\computerfontr");


                // The graphics device manager is shared with the host program instead of being
                // created here; getnewbackgroundtexture reads its back buffer size.
                graphics = HexyTrench.Program.graphics;
                spritebatch = new SpriteBatch(graphics.GraphicsDevice);

                // newbackgroundimage starts as a 1x1 texture.
                newbackgroundimage = new Texture2D(graphics.GraphicsDevice, 1, 1);


                // The wave bank and sound bank are created against this audio engine, so the
                // engine has to exist first; the paths are relative to the working directory and
                // do not go through the content manager.
                audioEngine = new AudioEngine(@"Content\sounds\jigsounds.xgs");
                waveBank = new WaveBank(audioEngine, @"Content\sounds\jigWave Bank.xwb");
                soundBank = new SoundBank(audioEngine, @"Content\sounds\jigSound Bank.xsb");


                circleoverlay = content.Load<Texture2D>("interface\\circleoverlay");

                circleeffect = content.Load<Effect>("shaders\\circleshader");
                // Holding the "percent" parameter lets the shader's progress be set without a name
                // lookup each time.
                circlepercent = circleeffect.Parameters["percent"];


                circletexture = content.Load<Texture2D>("interface\\circletexture");

                fadetexture = content.Load<Texture2D>("interface\\pluseoverlayphoto");

                circleeffectbackwards = content.Load<Effect>("shaders\\circleshader");
                circlepercentbackwards = circleeffectbackwards.Parameters["percent"];


                circlebackground = content.Load<Texture2D>("interface\\circlebickground");
                circleeffect.Parameters["masktexture"].SetValue(content.Load<Texture2D>("interface\\circlemask"));
                circleeffectbackwards.Parameters["masktexture"].SetValue(content.Load<Texture2D>("interface\\circlemask"));

           
            // A 1024x1024 render target is created on the shared graphics device.
            jigsawcutter = new RenderTarget2D(graphics.GraphicsDevice, 1024, 1024);

            // Initialize runs only after every texture, effect and sound is loaded, and before the
            // first image and newgame need them.
            Initialize();

            // getnextimage returns an asset name that is loaded as the puzzle picture. The artist
            // and title are then copied from the next-image fields, so the current labels match
            // the asset just loaded.
            string somestring = getnextimage();

            baseimage = content.Load<Texture2D>(somestring);
            cuyrrentimageartist = nextimageartist;
            cuyrrentimagetitle = nextimagetitle;

            // newgame(false) starts the puzzle once the base image and all masks are ready.
            newgame(false);

            if (!jigProgram.mymusicplayer.overdrive)
            {
                // The overdrive flag is set before changesong is called, so the song only changes
                // the first time this screen loads with overdrive off.
                jigProgram.mymusicplayer.overdrive = true;
                jigProgram.mymusicplayer.changesong();
            }
        }




        #endregion



        

        #region mainset



        /// <summary>
        /// Tests whether a point in a piece falls inside one corner region of main set mask
        /// setnumber. The row is Width times ypercent, and both coordinates are flattened with
        /// Width as the stride. For example, with a 100-wide mask, x 0.25 and y 0.5 give index 25 +
        /// 50 * 100 = 5025. Both percentages must stay below 1 to remain in range.
        /// </summary>
        byte getmainpixilalpha(int setnumber, float xpercent, float ypercent, int cornornumber, int flipnumber, out float coloroffset)
        {

            Color[] cornorcolours = new Color[4];

            // Only the blue and green channels are compared below, so the red value z (and the 224
            // of entry 3) never affects the result.
            int z = 30;


            cornorcolours[0] = new Color(z, 35, 255, 255);
            cornorcolours[1] = new Color(z, 255, 13, 255);
            cornorcolours[2] = new Color(z, 255, 199, 255);
            cornorcolours[3] = new Color(224, 59, 26, 255);

            Color num = maintexturesdata[setnumber, (int)(mainsettextures[setnumber].Width * xpercent) + (int)(mainsettextures[setnumber].Width * ypercent) * mainsettextures[setnumber].Width];

            // The sampled pixel's alpha is returned through coloroffset whether or not the colour
            // matches.
            coloroffset = num.A;

            // cornornumber selects one of four key colours and must be 0 to 3; a pixel counts as
            // part of that corner only when both B and G match exactly.
            if ((num.B == cornorcolours[cornornumber].B && num.G == cornorcolours[cornornumber].G))
            {
                return 255;
            }
            else
            {
                return 0;
            }



        }




        /// <summary>
        /// Works like getmainpixilalpha on the left-right connector masks, but cornornumber may
        /// only be 0 or 1. Only the blue channel decides the match, so blue 78 selects side 0 and
        /// blue 14 selects side 1.
        /// </summary>
        byte getleftrightpixilalpha(int setnumber, float xpercent, float ypercent, int cornornumber, int flipnumber, out float coloroffset)
        {


            Color[] cornorcolours = new Color[2];

            cornorcolours[0] = new Color(49, 82, 78, 255);
            cornorcolours[1] = new Color(81, 14, 14, 255);



            Color num = leftrighttexturesdata[setnumber, (int)(leftrightsettextures[setnumber].Width * xpercent) + (int)(leftrightsettextures[setnumber].Width * ypercent) * leftrightsettextures[setnumber].Width];
                
            coloroffset = num.A;
                    if (num.B == cornorcolours[cornornumber].B)
                    {
                        return 255;
                    }
                    else
                    {
                        return 0;
                    }

        }


        /// <summary>
        /// Works like getleftrightpixilalpha on the top-bottom connector masks; blue 222 selects
        /// side 0 and blue 14 selects side 1.
        /// </summary>
        byte gettopdownpixilalpha(int setnumber, float xpercent, float ypercent, int cornornumber, int flipnumber, out float coloroffset)
        {


            Color[] cornorcolours = new Color[2];

            cornorcolours[0] = new Color(255, 0, 222, 255);
            cornorcolours[1] = new Color(22, 81, 14, 255);



            Color num = topbottomtexturesdata[setnumber, (int)(topbottomsettextures[setnumber].Width * xpercent) + (int)(topbottomsettextures[setnumber].Width * ypercent) * topbottomsettextures[setnumber].Width];

                coloroffset = num.A;
                if (num.B == cornorcolours[cornornumber].B)
                {
                    return 255;
                }
                else
                {
                    return 0;
                }

        }

        /// <summary>
        /// Builds a copy of newimage whose height fits the back buffer between the HUD margins and
        /// whose width keeps the aspect ratio. The result goes into newbackgroundtexture, and
        /// newboarderoffsetx receives the left offset that centres it.
        /// </summary>
        void getnewbackgroundtexture(ref Texture2D newimage, ref Texture2D newbackgroundtexture, ref Vector2 newbasetexturelocation, ref int newboarderoffsety, ref int newboarderoffsetx)
        {
            Texture2D image = newimage;
           

            Color[] tdata = new Color[image.Height * image.Width];
            image.GetData(tdata);

            // Reshapes the flat pixel array into rows and columns, so that [m, k] is row m and
            // column k.
            Color[,] tcordata = new Color[image.Height, image.Width];

            int ri2 = 0;

            for (int m = 0; m < image.Height; m++)
            {
                for (int k = 0; k < image.Width; k++)
                {
                    tcordata[m, k] = tdata[ri2];
                    ri2++;
                }
            }

            int newboardersize = 140;

            if (HexyTrench.Program.widescreen)
            {
                newboardersize = 140;
            }

                // Height left after the top and bottom HUD margins and the border. For example, a
                // 720-high buffer with hudcornor.Y of 40 gives 720 - (80 + 140) = 500.
                float newimageheight = (int)(graphics.PreferredBackBufferHeight - (hudcornor.Y*2 + newboardersize ));

                // The width scales by the same factor as the height. For example, a 1000x800 image
                // at height 500 gives 1000 * 500 / 800 = 625.
                float newimagewidth =(image.Width*(newimageheight/image.Height));

               

                

                Color[,] newcornordata = new Color[(int)newimageheight, (int)newimagewidth];

                

                // Centres the picture horizontally. For example, (1280 - 625) / 2 = 327.5 is
                // truncated to 327.
                newboarderoffsetx = (int)((graphics.PreferredBackBufferWidth-newimagewidth)/2.0f);


                Color[] newcornorflatedshort = new Color[(int)newimagewidth * (int)newimageheight];
                int ri=0;


                // Nearest-neighbour sampling: each output pixel takes the source pixel at the same
                // fractional position. For example, row 250 of 500 is 0.5, which maps to source
                // row 400 of 800. Because the fraction stays below 1, the source index never
                // reaches Height or Width.
                for (int i = 0; i < newimageheight; i++)
                {
                    float percenty = i/(float)newimageheight;

                    int savei =(int)(image.Height * percenty);

                 
                    for (int x = 0; x < (int)newimagewidth; x++)
                    {
                        float percentx = x / (float)(newimagewidth);

                        int savex =(int)(image.Width * percentx);

                        newcornordata[i, x] = tcordata[savei, savex];

                        newcornorflatedshort[ri] = newcornordata[i, x];
                        ri++;
                    }
                }
                ri = 0;

                // The texture is created at the scaled size without mipmaps, so SetData's array
                // length of width times height matches it exactly.
                newbackgroundtexture = new Texture2D(graphics.GraphicsDevice, (int)newimagewidth, (int)newimageheight, false, SurfaceFormat.Color);

                
                newbackgroundtexture.SetData(newcornorflatedshort);


            

        }
        #endregion






    }
}
