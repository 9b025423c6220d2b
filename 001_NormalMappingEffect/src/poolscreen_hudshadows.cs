/*
 * Draws one player's heads-up display, builds and renders three cascaded shadow-map splits, and
 * sets up the table's balls, lights, collision triangles and render targets for the pool screen.
 * For shadows, setupshadows creates the split targets and calls setupzsplits once. Each frame,
 * drawshadows first moves the camera frustum slices with Recalculatefrustrumsplits, then fits one
 * light matrix per slice, then renders each slice with splitCreateShadowMap into splitshadowMaps
 * for later passes. Ball creation goes through addball for the cue ball and addballpos for object
 * balls. Both fill the shared balls and Allactors lists that resetsim empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using HexyTrench;
using Microsoft.Xna.Framework.Storage;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Net;
using NormalMappingEffect;
using NormalMappingEffect.poolocttreee;
using System.Xml.Linq;

namespace NormalMappingEffect
{
    public partial class poolscreen:GameScreen
    {
        /// <summary>
        /// Uses one SpriteBatch pass for the plain backgrounds, a second Immediate pass so the ring
        /// effect shades the power meter, and a third for the spin marker, visit icons, ball holder
        /// and message. Every element is multiplied by hudalphaamount so the whole HUD fades
        /// together.
        /// </summary>
        private void drawplayershud(int playernumber)
        {
            float posx = hudcornor.X;
            float posy = hudcornor.Y + 5;
            // Squaring the transition gives an ease curve. For example, TransitionPosition 0.5
            // gives 0.25, which moves the HUD 64 pixels when turning on and 128 pixels otherwise.
            float hudtransitionamount = (float)Math.Pow(TransitionPosition, 2);
            // Players 0 and 2 slide off the top of the screen and players 1 and 3 slide off the
            // bottom. Any other number leaves posy unchanged.
            if (playernumber == 0 || playernumber == 2)
            {
                if (ScreenState == ScreenState.TransitionOn)
                {
                    posy -= hudtransitionamount * 256;
                }
                else
                {
                    posy -= hudtransitionamount * 512;
                }
            }
            if (playernumber == 1 || playernumber == 3)
            {
                if (ScreenState == ScreenState.TransitionOn)
                {
                    posy += hudtransitionamount * 256;
                }
                else
                {
                    posy += hudtransitionamount * 512;
                }
            }

            Vector2 origin = new Vector2(0, 0);
            Vector2 Shadoworigin = new Vector2(1, 1);

            float hudscale = 0.5f;
            float myposx = posx;
            float myposy = posy;
            hudscale = 0.35f;
            spriteBatch.Begin();
            hudalphaamount = hudfadeamount;
            spriteBatch.Draw(nameback, new Vector2(myposx - 7, myposy), null, screencolor * hudalphaamount, 0.0f, new Vector2(0, 0), new Vector2(hudscale, hudscale), SpriteEffects.None, 0.0f);
            // This 0.4 scale also carries into the power ring and overlay draws further down,
            // since hudscale is not changed again until the visit icons.
            hudscale = 0.4f;
            spriteBatch.Draw(circlebackground, new Vector2(myposx, myposy), null, screencolor * hudalphaamount, 0.0f, new Vector2(0, 0), new Vector2(hudscale, hudscale), SpriteEffects.None, 0.0f);
            spriteBatch.Draw(circlecueball, new Vector2(myposx, myposy), null, Color.White * hudalphaamount, 0.0f, new Vector2(0, 0), new Vector2(hudscale, hudscale), SpriteEffects.None, 0.0f);
            spriteBatch.End();
            // The ring effect is handed a fraction of maxpower. Full power gives 1 and half power
            // gives 0.5.
            if (networkSession != null)
            {
               

                // While the networked cue is hidden, the meter is forced to half power, and that
                // value is recorded in lastsetpower.
                if (multicuehidetimer < multicuehidetimermax)
                {
                    cuepoweramount = maxpower/2;
                    circlepercentbackwards.SetValue(cuepoweramount / maxpower);
                    lastsetpower = cuepoweramount;
                }
                else if (!activesystem)
                {
                    
                        circlepercentbackwards.SetValue(cuepoweramount / maxpower);
                    
                }
                else
                {
                    // && binds tighter than ||, so this reads as (holding A with control method 0)
                    // or (AI holding with control method 0) or pulling back. In any of those cases
                    // the live power of the current team's player is shown.
                    if (players[playerturn, teamplayersnumber[playerturn]].holdinga && controlmethod == 0 || (aiholdinga && controlmethod == 0) || (pullbackandshoot || pullingbacktoshoot))
                    {
                        circlepercentbackwards.SetValue(players[playerturn, teamplayersnumber[playerturn]].poweramount / maxpower);
                    }
                    else
                    {
                        circlepercentbackwards.SetValue(cuepoweramount / maxpower);
                    }

                }
            }
            else
            {
                // This offline test matches the networked one except that pullingbacktoshoot is
                // not checked.
                if (players[playerturn, teamplayersnumber[playerturn]].holdinga && controlmethod == 0 || (aiholdinga && controlmethod == 0) || (pullbackandshoot))
                {
                    circlepercentbackwards.SetValue(players[playerturn, teamplayersnumber[playerturn]].poweramount / maxpower);
                }
                else
                {
                    circlepercentbackwards.SetValue(cuepoweramount / maxpower);
                }

            }
            // Immediate mode draws each sprite at its Draw call, so the pixel shader applied on
            // the next line is the one that shades fadetexture.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            circleeffectbackwards.CurrentTechnique.Passes[0].Apply();
            spriteBatch.Draw(fadetexture, new Vector2(myposx, myposy), null, Color.White * hudalphaamount, 0.0f, new Vector2(0, 0), new Vector2(hudscale, hudscale), SpriteEffects.None, 0.0f);
            spriteBatch.End();
            spriteBatch.Begin();
            // Finds the centre of the scaled overlay. The red dot is offset from it by spinamount
            // times LightHeight horizontally and backspinamount times 1800 vertically, so it shows
            // where the cue will strike.
            Vector2 cueoverlayget = new Vector2(myposx, myposy) + new Vector2(circleoverlay.Width, circleoverlay.Height) / 2 * hudscale;
            spriteBatch.Draw(circlebackground, new Vector2(cueoverlayget.X - spinamount * LightHeight, cueoverlayget.Y - backspinamount * 1800), null, Color.Red * hudalphaamount, 0.0f, new Vector2(circlebackground.Width, circlebackground.Height) / 2, new Vector2(0.04f, 0.04f), SpriteEffects.None, 0.0f);

            spriteBatch.Draw(circleoverlay, new Vector2(myposx, myposy), null, screencolor * hudalphaamount, 0.0f, new Vector2(0, 0), new Vector2(hudscale, hudscale), SpriteEffects.None, 0.0f);
            myposx = posx + 256;
            myposy = posy + 51;
            hudscale = 0.1f;
            // One small cue-ball icon is drawn per visit, 30 pixels apart, starting 256 pixels
            // right of the HUD corner. Three visits put icons at +256, +286 and +316.
            for (int i = 0; i < players[playerturn, teamplayersnumber[playerturn]].visits; i++)
            {
                spriteBatch.Draw(circlecueball, new Vector2(myposx, myposy), null, Color.White * hudalphaamount, 0.0f, new Vector2(0, 0), new Vector2(hudscale, hudscale), SpriteEffects.None, 0.0f);
                myposx += 30;

            }
            
           
            // The ball holder is centred horizontally on the back buffer. Its vertical base
            // differs between widescreen (705) and other layouts (753), and both are raised by the
            // holder height and the HUD corner offset.
            myposx = base.ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2;
            if (Program.widescreen)
            {
                myposy = 705 -ballholderhight -  hudcornor.Y;
            }
            else
            {
                myposy = 753-ballholderhight-hudcornor.Y;
            }
            hudscale = 0.48f;
            spriteBatch.Draw(ballholdertexture, new Vector2(myposx, myposy), null, screencolor * hudalphaamount, 0.0f, new Vector2(ballholdertexture.Width / 2, 0), new Vector2(hudscale, hudscale), SpriteEffects.None, 0.0f);
            float messagenudge = 0.4f;
            Vector2 resultpos = new Vector2(myposx, myposy);
            resultpos.Y += 96;
            // Places the message 96 pixels below the holder's top and centres it by removing half
            // its measured size at the 0.4 text scale.
            resultpos -= floatingnumberfont.MeasureString(hudmessage) / 2 * messagenudge;
            // Only the top of the text is tested, so a message that starts inside the screen is
            // drawn even if its lower part runs off.
            if (resultpos.Y < base.ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight)
            {
                // The black copy is drawn first, one pixel down and right, so the white text on
                // top reads with a drop shadow.
                spriteBatch.DrawString(floatingnumberfont, hudmessage, resultpos + Shadoworigin, Color.Black * hudalphaamount, 0.0f, origin, messagenudge, SpriteEffects.None, 0);
                spriteBatch.DrawString(floatingnumberfont, hudmessage, resultpos, Color.White * hudalphaamount, 0.0f, origin, messagenudge, SpriteEffects.None, 0);
            }
           
           
            
            spriteBatch.End();
            

        }
        /// <summary>
        /// Draws a single line primitive from two vertices and two indices, using whatever effect
        /// pass is currently applied on the device. The normal and texture coordinate are fixed
        /// placeholders for the vertex format.
        /// </summary>
        public void drawline(Vector3 startpoint,Vector3 endpoint)
        {
            VertexPositionNormalTexture[] myverts = new VertexPositionNormalTexture[2];
            myverts[0] = new VertexPositionNormalTexture(startpoint, Vector3.Forward, Vector2.One);
            myverts[1] = new VertexPositionNormalTexture(endpoint, Vector3.Forward, Vector2.One);
            base.ScreenManager.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.LineList, myverts, 0, 2, new short[2] { 0, 1 }, 0, 1);
        }
        public void setupshadows()
        {
            // Empty slots get a placeholder frustum so Recalculatefrustrumsplits can assign a
            // Matrix to every entry without a null check.
            for (int i = 0; i < frustumSlices.Length; i++)
            {
                if (frustumSlices[i] == null)
                    frustumSlices[i] = new BoundingFrustum(Matrix.Identity);
            }
            PresentationParameters pp = (base.ScreenManager).GraphicsDevice.PresentationParameters;

            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;
            SurfaceFormat format = pp.BackBufferFormat;
            shadowsplits = 3;

            // The nearest split gets a 2048×2048 target and the two farther ones get 1024×1024.
            // Each is a single-channel float surface with a 24-bit depth buffer.
            splitshadowRenderTarget = new RenderTarget2D[shadowsplits];
            for (int i = 0; i < shadowsplits; i++)
            {
                if (i == 0)
                    splitshadowRenderTarget[i] = new RenderTarget2D(
                    (base.ScreenManager).GraphicsDevice,
                   2048, 2048,
                    false,
                    SurfaceFormat.Single,
                    DepthFormat.Depth24);
                else
                {
                    splitshadowRenderTarget[i] = new RenderTarget2D(
                   (base.ScreenManager).GraphicsDevice,
                  1024, 1024,
                   false,
                   SurfaceFormat.Single,
                   DepthFormat.Depth24);

                }
            }
                // The Texture2D array is only allocated here; splitCreateShadowMap fills each slot
                // after rendering that split.
                splitshadowMaps = new Texture2D[shadowsplits]; //save it so ballscan use shadowmaps.
                setupzsplits();
            
        }
        /// <summary>
        /// The four boundaries define three consecutive depth ranges: 1–201, 201–391 and 391–640.
        /// zSplits must hold at least shadowsplits + 1 values, because each split reads index i +
        /// 1.
        /// </summary>
        public void setupzsplits(){
            zSplits[0] = 1f;
            zSplits[1] = 201f;
            zSplits[2] = 391;
            zSplits[3] = 640;
            lightClipPlanes = new Vector2[shadowsplits];
            for (int i = 0; i < shadowsplits; i++)
            {
                lightClipPlanes[i].X = zSplits[i];
                // Each split stores its near and far distance. For example, split 1 gets X = 201
                // and Y = 391.
                lightClipPlanes[i].Y = zSplits[i + 1];
            }
        }
        /// <summary>
        /// Rebuilds each slice as the camera view times a perspective projection clipped to that
        /// slice's depth range. zSplits must therefore have one more entry than frustumSlices.
        /// </summary>
        public void Recalculatefrustrumsplits()
        {
            for (int i = 0; i < frustumSlices.Length; i++)
            {
                frustumSlices[i].Matrix = view *Matrix.CreatePerspectiveFieldOfView(FieldOfView, AspectRatio, zSplits[i] , zSplits[i + 1]);
             
            }

        }
        /// <summary>
        /// Fits an orthographic light camera around one frustum slice. The slice corners are turned
        /// into light space, bounded, and then the light is placed at that bound and pointed along
        /// the light direction.
        /// </summary>
        public Matrix spiltCreateLightViewProjectionMatrix(int splitnumber)
        {

            // Resets zSplits and lightClipPlanes and the fixed light direction on every call. Any
            // direction set elsewhere is overwritten before the matrix is built.
            setupzsplits();
            lightDir = new Vector3(5.0f, 18f, -5.0f);
            lightDir.Normalize();
            Matrix lightRotation = Matrix.CreateLookAt(Vector3.Zero, -lightDir, Vector3.Up);
            Vector3[] corners = frustumSlices[splitnumber].GetCorners();

            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = Vector3.Transform(corners[i], lightRotation);
            }
            lightBox = BoundingBox.CreateFromPoints(corners);
            Vector3 boxSize = lightBox.Max - lightBox.Min;
            // Enlarging the box by 1.4 adds a margin, so casters just outside the slice still land
            // in the map. A 100×80×60 box becomes 140×112×84.
            boxSize *= 1.4f;
            Vector3 halfBoxSize = boxSize * 0.5f;
            Vector3 lightPosition = lightBox.Min + halfBoxSize;
            // The light sits at the box centre in X and Y and at its minimum Z. It is then turned
            // back into world space by the inverse rotation.
            lightPosition.Z = lightBox.Min.Z;
            lightPosition = Vector3.Transform(lightPosition, Matrix.Invert(lightRotation));
            // Near and far are −Z and +Z of the enlarged box, giving a depth range symmetric
            // around the light position.
            return Matrix.CreateLookAt(lightPosition, lightPosition - lightDir, Vector3.Up)
              * Matrix.CreateOrthographic(boxSize.X, boxSize.Y, -boxSize.Z, boxSize.Z);
        }

        /// <summary>
        /// The order is required: slices are moved to the current view before the light matrices
        /// are fitted to them, and the matrices are ready before any split map is rendered.
        /// </summary>
        public void drawshadows()
        {

            Recalculatefrustrumsplits();
            // This frustum is created only once, from whatever the last split's matrix holds at
            // that moment. Later frames leave it unchanged.
            if (shadowbf == null)
                shadowbf = new BoundingFrustum(splitlightViewProjection[shadowsplits-1]);

            for (int i = 0; i < shadowsplits; i++)
                splitlightViewProjection[i] = spiltCreateLightViewProjectionMatrix(i);

            for (int i = 0; i < shadowsplits; i++)
                splitCreateShadowMap(i);

           

        }

        public static void RemapModel(Model model, Effect effect)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    meshPart.Effect = effect;
                }
            }
        }
        /// <summary>
        /// Renders depth from one split's light into its render target. It draws the table, then
        /// the cue when it is visible, then every ball, and finally restores the back buffer.
        /// </summary>
        public void splitCreateShadowMap(int splitnumber)
        {
            lightDir.Normalize();
            (base.ScreenManager).GraphicsDevice.SetRenderTarget(splitshadowRenderTarget[splitnumber]);
            (base.ScreenManager).GraphicsDevice.Clear(Color.White);
            LightViewProj.SetValue(splitlightViewProjection[splitnumber]);
            shadoweffect.Parameters["World"].SetValue(collisioneshtransform);
            shadoweffect.CurrentTechnique = shadoweffect.Techniques["CreateShadowMap"];

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // The table's world matrix is its usual transform shifted by (−150, 0, −83).
                    // The same shift must be used wherever the table is drawn, or shadows will not
                    // line up.
                    Matrix testtr = gettabletransforms();
                    testtr *= Matrix.CreateTranslation(new Vector3(-150f, 0, -83));
                    effect.Parameters["World"].SetValue(testtr);
                    effect.CurrentTechnique = effect.Techniques["CreateShadowMap"];
                    effect.Parameters["LightViewProj"].SetValue(splitlightViewProjection[splitnumber]);
                    effect.CurrentTechnique.Passes[0].Apply();
                }
                mesh.Draw();
            }
          
            bool drawcue = true;
            if (networkSession != null)
            {
                // While the networked cue is hidden, the cue is left out of the map and spin is
                // zeroed. On the non-active side, the cue ball's display and previous states are
                // snapped to its simulation state.
                if (multicuehidetimer < multicuehidetimermax)
                {
                    drawcue = false;
                    spinamount = 0;
                    backspinamount = 0;

                    waitingtillballsstopmovingtoupdatelastpower = false;
                    if (!activesystem)
                    {
                        if (cueball != null)
                        {
                            cueball.displayState = cueball.simulationState;
                            cueball.previousState = cueball.simulationState;
                        }
                    }
                }
            }
            if (gotballinhand)
            {
                drawcue = false;
            }
            // The cue is cast only when the game is running, the intro pass is not being drawn,
            // the cue ball is not being placed and no ball is moving.
            if (drawcue)
            {
                if (!gameover)
                {
                    if (!drawintropass1)
                    {
                        if (!placingwhite)
                        {
                            if (!ballsmoving)
                            {
                                Matrix[] bones = new Matrix[poolcue.Bones.Count];
                                poolcue.CopyAbsoluteBoneTransformsTo(bones);

                                foreach (ModelMesh mesh in poolcue.Meshes)
                                {
                                    foreach (Effect effect in mesh.Effects)
                                    {
                                        Matrix testtr = getcuetransforms();
                                        // Depth bias is set on each cue effect before its draw,
                                        // offsetting stored depth slightly to limit self-shadowing
                                        // on the thin cue.
                                        effect.Parameters["DepthBias"].SetValue(0.00095f);
                                        effect.Parameters["World"].SetValue(testtr);
                                        effect.CurrentTechnique = effect.Techniques["CreateShadowMap"];
                                        effect.Parameters["LightViewProj"].SetValue(splitlightViewProjection[splitnumber]);
                                    }
                                    mesh.Draw();
                        
                                }

                            }
                        }
                    }
                }

            }
            // The shared ball vertex buffer is bound once before the loop, and every ball then
            // renders with this split's light matrix.
            ballmesh.setvertexbuffer(base.ScreenManager.GraphicsDevice);
            foreach (poolball ball in balls)
            {
                ball.render(true, false, false, false, view, projection, splitlightViewProjection[splitnumber]);
            }
          

            (base.ScreenManager).GraphicsDevice.SetRenderTarget(null);
            // RenderTarget2D is a Texture2D, so the cast stores a reference to the target itself.
            // That reference shows whatever is rendered into it next.
            splitshadowMaps[splitnumber] = (Texture2D)splitshadowRenderTarget[splitnumber];
        }
        
        /// <summary>
        /// Creates the cue ball at a fixed table spot with zero velocity, and gives it ball number
        /// 0 and type 2. It then puts the game into white-placement mode and marks placement
        /// finished on all three cue states.
        /// </summary>
        public void addball()
        {
            updatewhite = true;
            addnewcueball = false;
            placingwhite = true;
            poolball world2ball = new poolball(balleffects[0], ballstexture[0], this);
            world2ball.position = new Vector3(85, 15.7027817f, 5);
            Allactors.Add(world2ball);
            world2ball.mycolor = Color.White;
            world2ball.mypoolscreen = this;
            cueball = world2ball;
            world2ball.myballnumber = 0;
            world2ball.mytype = 2;
            world2ball.simulationState.Position = world2ball.position;
            world2ball.simulationState.Velocity = Vector3.Zero;
            world2ball.simulationState.onground = true;
            world2ball.previousState.Position = world2ball.position;
            world2ball.previousState.Velocity = Vector3.Zero;
            world2ball.previousState.onground = true;
            world2ball.displayState.Position = world2ball.position;
            world2ball.displayState.Velocity = Vector3.Zero;
            world2ball.displayState.onground = false;
            cuesimulationState.finishedplacingwhite = true;
            cuedisplayState.finishedplacingwhite = true;
            cuepreviousState.finishedplacingwhite = true;
            balls.Add(world2ball);
        }
        /// <summary>
        /// Assigns ball colours between two teams. The opponent index is playerturn + 1 wrapped
        /// past 1, so 0 pairs with 1 and 1 pairs with 0.
        /// </summary>
        private void changesetteam(int wantedteam)
        {
            int lastplaeyrturn = playerturn + 1;
            if (lastplaeyrturn > 1)
                lastplaeyrturn = 0;
            // wantedteam 0 gives the current team colour 0 and the opponent colour 1, and
            // wantedteam 1 swaps them. Any other value changes no colours but still sends the
            // packet and clears the flag.
            if (wantedteam == 0)
            {
                for (int i = 0; i < hightestplayernumber[playerturn]; i++)
                {
                    players[playerturn, i].myballcolors = 0;
                }
                for (int i = 0; i < hightestplayernumber[lastplaeyrturn]; i++)
                {
                    players[lastplaeyrturn, i].myballcolors = 1;
                }
            }
            if (wantedteam == 1)
            {
                for (int i = 0; i < hightestplayernumber[playerturn]; i++)
                {
                    players[playerturn, i].myballcolors = 1;
                }
                for (int i = 0; i < hightestplayernumber[lastplaeyrturn]; i++)
                {
                    players[lastplaeyrturn, i].myballcolors = 0;
                }
            }
            if (networkSession != null)
            {
                if (activesystem)
                {
                    LocalNetworkGamer gamer = networkSession.LocalGamers[0];
                    if (gamer != null)
                    {
                        // Packet type 14 carries each team's first player's colour. It is sent
                        // reliably and in order, so the choice arrives before later game packets.
                        packetWriter.Write(14);
                        packetWriter.Write(players[0, 0].myballcolors);
                        packetWriter.Write(players[1, 0].myballcolors);

                        // Send the data to everyone else.
                        gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                    }

                }
            }           
            twoballetypespotted = false;
        }
        /// <summary>
        /// Returns true as soon as any ball has a nonzero speed. It returns false only when every
        /// ball is stationary or the list is empty.
        /// </summary>
        public bool ballsstopped()
        {
            foreach (poolball ball in balls)
            {
                if (ball.velocity.Length() > 0)
                    return true;
            }
            return false;
        }
        private void getcollisionfaces()
        {
            List<colissionface> listofcolissionfaces = new List<colissionface>();
            // tableindices is read in triples, so its length must be a multiple of three. Each
            // triple becomes one collision triangle.
            for (int x = 0; x < tableindices.Length; x += 3)
            {
                colissionface NewcolissionFace = new colissionface();
                NewcolissionFace.points = new Vector3[3];
                NewcolissionFace.points[0] = tablevertices[tableindices[x]].Position;
                NewcolissionFace.points[1] = tablevertices[tableindices[x + 1]].Position;
                NewcolissionFace.points[2] = tablevertices[tableindices[x + 2]].Position;
                // The normal comes from the cross product of edges p0−p1 and p1−p2. Its direction
                // depends on the triangle's winding order.
                Vector3 tempnormal = Vector3.Cross((Vector3)(NewcolissionFace.points[0] - NewcolissionFace.points[1]), (NewcolissionFace.points[1] - NewcolissionFace.points[2]));
                tempnormal.Normalize();
                NewcolissionFace.normal = tempnormal;
                NewcolissionFace.myboundingsphere = BoundingSphere.CreateFromPoints(NewcolissionFace.points);
                NewcolissionFace.myboundingbox = BoundingBox.CreateFromPoints(NewcolissionFace.points);
                listofcolissionfaces.Add(NewcolissionFace);
            }
            myoctree = new poolOcttree();
            // The same list feeds both the flat array and the octree, so both hold the same face
            // objects.
            colissiontris = listofcolissionfaces.ToArray();
            myoctree.Distribute(listofcolissionfaces);
        }
        /// <summary>
        /// Finds the lowest-numbered ball still in play, skipping the cue ball (type 2) and dead
        /// balls. On a tie, the first one found is kept.
        /// </summary>
        private void getlowestballnumber()
        {
            int lowestns = 999;
            foreach (poolball ball in balls)
            {
                if (ball.mytype != 2)
                {
                    if (ball.dead == false)
                    {
                        if (ball.myballnumber < lowestns)
                        {
                            lowestns = ball.myballnumber;
                            currentlowestball = ball;
                        }

                    }
                }
            }
            // If no ball qualifies, the number stays at the 999 sentinel and currentlowestball
            // keeps its earlier reference.
            currentlowestballnumber = lowestns;
        }
        public void addballpos(Vector3 position, int number)
        {

            // Only eight-ball, UK black-ball and nine-ball games add a ball; other game types
            // leave the lists unchanged.
            if ((int)currentgametype == (int)gametype.eightball || currentgametype == gametype.UkBlackBall)
            {
                Texture2D texturetopaintballwith = ballstexture[number];
                // With balltype 0, each number is painted with a chosen texture instead of its own
                // index. For example, number 3 uses texture 13, while number 2 keeps texture 2.
                if (balltype == 0)
                {
                    if (number == 1)
                        texturetopaintballwith = ballstexture[11];
                    if (number == 7)
                        texturetopaintballwith = ballstexture[3];


                    if (number == 2) texturetopaintballwith = ballstexture[2];
                    else if (number == 5) texturetopaintballwith = ballstexture[5];
                    else if (number == 3) texturetopaintballwith = ballstexture[13];
                    else if (number == 8) texturetopaintballwith = ballstexture[10];
                    else if (number == 10) texturetopaintballwith = ballstexture[15];
                    else if (number == 9) texturetopaintballwith = ballstexture[6];
                    else if (number == 15) texturetopaintballwith = ballstexture[9];
                    else if (number == 12) texturetopaintballwith = ballstexture[1];
                    else if (number == 6) texturetopaintballwith = ballstexture[14];
                    else if (number == 11) texturetopaintballwith = ballstexture[8];
                    else if (number == 13) texturetopaintballwith = ballstexture[12];
                    else if (number == 14) texturetopaintballwith = ballstexture[7];
                    else if (number == 4) texturetopaintballwith = ballstexture[4];
                }
                poolball world2ball = new poolball(balleffects[number], texturetopaintballwith, this);
                world2ball.position = position;
                world2ball.simulationState.Position = position;
                world2ball.simulationState.Velocity = Vector3.Zero;
                world2ball.simulationState.onground = true;
                world2ball.previousState.Position = position;
                world2ball.previousState.Velocity = Vector3.Zero;
                world2ball.previousState.onground = true;
                world2ball.displayState.Position = position;
                world2ball.displayState.Velocity = Vector3.Zero;
                world2ball.displayState.onground = true;

                Allactors.Add(world2ball);

                // Numbers 1, 3, 6, 8, 10, 13 and 15 form the red group (type 0), 11 is the black
                // (type 3), and every other number is the orange group (type 1). When balltype is
                // not 0, each group's texture is replaced with a plain one.
                if (number == 1 || number == 3 || number == 6 || number == 8 || number == 10 || number == 13 || number == 15)
                {
                    world2ball.mycolor = Color.Red;
                    world2ball.mytype = 0;
                    if (balltype != 0)
                        world2ball.settexture(redtexture);
                }

                else if (number == 11)
                {
                    world2ball.mycolor = Color.Black;
                    world2ball.mytype = 3;
                    if (balltype != 0)
                        world2ball.settexture(ballstexture[8]);
                }
                else
                {
                    world2ball.mycolor = Color.Orange;
                    world2ball.mytype = 1;
                    if (balltype != 0)
                        world2ball.settexture(yellowtexture);
                }
                world2ball.myballnumber = number;
                world2ball.mypoolscreen = this;
                balls.Add(world2ball);
            }
            else if (currentgametype == gametype.nineball)
            {
                // Nine-ball uses the ball number directly as the texture index and sets no colour
                // or type.
                Texture2D texturetopaintballwith = ballstexture[number];

                poolball world2ball = new poolball(balleffects[number], texturetopaintballwith, this);
                world2ball.position = position;
                Allactors.Add(world2ball);
                world2ball.mypoolscreen = this;
                world2ball.myballnumber = number;
                balls.Add(world2ball);
                world2ball.simulationState.Position = position;
                world2ball.simulationState.Velocity = Vector3.Zero;
                world2ball.simulationState.onground = true;
                world2ball.previousState.Position = position;
                world2ball.previousState.Velocity = Vector3.Zero;
                world2ball.previousState.onground = true;
                world2ball.displayState.Position = position;
                world2ball.displayState.Velocity = Vector3.Zero;
                world2ball.displayState.onground = true;
            }
           
        }
        /// <summary>
        /// Only the ball and actor lists are emptied.
        /// </summary>
        public void resetsim()
        {
            balls.Clear();
            Allactors.Clear();
        }
        /// <summary>
        /// Gives the first numberoflights lights fixed positions from the seven-entry table, with
        /// range 1700, falloff 1 and a white colour. numberoflights must not exceed seven or
        /// lights.Length.
        /// </summary>
        public void GenerateRandomLights()
        {
           
            lightpositions[6] = new Vector3(-850, 260, -170);
            lightpositions[4] = new Vector3(-850, 260,-700);
            lightpositions[5] = new Vector3(-850, 260, 450);
            lightpositions[1] = new Vector3(530, 260, 240);
            lightpositions[2] = new Vector3(530, 260, -480);
            lightpositions[3] = new Vector3(-30, 260, -540);
            lightpositions[0] = new Vector3(-30, 260, 240);

            Random rng = new Random();
            for (int i = 0; i < numberoflights; i++)
            {
                float angle = MathHelper.TwoPi * ((float)(i / 2) / lights.Length) + MathHelper.Pi * i;
                Vector4 vector4 = new Vector4(100 * (float)Math.Sin(angle), 4, 9 * (float)Math.Cos(angle), 1);
                lights[i] = new poollight(new Vector4(lightpositions[i],1));
                lights[i].Range = 1700.0f;
                lights[i].Falloff = 1.0f;
                lights[i].Color = Color.White;
            }
        }
        
        /// <summary>
        /// Relies on every bone's parent coming earlier in parentBones. A single forward pass then
        /// collects all descendants: with parents 6→5 and 7→6, starting at 5 gives 5, 6, 7.
        /// </summary>
        private  List<int> FindInfluencedBones(AvatarBone avatarBone, ReadOnlyCollection<int> parentBones)
        {
            List<int> boneList = new List<int>();
            
            //first influenced bone is the first bone that we should animate.
            boneList.Add((int)avatarBone);

            //find influenced bones
            for (int i = boneList[0] + 1; i < parentBones.Count; i++)
            {
                if (boneList.Contains(parentBones[i]))
                {
                    boneList.Add(i);
                }
            }

            return boneList;
        }
        /// <summary>
        /// Old targets are disposed before new ones are made at the back buffer's current size, so
        /// repeated calls do not keep the earlier GPU surfaces alive.
        /// </summary>
        private void MakeRenderTargets()
        {
            if (colorRT != null) colorRT.Dispose();
            if (depthRT != null) depthRT.Dispose();

            postProcessor.FlushCache();

            PresentationParameters pp = (base.ScreenManager).GraphicsDevice.PresentationParameters;

            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;
            SurfaceFormat format = pp.BackBufferFormat;

           
            colorRT = new RenderTarget2D((base.ScreenManager).GraphicsDevice,
                                                width,
                                                height,
                                                // No multisampling: MonoGame 3.8.3 DesktopGL reads a multisampled target back black (MonoGame issue 8065).
                                                false, format, pp.DepthStencilFormat, 0,
                                                RenderTargetUsage.DiscardContents);
            // The depth target stores one float per pixel at back-buffer size, with its own 24-bit
            // depth buffer.
            depthRT = new RenderTarget2D((base.ScreenManager).GraphicsDevice,
                                                (base.ScreenManager).GraphicsDevice.PresentationParameters.BackBufferWidth,
                                                (base.ScreenManager).GraphicsDevice.PresentationParameters.BackBufferHeight, false,
                                                SurfaceFormat.Single,
                                                DepthFormat.Depth24);
            
        }


        /// <summary>
        /// Returns a new back-buffer-sized colour target with mipmaps, a 24-bit depth and 8-bit
        /// stencil buffer, and the back buffer's multisample count. The passed target is not read.
        /// </summary>
        private RenderTarget2D CreateDepthStencil(RenderTarget2D target)
        {
            PresentationParameters pp = (base.ScreenManager).GraphicsDevice.PresentationParameters;
            return new RenderTarget2D((base.ScreenManager).GraphicsDevice,
                               pp.BackBufferWidth, pp.BackBufferHeight, true,
                                SurfaceFormat.Color, DepthFormat.Depth24Stencil8,
                                pp.MultiSampleCount, RenderTargetUsage.DiscardContents);
        }
    }

}
