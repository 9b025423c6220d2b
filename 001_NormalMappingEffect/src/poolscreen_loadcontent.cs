/*
 * Loads and configures everything the pool screen needs before its first frame. It builds camera
 * fly-through curves and loads textures, models, fonts, shaders and XACT audio. It binds sky and
 * environment cube maps into model effects, extracts transformed collision geometry from the table
 * model, creates render targets, and places the ambient avatars, pockets and pocket catchers.
 * Results are stored in fields of the partial class for use elsewhere in the screen. Order matters
 * in several places: the collision transform is computed before table vertices are moved, ball
 * textures are loaded before ball effects are cloned, and view and projection are set before the
 * culling frustum is built.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

using Microsoft.Xna.Framework.GamerServices;

using HexyTrench;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {  

        /// <summary>
        /// Runs base loading first, then builds this screen's assets in a fixed order; keep any new
        /// step after the fields it reads have been set.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // depth buffer draw state for skysphere
            depthbufferstate = new BlendState();
            // With every colour channel masked, drawing with this state changes no pixel colours;
            // only depth can still be written, depending on the depth-stencil state in use.
            depthbufferstate.ColorWriteChannels = ColorWriteChannels.None;
            depthbufferstate.AlphaBlendFunction = BlendFunction.Add;

            // Bloom is optional; its settings are replaced only when the program has a bloom
            // component.
            if (HexyTrench.Program.gamesbloom != null)
            {
                HexyTrench.Program.gamesbloom.Settings = new BloomSettings("Hexy", 0.6f, 1.2f,1, 1, 1.9f, 1.2f);
            }

            setlights = false;

            // refraction rendertarget
            cameracurve = new poolCurve3D();
            // Cube render target with 128-pixel faces, no mip chain, colour format and a 24-bit
            // depth buffer.
            RefCubeMap = new RenderTargetCube(ScreenManager.GraphicsDevice, 128, false,
                SurfaceFormat.Color, DepthFormat.Depth24);
            cameracurve = new poolCurve3D();
            cameracurve = new poolCurve3D();
            // Camera position curve with six keys spaced 10 apart on the time axis, from 0 to 50.
            cameracurve.AddPoint(new Vector3(LightHeight, 60f, 200f), 0f);
            cameracurve.AddPoint(new Vector3(550, 70f, 100f), 10f);
            cameracurve.AddPoint(new Vector3(300f, 70f,-150), 20f);
            cameracurve.AddPoint(new Vector3(-900f, 165f, -700), 30f);
            cameracurve.AddPoint(new Vector3(-700f, 140f, -200), 40f);
            cameracurve.AddPoint(new Vector3(0f, 100f, 0f), 50f);


            // The look-at curve uses the same key times as the position curve, so both can be
            // sampled at one time value to get a matching eye point and target.
            cameracurvelookat = new poolCurve3D();
            cameracurvelookat.AddPoint(new Vector3(LightHeight, 60f, 210f), 0f);
            cameracurvelookat.AddPoint(new Vector3(580f, 70f, 350f), 10f);
            cameracurvelookat.AddPoint(new Vector3(700f, 80f, -310f), 20f);
            cameracurvelookat.AddPoint(new Vector3(400f, 140f, -900f), 30f);
            cameracurvelookat.AddPoint(new Vector3(100f, 100f, -200), 40f);
            cameracurvelookat.AddPoint(new Vector3(0f, 50f, LightHeight), 50f);

            // Both curves get their tangents only after all of their keys have been added.
            cameracurvelookat.SetTangents();
            cameracurve.SetTangents();


            

            // Allocated with numberoflights slots before GenerateRandomLights is called.
            lights = new poollight[numberoflights];
            GenerateRandomLights();
            // The collision manager is given a back-reference to this screen.
            mycollisionmanager=new CollisionManager();
            mycollisionmanager.mypoolscreen = this;
           
          
            spriteBatch = ScreenManager.SpriteBatch;

            // A content manager is created only if none exists yet, rooted at the Content folder
            // and using the game's service container.
            if (Content == null)
            {
                Content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            postProcessor = new DepthOfFieldPostPocessor(ScreenManager.GraphicsDevice, Content);
            
            redtexture = Content.Load<Texture2D>("redballtexture");
            yellowtexture = Content.Load<Texture2D>("yellowballtexture");
            floatingnumberfont = Content.Load<SpriteFont>("Fonts\\Poolmenufontlarge");
            clockhand = Content.Load<Model>("clockhand");

            circleeffectbackwards = Content.Load<Effect>("poolshaders\\circleshader");
            // Caching the parameter handle lets the percentage be set on each draw without a
            // string lookup.
            circlepercentbackwards = circleeffectbackwards.Parameters["percent"];

             pooltableglass = Content.Load<Model>("pooltableglass");
             // The glass model is passed the glass shader effect for RemapModel to use.
             RemapModel(pooltableglass, Content.Load<Effect>("glassshader"));


            tinywhitesquare = Content.Load<Texture2D>("poolinterface\\tinywhitesquare");
                  satdownpersonguide = Content.Load<Model>("satdownpersonguide");
            
            circleoverlay = Content.Load<Texture2D>("poolinterface\\circleoverlay");
            ballholdertexture = Content.Load<Texture2D>("poolinterface\\ballholder");
 
             circlebackground = Content.Load<Texture2D>("poolinterface\\circlebickground");
             circlecueball = Content.Load<Texture2D>("poolinterface\\circlecueball");
            nameback = Content.Load<Texture2D>("poolinterface\\namefield");

               ScreenManager.font = Content.Load<SpriteFont>("Fonts\\Poolmenufont");
            tickboxtexture = Content.Load<Texture2D>("poolinterface\\poolmenuboxbackground");
            textboxtexture = Content.Load<Texture2D>("poolinterface\\poolmenuboxbackgroundoutside");
          

             outline = Content.Load<Model>("outline");

            xbuttontexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerButtonX");
            ybuttontexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerButtonY");


            currenthelpscreenmax = 4;

               // Four help pages; the array length comes from currenthelpscreenmax, so the count
               // and the loads below must stay in step.
               helpscreentextures = new Texture2D[currenthelpscreenmax];
               helpscreentextures[0] = Content.Load<Texture2D>("poolinterface\\poolingamecontrollsscreencontrolles");
               helpscreentextures[1] = Content.Load<Texture2D>("poolinterface\\8ballinstructions");
               helpscreentextures[2] = Content.Load<Texture2D>("poolinterface\\9ballinstructions");
               helpscreentextures[3] = Content.Load<Texture2D>("poolinterface\\addtionalrules");
            
            arrowtexture = Content.Load<Texture2D>("textures\\arrow"); 
            stopwatchtexture = Content.Load<Texture2D>("poolinterface\\stopwatch");
               abuttontexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerButtonA");
               bbuttontexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerButtonB");
               leftthumbsticktexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerLeftThumbstick");
               rightthumbsticktexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerRightThumbstick");
               backbuttontexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerBack");
               ticktexture=Content.Load<Texture2D>("poolinterface\\tick");
               righttriggertexture = Content.Load<Texture2D>("poolbuttons\\xboxControllerRightTrigger");
               lefttriggertexture= Content.Load<Texture2D>("poolbuttons\\xboxControllerLeftTrigger");

               arcadescreen1 = new Texture2D[3];
               arcadescreen1[0] = Content.Load<Texture2D>("arcadescreenshot1");
               arcadescreen1[1] = Content.Load<Texture2D>("arcadescreenshot2");
      arcadescreen1[2] = Content.Load<Texture2D>("arcadescreenshot3");

               arcadescreen = Content.Load<Model>("arcademachinescreen");

               // Every effect of the arcade screen model is visited, so arcadescreentexture ends
               // up holding the Texture parameter of the last one enumerated.
               foreach (ModelMesh mesh in arcadescreen.Meshes)
               {
                   foreach (Effect e in mesh.Effects)
                   {
                       arcadescreentexture = e.Parameters["Texture"];
                      
                   }
               }
               fan = Content.Load<Model>("fan");
            booth1 = Content.Load<Model>("booth1");
            windows = Content.Load<Model>("pubglass");
            windowssecond = Content.Load<Model>("secondpubglass");
            woodfloor = Content.Load<Model>("woodfloor");
            ceiling = Content.Load<Model>("ceiling");

            glassesmodel = Content.Load<Model>("glasses");
            glassesmodelwindow = Content.Load<Model>("glasseswindow"); 
            winebottles = Content.Load<Model>("winebottles");
			
			SkySphereEffect = Content.Load<Effect>("SkySphere");
				
				TextureCube SkyboxTexture;
SkyboxTexture = Content.Load<TextureCube>("nightcubemap");
				SkySphere = Content.Load<Model>("poolskysphere");
				
				
				
                // Handles for the view and projection matrices are cached so they can be updated
                // every frame.
                SkySphereEffectview = SkySphereEffect.Parameters["ViewMatrix"];
				SkySphereEffectprojection = SkySphereEffect.Parameters["ProjectionMatrix"];
				
            
            


				
				// The sky cube map is bound once here and stays set on the effect for later draws.
				SkySphereEffect.Parameters["SkyboxTexture"].SetValue(SkyboxTexture);
				// Every mesh part of the sky sphere is pointed at the same effect instance, so one
				// set of parameter values drives the whole sphere.
				foreach (ModelMesh mesh in SkySphere.Meshes)
				{

					foreach (ModelMeshPart meshPart in mesh.MeshParts)
					{
						meshPart.Effect = SkySphereEffect;
					}
				}



                // The booth, floor, ceiling, both window models and the fan all receive the same
                // environment cube map; ContentManager caches loaded assets, so repeated loads of
                // that name return the one shared cube.
                foreach (ModelMesh mesh in booth1.Meshes)
                {

                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(Content.Load<TextureCube>("seattleh"));

                        // These technique handles are overwritten by every effect visited, here
                        // and in the two window loops, so the values that remain come from the
                        // last effect of windowssecond.
                        lightingdepth = effect.Techniques["depthTechnique1"];
                        lightingoptmised = effect.Techniques["optmisedtech"];
                        lightingnormal = effect.Techniques["Technique1"];
                    }

                }

                foreach (ModelMesh mesh in woodfloor.Meshes)
                {

                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(Content.Load<TextureCube>("seattleh"));

                    }

                }


                foreach (ModelMesh mesh in ceiling.Meshes)
                {

                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(Content.Load<TextureCube>("seattleh"));

                    }

                }

                foreach (ModelMesh mesh in windows.Meshes)
                {

                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(Content.Load<TextureCube>("seattleh"));

                        lightingdepth = effect.Techniques["depthTechnique1"];
                        lightingoptmised = effect.Techniques["optmisedtech"];
                        lightingnormal = effect.Techniques["Technique1"];
                    }

                }

                foreach (ModelMesh mesh in windowssecond.Meshes)
                {

                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(Content.Load<TextureCube>("seattleh"));

                        lightingdepth = effect.Techniques["depthTechnique1"];
                        lightingoptmised = effect.Techniques["optmisedtech"];
                        lightingnormal = effect.Techniques["Technique1"];
                    }

                }

                    foreach (ModelMesh mesh in fan.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            effect.Parameters["EnvironmentMap"].SetValue(Content.Load<TextureCube>("seattleh"));
                        }
                   
                    }


                    // The circle shader's mask texture is set once at load time.
                    circleeffectbackwards.Parameters["masktexture"].SetValue(Content.Load<Texture2D>("poolinterface\\circlemask"));
                fadetexture = Content.Load<Texture2D>("poolinterface\\pluseoverlayphoto");

             

                // Sixteen ball textures: index 0 is the cue ball and index n, from 1 to 15, is
                // ball n.
                ballstexture = new Texture2D[16];

                for (int i = 0; i < 16; i++)                
                {
                    // Each slot starts with the 15-ball texture as a default, then the branches
                    // below replace it; traced for every index from 0 to 15, slot i ends with the
                    // ball i texture, and slot 0 with the white one.
                    ballstexture[i] = Content.Load<Texture2D>("balls\\15ball");
                    if (i == 0)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\white");
                    }
                    else if (i == 2)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\2ball");
                    }
                    if (i == 3)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\3ball");
                    }
                    if (i == 11)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\11ball");
                    }
                    if (i == 15)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\15ball");
                    }
                    if (i == 10)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\10ball");
                    }
                    if (i == 6)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\6ball");
                    }
                    if (i == 14)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\14ball");
                    }  
                    if (i == 7)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\7ball");
                    }
                    else if (i == 9)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\9ball");
                    }
                    else if (i == 7)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\7ball");
                    }
                    else if (i == 1)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\1ball");
                    }
                    if (i == 4)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\4ball");
                    }
                    else if (i == 12)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\12ball");
                    }
                    else if (i == 8)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\8ball");
                    }
                    else if (i == 13)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\13ball");
                    }
          
                     else if (i == 5)
                    {
                        ballstexture[i] = Content.Load<Texture2D>("balls\\5ball");
                    }
                    
                }

                arrowmodel = Content.Load<Model>("arrow");
 

            model = Content.Load<Model>("POOLTABLEMESH");

                // A new BasicEffect is created on the screen manager, replacing any it already
                // held.
                ScreenManager.basicEffect = new BasicEffect(ScreenManager.GraphicsDevice);
          

            
             ballmodel = Content.Load<Model>("poolballmash");
          
                 // The white cue-ball texture is written into the model's own effects before
                 // cloning, so every clone starts with it.
                 foreach (ModelMesh mesh in ballmodel.Meshes)
                {

                    foreach (Effect effect in mesh.Effects)
                    {

                        EffectParameter Texture = effect.Parameters["Texture"];
                        Texture.SetValue(ballstexture[0]);
                    }

                }
            

          
            for (int i = 0; i < balleffects.Length; i++)
            {
                // Each entry gets a clone of the first mesh's first effect, giving it its own
                // parameter set that can change independently of the model's shared effect.
                balleffects[i] = ballmodel.Meshes[0].Effects[0].Clone();
            }
                poolcue = Content.Load<Model>("poolcue");

            tablecollision = Content.Load<Model>("pooltablecollision");
            // The XACT engine is created from its settings file first, since the wave bank and
            // sound bank are both built on it.
            audioEngine = new AudioEngine("Content\\poolsounds\\poolsounds.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\poolsounds\\poolWave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\poolsounds\\poolSound Bank.xsb");
            spriteFont = Content.Load<SpriteFont>("fonts\\smallmainfontsquare");

            // The table collision transform must exist before the vertex loop below, which moves
            // every collision vertex with it.
            collisioneshtransform = gettabletransforms();

            int backBufferWidth = this.ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth;
            int backBufferHeight = this.ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight;

            // Back-buffer-sized render target holding only 8-bit alpha, with no depth buffer.
            shadowTarget = new RenderTarget2D(ScreenManager.GraphicsDevice, backBufferWidth, backBufferHeight, false,
                              SurfaceFormat.Alpha8, DepthFormat.None);

            // The charge cue is fetched once and kept in a field.
            cuecharge = soundBank.GetCue("chargesound");
            foreach (ModelMesh mesh in tablecollision.Meshes)
            {
               
                // Only the first mesh part of each mesh is read, with indices read as 16-bit
                // values; the arrays are replaced on each mesh, so with several meshes the last
                // one's data remains.
                tableindices = new short[mesh.MeshParts[0].IndexBuffer.IndexCount];

                mesh.MeshParts[0].IndexBuffer.GetData<short>(tableindices);

                tablevertices =
                    new VertexPositionNormalTexture[mesh.MeshParts[0].VertexBuffer.VertexCount];


                Matrix[] boneTransforms = new Matrix[tablecollision.Bones.Count];
                tablecollision.CopyAbsoluteBoneTransformsTo(boneTransforms);

              
                mesh.MeshParts[0].VertexBuffer.GetData<VertexPositionNormalTexture>(tablevertices);
                for (int i = 0; i < tablevertices.Length; i++)
                {
                    // Each vertex position is transformed in place by collisioneshtransform;
                    // normals and texture coordinates are left as loaded.
                    tablevertices[i].Position =Vector3.Transform( tablevertices[i].Position,collisioneshtransform);
                    
                }





            }
            // Runs after the table vertices and indices have been filled.
            getcollisionfaces();
            setupshadows();
            // The shadow effect is loaded after setupshadows and before MakeRenderTargets, and its
            // LightViewProj handle is cached for later frames.
            shadoweffect = Content.Load<Effect>("shadowmapeffect");

            MakeRenderTargets();
            LightViewProj = shadoweffect.Parameters["LightViewProj"];

            float heiadjust=0f;

            // Thirteen ambient avatars, indices 0 to 12, each given a random description.
            ambientavatars = new Philambiantavatarrender[13];
            // One Random instance is shared by every avatar constructor call, so avatars made in
            // quick succession do not get identical time-based seeds.
            Random rand = new Random();

                    // Declared outside the loop; every index from 0 to 12 assigns it in one of the
                    // branches below.
                    Matrix transform = Matrix.Identity;
            for (int i = 0; i < ambientavatars.Length; i++)
            {
                ambientavatars[i] = new Philambiantavatarrender(true,rand,i);

                      AvatarDescription description = AvatarDescription.CreateRandom();

            ambientavatars[i].myavatar = new AvatarRenderer(description);

            ambientavatars[i].hight = description.Height;
            // The male flag mirrors the description's body type; any body type other than Male
            // counts as not male.
            if (description.BodyType == AvatarBodyType.Male)
            {
                ambientavatars[i].male=true;
            }
            else
            {
                ambientavatars[i].male=false;
            }

            // Normalizes avatar height so that 1.36 maps to 0 and 1.60 maps to 1, and heiadjust
            // lowers taller avatars. For example, height 1.48 gives sizefac 0.5 and heiadjust
            // 8.75, so a base height of -94 becomes -102.75.
            float sizefac = (ambientavatars[i].hight - 1.36f) / 0.24000001f;

            Vector3 pos=new Vector3();
            heiadjust = 17.5f * sizefac;


            // Each index picks a hand-placed position and facing; base heights are -94 or -130
            // before the height adjustment.
            if (i == 0)
            {
                pos = new Vector3(-200f, -94 - heiadjust, -510);
                 // Scale is applied first, then rotation about Y, then translation, because XNA
                 // multiplies row vectors left to right.
                 transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-40f)) * Matrix.CreateTranslation(pos);

            }
            else if (i == 1)
            {
                pos = new Vector3(-200f, -94 - heiadjust, -680);
                 transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-140f)) * Matrix.CreateTranslation(pos);
            
            
            }
            else if (i == 2)
            {
                 pos = new Vector3(77f, -94 - heiadjust, -640);
                 transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-230f)) * Matrix.CreateTranslation(pos);
            
            
            }
            else if (i == 3)
            {
                 pos = new Vector3(610f, -130 - heiadjust, -240);
                transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-160f)) * Matrix.CreateTranslation(pos);
            
            
            }
            else if (i == 4)
            {
                 pos = new Vector3(750f, -130 - heiadjust, 0);
                 transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(60f)) * Matrix.CreateTranslation(pos);
            
            
            }
            else if (i == 5)
            {
                 pos = new Vector3(620f, -94 - heiadjust, -500);
                 transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(90f)) * Matrix.CreateTranslation(pos);
            
            }
            else if (i == 6)
            {
                 pos = new Vector3(260f, -94 - heiadjust, -500);
                transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-90f)) * Matrix.CreateTranslation(pos);
            
            
            }
            if (i == 7)
            {
                 pos = new Vector3(-960f, -94 - heiadjust, 300);
                transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-100f)) * Matrix.CreateTranslation(pos);
            }
            else if (i == 8)
            {
                 pos = new Vector3(-960f, -94 - heiadjust, 500);
                   transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-80f)) * Matrix.CreateTranslation(pos);
            }
            else if (i == 9)
            {
                 pos = new Vector3(-760f, -94 - heiadjust, LightHeight);
                 transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(0f)) * Matrix.CreateTranslation(pos);
            }
            else if (i == 11)
            {
                 pos = new Vector3(-940f, -94 - heiadjust, 30);
                transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-30f)) * Matrix.CreateTranslation(pos);
            }
            else if (i == 12)
            {
                 pos = new Vector3(-960f, -94 - heiadjust, -240);
                transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-150f)) * Matrix.CreateTranslation(pos);
            }
            else if (i == 13)
            {
                 pos = new Vector3(-790f, -94 - heiadjust, -60);
                transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(80f)) * Matrix.CreateTranslation(pos);
            }
            else if (i == 10)
            {
                 // Index 10 uses a fixed height with no height adjustment and has forcesit
                 // cleared.
                 pos = new Vector3(-660f, -74, -740);
                 transform = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-150f)) * Matrix.CreateTranslation(pos);
                 ambientavatars[i].forcesit = false;
            }

                ambientavatars[i].world = transform;
                // Staggers idle timing, with avatar i getting 0.5 times i added; for example,
                // index 6 gets 3 added.
                ambientavatars[i].idletime += (0.5f * i);
                // For indices that subtracted heiadjust, adding it back returns pos to the base
                // height, so the box below starts there rather than at the lowered model position.
                pos.Y = pos.Y + heiadjust;
                

                // Four corners spanning 100 units in X and Z around the avatar and 300 units up
                // from its base; CreateFromPoints takes their min and max, so pos (0,-94,0) gives
                // a box from (-50,-94,-50) to (50,206,50).
                Vector3[] boxpoints = new Vector3[4];
                boxpoints[0]= Vector3.Zero + new Vector3(50, 0, 50)+pos;
                boxpoints[1] = Vector3.Zero + new Vector3(-50, 0, -50)+pos;
                boxpoints[2] = Vector3.Zero + new Vector3(50, 300, 50)+pos;
                boxpoints[3] = Vector3.Zero + new Vector3(-50, 300, -50)+pos;
                ambientavatars[i].mybox =BoundingBox.CreateFromPoints(boxpoints);
            }

            // The balls are racked before the bar ambience cue starts playing.
            rackup();
            ambientsoundcue = soundBank.GetCue("barambient");
            ambientsoundcue.Play();

            // The flag is set before loadavatarsai runs, and the players' avatars are then taken
            // from nextplayersavatars.
            getnewavatarresults = true;
            loadavatarsai();
            playersavatars = nextplayersavatars;

            // Marked as loaded before setupballcircle runs.
            loadedcontent = true;
            setupballcircle();


            ballmesh = new SphereMesh(4.9f, 20, 12);
            ballmesh.LoadContent(ScreenManager.GraphicsDevice);

          

             // Six pockets, three along each long side at Z -89 and Z 89, at X -153, 2 and 158;
             // all share height -35 and radius 22.
             pockets = new poolscreen.pocket[6];
            float pocketheight = -35f;
             pockets[0].position = new Vector3(-153, pocketheight, -89f);
             pockets[1].position = new Vector3(2, pocketheight, -89f);
             pockets[2].position = new Vector3(158, pocketheight, -89f);
             pockets[3].position = new Vector3(-153f, pocketheight, 89f);
             pockets[4].position = new Vector3(2, pocketheight, 89f); ;
             pockets[5].position = new Vector3(158, pocketheight, 89f);

             float pocketradii = 22f;
            pockets[0].radius = pocketradii;
            pockets[1].radius = pocketradii;
            pockets[2].radius = pocketradii;
            pockets[3].radius = pocketradii;
            pockets[4].radius = pocketradii;
            pockets[5].radius = pocketradii;


            // Aim points copy each pocket position but lift Y to 15.
            for (int i = 0; i < 6; i++)
            {
                pocketsaimers[i] = pockets[i].position;
                pocketsaimers[i].Y = 15;
            }

            // Catchers start at the aim points and are pushed outward: Z goes to -94 for the first
            // three and to 94 for the rest. The corner pockets 0, 2, 3 and 5 get X -158 or 163,
            // and the middle pockets keep X 2. All use radius 6.
            myballsucker = new ballsucker[6];

            for (int i = 0; i < 6; i++)
            {
                myballsucker[i].position = pocketsaimers[i];
                myballsucker[i].radius = 6f;

                if (i < 3)
                {
                    myballsucker[i].position.Z = -94f;
                }
                else
                {
                    myballsucker[i].position.Z = 94f;
                }

                if (i == 0 || i == 3)
                {
                    myballsucker[i].position.X = -158f;
                }
                if (i == 2 || i == 5)
                {
                    myballsucker[i].position.X = 163f;
                }




            }
            
            GraphicsDevice graph = ScreenManager.GraphicsDevice;
            // Sets default depth testing and writing before the first view and projection are
            // computed.
            graph.DepthStencilState = DepthStencilState.Default;

          

            // A new GameTime carries zero elapsed time; the projection is then set with a
            // 45-degree field of view, a near plane of 1 and a far plane of farclip.
            getviewprojection(new GameTime(), false);
            projection = Matrix.CreatePerspectiveFieldOfView(
                      MathHelper.ToRadians(45),
                      AspectRatio, 1.0f, farclip);


            // The culling frustum is built only after both view and projection are set, from their
            // product.
            viewfr = new BoundingFrustum(view * projection);

            // If the music player is in overdrive mode, overdrive is switched off and the song is
            // changed.
            if (ExtreameJigsawMadness.jigProgram.mymusicplayer.overdrive == true)
            {
                ExtreameJigsawMadness.jigProgram.mymusicplayer.overdrive = false;
                ExtreameJigsawMadness.jigProgram.mymusicplayer.changesong();
            }
            

        }


        

         
    }
}
