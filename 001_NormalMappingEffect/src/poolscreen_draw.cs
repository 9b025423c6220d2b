/*
 * Renders one frame of the pool screen. It clamps a cue ball being placed by hand and refreshes
 * environment cube maps. It then renders depth and shadows and draws the room, table, balls, cue
 * and aiming guides into colorRT, then copies that to the back buffer with optional depth of field
 * and bloom before drawing HUD overlays. Its state sits in fields of the partial poolscreen class,
 * shared with the update code and helpers such as drawcubemap, drawarrowline and
 * mycollisionmanager.getfirstballhit. Light and material uploads run only while setlights is
 * false; it becomes true once the 3D scene is drawn and is cleared after a device reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using HexyTrench;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        /// <summary>
        /// Called once per frame, and much more than drawing happens here. It clamps the cue ball
        /// being placed, advances fan, fade, intro and network timers, picks the nominated ball and
        /// pocket from the current aim and sends a network packet. It can also rack up a new game.
        /// Any frame on which Draw is skipped also pauses those effects.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // A device reset loses render targets and effect state. Both one-time flags are
            // cleared, so the environment maps and the light and material parameters are uploaded
            // again later in this same frame.
            if (Program.graphicsdevicereset)
            {
                settableenviro=false;
                setlights = false;
            }
            // While the cue ball is being placed by hand, its position is forced back inside the
            // allowed box every frame before anything is drawn. The ball can therefore never be
            // shown, or stay, outside that box.
            if (cueball != null && placingwhite)
            {
                // On the break, or when the in-hand range is Baulk, X is limited to 84..155;
                // otherwise the range is -149..155. For example, X = 60 becomes 84 on the break
                // but is left as it is in open play.
                if (currentinhandrange == inhandrange.Baulk || onbreak)
                {
                    if (cueball.position.X < 84f)
                    {
                        cueball.position.X = 84f;
                    }
                    if (cueball.position.X > 155f)
                    {
                        cueball.position.X = 155f;
                    }
                }
                else
                {
                    if (cueball.position.X < -149f)
                    {
                        cueball.position.X = -149f;
                    }
                    if (cueball.position.X > 155f)
                    {
                        cueball.position.X = 155f;
                    }
                }
                // Z is clamped to -87..87 in both cases. Y is only raised to 15.7027817 and never
                // lowered, so the ball cannot sink below that height.
                if (cueball.position.Z <-87f)
                {
                    cueball.position.Z = -87f;
                }
                if (cueball.position.Z > 87f)
                {
                    cueball.position.Z = 87f;
                }
                if (cueball.position.Y < 15.7027817f)
                {
                    cueball.position.Y = 15.7027817f;
                }
            }
            cameraFrustum.Matrix = view * projection;
            // base.Draw is called here and again at the very end, after the HUD has been drawn.
            base.Draw(gameTime);
            GraphicsDevice leddhre = ScreenManager.GraphicsDevice;
            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Projection is rebuilt at the start of every frame because the HUD section at the end
            // replaces it with an orthographic matrix. The settings are a 45 degree field of view,
            // a near plane of 1 and farclip as the far plane.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), AspectRatio, 1f, farclip);
            // viewfr is the frustum used below to skip booth meshes, wine bottles and avatars that
            // cannot be seen.
            viewfr = new BoundingFrustum(view * projection);
            // The room cube map is rendered from the origin only once. It is then set as
            // EnvironmentMap on every effect of the table, ball, cue and table-glass models, and
            // settableenviro blocks a repeat until a device reset clears it.
            if (!settableenviro)
            {
                drawcubemap(gameTime, Vector3.Zero, RefCubeMap, false);
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(RefCubeMap);
                    }
                }
                foreach (ModelMesh mesh in ballmodel.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(RefCubeMap);
                    }
                }
                foreach (ModelMesh mesh in poolcue.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(RefCubeMap);
                    }
                }
                foreach (ModelMesh mesh in pooltableglass.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["EnvironmentMap"].SetValue(RefCubeMap);
                    }
                }
                settableenviro = true;
            }

            // dfhghddfhe becomes 1 when a ball near the camera had its cube map refreshed in this
            // round. While it stays 0, the fallback further down refreshes one ball from the full
            // list instead.
            int dfhghddfhe = 0;
            // Ball reflections are refreshed only when mainballsupdatetimer exceeds 5. The else
            // branch counts it from 0 up to 6 over six frames and an update resets it to 0, so one
            // refresh round happens every seventh frame. This spreads out the cost of the cube map
            // renders.
            if (mainballsupdatetimer > 5)
            {
                // Balls within 80 units of the camera (6400 is 80 squared) are collected fresh
                // each round. ballreflectionupdate indexes this list, so it is wrapped to 0 when
                // the list has shrunk below it. With an empty list, 0 > -1 also resets it and the
                // loop below does nothing.
                List<poolball> ballupdatelist = new List<poolball>();
                foreach (poolball ball in balls)
                {
                    if (Vector3.DistanceSquared(cameraposition, ball.position) < 6400f)
                    {
                        ballupdatelist.Add(ball);
                    }
                }
                if (ballreflectionupdate > ballupdatelist.Count - 1)
                {
                    ballreflectionupdate = 0;
                }
                int drawcount = 0;
                // At most one cube map is rendered per round. Every listed ball passes the
                // distance test, so the first pass draws, increments drawcount and breaks.
                // ballreflectionupdate still advances, which gives a round robin: with three near
                // balls the refreshes go 0, 1, 2, 0, and so on.
                for (int gf = 0; gf < ballupdatelist.Count; gf++)
                {
                    if (Vector3.DistanceSquared(cameraposition, ballupdatelist[ballreflectionupdate].position) < 6400f || !ballupdatelist[ballreflectionupdate].setrendertarget)
                    {
                        drawcount++;

                        drawcubemap(gameTime, ballupdatelist[ballreflectionupdate].position, ballupdatelist[ballreflectionupdate].RefCubeMap, true);
                        dfhghddfhe = 1;
                        // setenviromentmap is called only while a ball's setrendertarget is still
                        // false, that is, the first time its cube map is rendered. Later rounds
                        // just draw again into the same RefCubeMap.
                        if (!ballupdatelist[ballreflectionupdate].setrendertarget)
                        {
                            ballupdatelist[ballreflectionupdate].setenviromentmap(ballupdatelist[ballreflectionupdate].RefCubeMap);
                        }
                    }
                    ballreflectionupdate++;
                    if (ballreflectionupdate > ballupdatelist.Count - 1 || drawcount > 0)
                    {
                        break;
                    }
                }
                // Fallback for when no ball is near the camera: one ball from the whole balls list
                // is refreshed. mainballsupdate steps through the list and wraps to 0 once it
                // passes the last index.
                if (dfhghddfhe == 0 && balls.Count > 0)
                {
                    if (mainballsupdate > balls.Count - 1)
                    {
                        mainballsupdate = 0;
                    }
                    poolball nextball = (poolball)balls[mainballsupdate];

                    drawcubemap(gameTime, nextball.position, nextball.RefCubeMap, true);
                    if (!nextball.setrendertarget)
                    {
                        nextball.setenviromentmap(nextball.RefCubeMap);
                    }
                    mainballsupdate++;
                }
                mainballsupdatetimer = 0;
            }
            else
            {
                mainballsupdatetimer++;
            }
            //cueball reflections
            if (updatewhite)
            {

                // updatewhite asks for a one-off refresh of the cue ball's reflection at its
                // current position. The flag is cleared here when a cue ball exists, so the
                // request is served once.
                if (cueball != null)
                {
                    updatewhite = false;
                }
                drawcubemap(gameTime, cueball.position, cueball.RefCubeMap, true);
                if (!cueball.setrendertarget)
                {
                    cueball.setenviromentmap(cueball.RefCubeMap);
                }
            }

            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), AspectRatio, 1f, farclip);
            {
                bool nocheck = true;
                if (nocheck)
                {
                    // getviewprojection is called before projection and viewfr are rebuilt. This
                    // way the frustum used for culling from here on matches whatever view is in
                    // place after that call.
                    getviewprojection(gameTime, true);
                    projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), AspectRatio, 1f, farclip);

                    viewfr = new BoundingFrustum(view * projection);
                    #region Depth RT

                    // Scene depth is rendered into depthRT before the colour pass. The same target
                    // is passed to the depth-of-field pass after the scene is complete, and
                    // depth1Texture keeps what renderdepth returns.
                    depth1Texture = renderdepth(depthRT);

                    #endregion

                    // AspectRatio is refreshed from the current viewport only after this frame's
                    // projections have been built. Those projections therefore use the value that
                    // AspectRatio held before this line.
                    AspectRatio = (float)ScreenManager.GraphicsDevice.Viewport.Width / (float)ScreenManager.GraphicsDevice.Viewport.Height;
                    FieldOfView = MathHelper.ToRadians(45.0f);
                    ScreenManager.GraphicsDevice.Clear(Color.Black);
                    // drawshadows runs before any scene mesh is drawn. The table effect further
                    // down samples splitshadowMaps together with splitlightViewProjection.
                    drawshadows();
                    // All texture slots are unbound, and all sixteen samplers end up as
                    // LinearWrap. Unbinding means no render target drawn above is still bound as a
                    // texture when later passes use it.
                    for (int f = 0; f < 16; ++f)
                    {
                        ScreenManager.GraphicsDevice.Textures[f] = null;
                        ScreenManager.GraphicsDevice.SamplerStates[f] = SamplerState.PointClamp;
                    }
                    for (int f = 0; f < 16; ++f)
                    {
                        ScreenManager.GraphicsDevice.SamplerStates[f] =SamplerState.LinearWrap;
                    }
                    DrawAvatarShadows(view, projection, gameTime);

                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;

                    // All 3D scene drawing from here up to the HUD goes into colorRT, which is
                    // cleared to black first. The back buffer is written only after
                    // SetRenderTarget(null) further down.
                    ScreenManager.GraphicsDevice.SetRenderTarget(colorRT);
                    ScreenManager.GraphicsDevice.Clear(Color.Black);

                    // The shared basicEffect is reset to unlit, untextured Bisque with an identity
                    // world and the current camera. The guide-line code later changes its
                    // DiffuseColor and World before drawing circles and lines.
                    ScreenManager.basicEffect.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

                    ScreenManager.basicEffect.Alpha = 1f;
                    ScreenManager.basicEffect.LightingEnabled = false;
                    ScreenManager.basicEffect.DiffuseColor = Color.Bisque.ToVector3();
                    ScreenManager.basicEffect.TextureEnabled = false;
                    ScreenManager.basicEffect.World = Matrix.Identity;
                    ScreenManager.basicEffect.View = view;
                    ScreenManager.basicEffect.Projection = projection;

#region REST DRAW

                    if (rotateLight)
                    {
                        // lightRotation advances by 0.5 radians per second of elapsed frame time.
                        // At 60 frames a second that is about 0.0083 per frame.
                        lightRotation += (float)gameTime.ElapsedGameTime.TotalSeconds * .5f;
                    }
                    Vector4 vec = new Vector4(0.9f, 1f, .8f, 1f);
                    Matrix[] bones = new Matrix[tablecollision.Bones.Count];
                    tablecollision.CopyAbsoluteBoneTransformsTo(bones);
                    Matrix r = Matrix.CreateRotationY(-lightRotation);
                    shininess = .9f;
                    specularPower = 43;

                    // The table model's world matrix is its bone transform times
                    // gettabletransforms() times a fixed translation of (-149.9, 0, -83.9). It is
                    // drawn with the DrawWithShadowMap technique and the three split shadow maps.
                    Matrix[] bones16 = new Matrix[model.Bones.Count];
                    model.CopyAbsoluteBoneTransformsTo(bones16);
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
                    // These loops unbind every texture and leave all samplers on LinearWrap.
                    // Samplers 0 to 2 are then set to PointClamp for the table draw only, and they
                    // are set back to linear filtering right after the table is drawn.
                    for (int f = 0; f < 16; ++f)
                    {
                        ScreenManager.GraphicsDevice.Textures[f] = null;
                        ScreenManager.GraphicsDevice.SamplerStates[f] = SamplerState.PointClamp;
                    }
                    for (int f = 0; f < 4; ++f)
                    {
                        ScreenManager.GraphicsDevice.Textures[f] = null;
                    }
                    for (int f = 0; f < 16; ++f)
                    {
                        ScreenManager.GraphicsDevice.Textures[f] = null;
                        ScreenManager.GraphicsDevice.SamplerStates[f] = SamplerState.LinearWrap;
                    }
                    for (int f = 0; f < 4; ++f)
                    {
                        ScreenManager.GraphicsDevice.Textures[f] = null;
                    }
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
                    ScreenManager.GraphicsDevice.SamplerStates[1] = SamplerState.PointClamp;
                    ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.PointClamp;
                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            Matrix transformGlobal = bones16[mesh.ParentBone.Index] * gettabletransforms();

                            transformGlobal *= Matrix.CreateTranslation(new Vector3(-149.9f,0f,-83.9f));
                            // Lights, specular values, the far clip, clip planes, light direction
                            // and DepthBias are written only while setlights is false; the
                            // uploaded light direction is -lightDir. World, camera position, view,
                            // projection and the shadow maps change per frame, so they are written
                            // on every pass.
                            if (!setlights)
                            {
                                for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                {
                                    lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                }
                                effect.Parameters["SpecularPower"].SetValue(70f);
                                effect.Parameters["Shininess"].SetValue(1.9f);
                                effect.Parameters["g_fCameraFarClip"].SetValue(farclip);
                                effect.Parameters["g_vClipPlanes"].SetValue(lightClipPlanes);
                                effect.Parameters["LightDirection"].SetValue(-lightDir);
                                effect.Parameters["DepthBias"].SetValue(.000695f);
                            }
                            effect.Parameters["World"].SetValue(transformGlobal);
                            effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.CurrentTechnique = effect.Techniques["DrawWithShadowMap"];
                            effect.Parameters["ShadowMap1"].SetValue(splitshadowMaps[0]);
                            effect.Parameters["ShadowMap2"].SetValue(splitshadowMaps[1]);
                            effect.Parameters["ShadowMap3"].SetValue(splitshadowMaps[2]);
                            effect.Parameters["g_matLightViewProj"].SetValue(splitlightViewProjection);
                            effect.CurrentTechnique.Passes[0].Apply();
                        }
                        mesh.Draw();
                    }
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[1] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.AnisotropicWrap;
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
                    // The condition reduces to this: the camera is below Y 140, or
                    // drawlongintropass is set. Only then are the ceiling and both fans drawn.
                    if (currentcameraposition.Y < 140 || (this.drawintropass1 && this.currentcameraposition.Y < 140 || this.drawlongintropass))
                    {
                        Matrix[] bones20 = new Matrix[ceiling.Bones.Count];
                        ceiling.CopyAbsoluteBoneTransformsTo(bones20);

                        foreach (ModelMesh mesh in ceiling.Meshes)
                        {
                            foreach (Effect effect in mesh.Effects)
                            {
                                effect.CurrentTechnique = effect.Techniques["Technique1"];
                                if (!setlights)
                                {
                                    for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                    {
                                        lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                    }
                                    effect.Parameters["SpecularPower"].SetValue(100f);
                                    effect.Parameters["Shininess"].SetValue(.6f);
                                    effect.Parameters["g_fCameraFarClip"].SetValue(farclip);
                                    effect.Parameters["LightDirection"].SetValue(new Vector3(1f, 0f, 0f));
                                }
                                // The ceiling, arcade screen, booth, bottles, glasses and windows
                                // all share getpubbackgroundmatrix() as their parent transform, so
                                // they move together as one room.
                                Matrix transformGlobal2 = bones20[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                                effect.Parameters["World"].SetValue(transformGlobal2);
                                effect.Parameters["View"].SetValue(view);
                                effect.Parameters["Projection"].SetValue(projection);
                                effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                                effect.CurrentTechnique.Passes[0].Apply();
                            }
                            mesh.Draw();
                        }
                        // Sampler 2 is set to LinearClamp for the fan draws. It is switched back
                        // to LinearWrap straight after the ceiling block.
                        ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.LinearClamp;

                        // fanrotation is in degrees and advances by 500.6 per second.
                        // ElapsedGameTime.Milliseconds is only the millisecond part of the
                        // TimeSpan, so a 1.25 s frame adds only 0.25 s of motion. Every timer in
                        // this method that uses it behaves the same way.
                        fanrotation += 500.6f * (float)((gameTime.ElapsedGameTime.Milliseconds) / 1000f);
                        // The order is: turn 90 degrees, spin by fanrotation, translate, then
                        // scale by 1.7. Because the scale comes last it also scales the
                        // translation, so this fan's centre ends up at (149.6, 305.32, 11.9) and
                        // not at (88, 179.6, 7).
                        Matrix fantransform = Matrix.CreateRotationY(MathHelper.ToRadians(90f)) * Matrix.CreateRotationY(MathHelper.ToRadians(fanrotation)) * Matrix.CreateTranslation(new Vector3(88.0f, 179.6f, 7f)) * Matrix.CreateScale(1.7f);
                        Matrix[] bones30 = new Matrix[fan.Bones.Count];
                        fan.CopyAbsoluteBoneTransformsTo(bones30);

                        foreach (ModelMesh mesh in fan.Meshes)
                        {
                            foreach (Effect effect in mesh.Effects)
                            {
                                if (!setlights)
                                {
                                    for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                    {
                                        lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                    }
                                }
                                effect.CurrentTechnique = effect.Techniques["fanTechnique1"];
                                Matrix ss =
                                    bones30[mesh.ParentBone.Index] * fantransform;
                                effect.Parameters["World"].SetValue(ss);
                                effect.Parameters["SpecularPower"].SetValue(30f);
                                effect.Parameters["Shininess"].SetValue(1.9f);
                                effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                                effect.Parameters["View"].SetValue(view);
                                effect.Parameters["Projection"].SetValue(projection);
                            }
                            mesh.Draw();
                        }
                        // Second fan with the same spin. Its translation of -228 on X becomes
                        // -387.6 after the 1.7 scale.
                        fantransform = Matrix.CreateRotationY(MathHelper.ToRadians(90f)) * Matrix.CreateRotationY(MathHelper.ToRadians(fanrotation)) * Matrix.CreateTranslation(new Vector3(-228f, 179.6f, 7f)) * Matrix.CreateScale(1.7f);
                        bones30 = new Matrix[fan.Bones.Count];
                        fan.CopyAbsoluteBoneTransformsTo(bones30);

                        foreach (ModelMesh mesh in fan.Meshes)
                        {
                            foreach (Effect effect in mesh.Effects)
                            {
                                if (!setlights)
                                {
                                    for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                    {
                                        lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                    }
                                }

                                effect.CurrentTechnique = effect.Techniques["fanTechnique1"];
                                Matrix ss =
                                    bones30[mesh.ParentBone.Index] * fantransform;
                                effect.Parameters["World"].SetValue(ss);
                                effect.Parameters["SpecularPower"].SetValue(30f);
                                effect.Parameters["Shininess"].SetValue(1.9f);
                                effect.Parameters["View"].SetValue(view);
                                effect.Parameters["Projection"].SetValue(projection);
                                effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                            }
                            mesh.Draw();
                        }
                    }
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[1] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.LinearWrap;
                    // Textures are unbound and samplers reset before the arcade screen, so nothing
                    // bound for the fans or ceiling carries over.
                    for (int f = 0; f < 16; ++f)
                    {
                        ScreenManager.GraphicsDevice.Textures[f] = null;
                    }
                    Matrix[] bones5 = new Matrix[arcadescreen.Bones.Count];
                    arcadescreen.CopyAbsoluteBoneTransformsTo(bones5);

                    // The arcade screen uses BasicEffect. Default lighting is enabled on the first
                    // upload, while the ambient colour and the matrices are set on every frame.
                    foreach (ModelMesh mesh in arcadescreen.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            if (!setlights)
                            {
                                effect.EnableDefaultLighting();
                            }

                            effect.AmbientLightColor = Color.LightGray.ToVector3();
                            effect.Projection = projection;
                            effect.View = view;
                            effect.World = bones5[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        }
                        mesh.Draw();
                    }
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[1] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.LinearWrap;
                    // The booth is drawn with NonPremultiplied blending, and the blend state
                    // returns to Opaque after it.
                    ScreenManager.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
                    Matrix[] bonesbooth = new Matrix[booth1.Bones.Count];
                    booth1.CopyAbsoluteBoneTransformsTo(bonesbooth);

                    foreach (ModelMesh mesh in booth1.Meshes)
                    {
                        // Each booth mesh's bounding sphere is moved into world space with the
                        // same matrix used to draw it. Meshes whose sphere lies outside viewfr are
                        // skipped entirely.
                        BoundingSphere bounds = mesh.BoundingSphere.Transform(bonesbooth[mesh.ParentBone.Index] * getpubbackgroundmatrix());
                        if (viewfr.Intersects(bounds))
                        {
                            foreach (Effect effect in mesh.Effects)
                            {
                                if (!setlights)
                                {
                                    for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                    {
                                        lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                    }
                                }
                                effect.CurrentTechnique = effect.Techniques["Technique1"];
                                Matrix transformGlobal = bonesbooth[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                                effect.Parameters["World"].SetValue(transformGlobal);
                                effect.Parameters["SpecularPower"].SetValue(40f);
                                effect.Parameters["Shininess"].SetValue(1.9f);
                                effect.Parameters["View"].SetValue(view);
                                effect.Parameters["Projection"].SetValue(projection);
                                effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                                effect.CurrentTechnique.Passes[0].Apply();
                            }
                            mesh.Draw();
                        }
                    }
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
#endregion
                    // The floor is drawn after the opaque room pieces and before the alpha-blended
                    // bottles.
                    drawfloor(false);
                    //winebottles
                    ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    {
                        // Wine bottles use the Technique1glass technique with AlphaBlend. They are
                        // culled per mesh against viewfr in the same way as the booth.
                        Matrix[] bonesss = new Matrix[winebottles.Bones.Count];
                        winebottles.CopyAbsoluteBoneTransformsTo(bonesss);
                        foreach (ModelMesh mesh in winebottles.Meshes)
                        {
                            BoundingSphere bounds = mesh.BoundingSphere.Transform(bonesss[mesh.ParentBone.Index] * getpubbackgroundmatrix());
                            if (viewfr.Intersects(bounds))
                            {
                                foreach (Effect effect in mesh.Effects)
                                {
                                    if (!setlights)
                                    {
                                        for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                        {
                                            lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                        }
                                    }
                                    effect.CurrentTechnique = effect.Techniques["Technique1glass"];
                                    Matrix transformGlobal = bonesss[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                                    effect.Parameters["World"].SetValue(transformGlobal);
                                    effect.Parameters["SpecularPower"].SetValue(30f);
                                    effect.Parameters["Shininess"].SetValue(1.9f);
                                    effect.Parameters["View"].SetValue(view);
                                    effect.Parameters["Projection"].SetValue(projection);
                                    effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                                }
                                mesh.Draw();
                            }
                        }
                    }
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
                    ScreenManager.basicEffect.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

                    Vector3 vd = new Vector3(750, 205f, -630f);
                    // The hour hand turns 720 × hour / 24 degrees, which is 30 degrees per hour.
                    // At hour 15 that is 450 degrees, the same as 90. Hour is an integer, so the
                    // hand jumps once an hour.
                    Matrix scaecl = Matrix.CreateScale(new Vector3(2f, 1.5f, 2f)) * Matrix.CreateRotationY(MathHelper.ToRadians(90)) * Matrix.CreateRotationX(MathHelper.ToRadians(720*(System.DateTime.Now.Hour/24f))) * Matrix.CreateTranslation(vd);
                    ScreenManager.basicEffect.World = scaecl;
                    ScreenManager.basicEffect.View = view;
                    ScreenManager.basicEffect.Projection = projection;
                    Matrix[] bones9 = new Matrix[clockhand.Bones.Count];
                    clockhand.CopyAbsoluteBoneTransformsTo(bones9);

                    foreach (ModelMesh mesh in clockhand.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.DiffuseColor = Color.Black.ToVector3();
                            effect.View = view;
                            effect.Projection = projection;
                            effect.World = bones9[mesh.ParentBone.Index] * scaecl;
                        }
                        mesh.Draw();
                    }
                    // The minute hand turns 6 degrees per whole minute; at minute 45 that is 270
                    // degrees. It reuses the same clockhand bones with a different scale.
                    scaecl = Matrix.CreateScale(new Vector3(1.3f, 1.3f, 1f)) * Matrix.CreateRotationY(MathHelper.ToRadians(90)) * Matrix.CreateRotationX(MathHelper.ToRadians(360 * (System.DateTime.Now.Minute / 60f))) * Matrix.CreateTranslation(vd);
                    ScreenManager.basicEffect.World = scaecl;

                    foreach (ModelMesh mesh in clockhand.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.DiffuseColor = Color.Black.ToVector3();
                            effect.View = view;
                            effect.Projection = projection;
                            effect.World = bones9[mesh.ParentBone.Index] * scaecl;
                        }
                        mesh.Draw();
                    }
                    // The second hand uses the same 6 degrees per unit as the minute hand, but
                    // driven by the current second.
                    scaecl = Matrix.CreateScale(new Vector3(1f, 1.3f, 1f)) * Matrix.CreateRotationY(MathHelper.ToRadians(90)) * Matrix.CreateRotationX(MathHelper.ToRadians(360 * (System.DateTime.Now.Second / 60f))) * Matrix.CreateTranslation(vd);
                    ScreenManager.basicEffect.World = scaecl;

                    foreach (ModelMesh mesh in clockhand.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.DiffuseColor = Color.Black.ToVector3();
                            effect.View = view;
                            effect.Projection = projection;
                            effect.World = bones9[mesh.ParentBone.Index] * scaecl;
                        }
                        mesh.Draw();
                    }

                    // Ambient avatars are optional slots. Null entries are skipped, and the others
                    // are drawn only if their box intersects the view frustum.
                    for (int f = 0; f < ambientavatars.Length; ++f)
                    {
                        if (ambientavatars[f] != null)
                        {
                            if (viewfr.Intersects(ambientavatars[f].mybox))
                            {
                                ambientavatars[f].draw(gameTime, view, projection);
                            }
                        }
                    }
                    for (int f = 0; f < 16; ++f)
                    {
                        ScreenManager.GraphicsDevice.Textures[f] = null;
                        ScreenManager.GraphicsDevice.SamplerStates[f] = SamplerState.LinearWrap;
                    }
                    if (!swappingavatars)
                    {
                        if (playersavatars != null)
                        {
                            for (int h = 0; h < 2; ++h)
                            {
                                if (playersavatars[h] != null)
                                {
                                    // Each of the two player avatars is drawn when the camera has
                                    // Z < 217 or X < -317. It is also drawn during intro pass 1
                                    // once introcameratimer passes 4, or while camera Z < 317. In
                                    // every case its box must also meet the frustum.
                                    if (currentcameraposition.Z < 217f || currentcameraposition.X < -317f || (drawintropass1 && introcameratimer > 4f || drawintropass1 && currentcameraposition.Z < 317f))//includeplayer
                                    {
                                        if (viewfr.Intersects(playersavatars[h].mybox))
                                        {
                                            playersavatars[h].draw(gameTime, view, projection);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //sky
                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullClockwise;
                    // The sky sphere is seen from the inside, so the winding cull is flipped.
                    // DepthRead lets nearer scene geometry hide it without the sky writing any
                    // depth of its own.
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                    ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    SkySphereEffectview.SetValue(view);
                    SkySphereEffectprojection.SetValue(projection);
                    // The sky's shared effect receives this frame's view and projection and is
                    // applied before each mesh applies its own effect pass.
                    SkySphereEffect.CurrentTechnique.Passes[0].Apply();
                    foreach (ModelMesh mesh in SkySphere.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            effect.CurrentTechnique.Passes[0].Apply();
                        }
                        mesh.Draw();
                    }
                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[1] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.LinearWrap;

                    //glasses
                    Matrix[] bonesglasses = new Matrix[glassesmodel.Bones.Count];
                    // Transparent objects are drawn after all opaque geometry, with depth
                    // read-only and alpha blending. They blend over what is already in colorRT and
                    // do not hide things drawn after them.
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                    glassesmodel.CopyAbsoluteBoneTransformsTo(bonesglasses);
                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[1] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.LinearWrap;
                    foreach (ModelMesh mesh in glassesmodel.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            if (!setlights)
                            {
                                for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                {
                                    lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                }
                            }
                            effect.CurrentTechnique = effect.Techniques["Technique1glass"];
                            Matrix transformGlobal = bonesglasses[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                            effect.Parameters["World"].SetValue(transformGlobal);
                            effect.Parameters["SpecularPower"].SetValue(50.01f);
                            effect.Parameters["Shininess"].SetValue(1.1f);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                            effect.Parameters["LightDirection"].SetValue(new Vector3(-1f, -1f, 0f));
                            effect.CurrentTechnique.Passes[0].Apply();
                        }
                        mesh.Draw();
                    }

                    //windows
                    Matrix[] boneswindows = new Matrix[booth1.Bones.Count];
                    // Unlike most meshes here, both window models push the light array on every
                    // frame, not only while setlights is false.
                    windows.CopyAbsoluteBoneTransformsTo(boneswindows);
                    foreach (ModelMesh mesh in windows.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                            {
                                lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                            }
                            effect.CurrentTechnique = effect.Techniques["Technique1"];
                            Matrix transformGlobal = boneswindows[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                            effect.Parameters["World"].SetValue(transformGlobal);
                            effect.Parameters["SpecularPower"].SetValue(3f);
                            effect.Parameters["Shininess"].SetValue(.02f);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                            effect.Parameters["LightDirection"].SetValue(new Vector3(1f, 0f, 0f));
                            effect.CurrentTechnique.Passes[0].Apply();
                        }
                        mesh.Draw();
                    }
                    boneswindows = new Matrix[booth1.Bones.Count];
                    windowssecond.CopyAbsoluteBoneTransformsTo(boneswindows);
                    foreach (ModelMesh mesh in windowssecond.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                            {
                                lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                            }
                            effect.CurrentTechnique = effect.Techniques["Technique1"];
                            Matrix transformGlobal = boneswindows[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                            effect.Parameters["World"].SetValue(transformGlobal);
                            effect.Parameters["SpecularPower"].SetValue(3f);
                            effect.Parameters["Shininess"].SetValue(.02f);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                            effect.Parameters["LightDirection"].SetValue(new Vector3(1f, 0f, 0f));
                            effect.CurrentTechnique.Passes[0].Apply();
                        }
                        mesh.Draw();
                    }

                    //window glass
                    Matrix[] boneswindowglass = new Matrix[glassesmodelwindow.Bones.Count];
                    // Window glass is drawn last among the transparent room pieces, with the same
                    // glass technique and specular values as the glasses. Depth writes are turned
                    // back on after it.
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                    glassesmodelwindow.CopyAbsoluteBoneTransformsTo(boneswindowglass);
                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[1] = SamplerState.LinearWrap;
                    ScreenManager.GraphicsDevice.SamplerStates[2] = SamplerState.LinearWrap;
                    foreach (ModelMesh mesh in glassesmodelwindow.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            if (!setlights)
                            {
                                for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                {
                                    lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                }
                            }
                            effect.CurrentTechnique = effect.Techniques["Technique1glass"];
                            Matrix transformGlobal = boneswindowglass[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                            effect.Parameters["World"].SetValue(transformGlobal);
                            effect.Parameters["SpecularPower"].SetValue(50.01f);
                            effect.Parameters["Shininess"].SetValue(1.1f);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                            effect.Parameters["LightDirection"].SetValue(new Vector3(-1f, -1f, 0f));
                            effect.CurrentTechnique.Passes[0].Apply();
                        }
                        mesh.Draw();
                    }
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // During the first forceplacingwhitetimermax seconds of a networked game,
                    // placingwhite is forced true on each frame. On the first of these frames,
                    // while the timer is still exactly 0 and this machine is the active system,
                    // the ball state is written and sent reliably and in order by the first local
                    // gamer.
                    if (networkSession != null && gamestarted && forceplacingwhitetimer < forceplacingwhitetimermax)
                    {
                        if (forceplacingwhitetimer == 0f && networkSession != null && activesystem)
                        {
                            LocalNetworkGamer gamer = (LocalNetworkGamer)networkSession.LocalGamers[0];
                            if (gamer != null)
                            {

                                this.WriteNetworkPacketballs(packetWriter, gameTime, false);
                                gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                            }
                        }
                        forceplacingwhitetimer += (float)((gameTime.ElapsedGameTime.Milliseconds) / 1000f);
                        placingwhite = true;
                    }

                    // largecheck hides the cue and the aiming guide. This happens in a network
                    // game until multicuehidetimer reaches its maximum, and also while the player
                    // has the ball in hand.
                    bool largecheck = true;
                    if (networkSession != null && multicuehidetimer < multicuehidetimermax)
                    {
                        largecheck = false;
                        multicuehidetimer += (float)((gameTime.ElapsedGameTime.Milliseconds) / 1000f);
                    }
                    if (gotballinhand)
                    {
                        largecheck = false;
                    }
                    // The cue is drawn only when none of these hold: game over, intro pass 1,
                    // placing the white, or balls still moving.
                    if (largecheck && !gameover && !drawintropass1 && !placingwhite && !ballsmoving)
                    {
                        {//draw cue
                            Matrix[] bonesg = new Matrix[poolcue.Bones.Count];
                            poolcue.CopyAbsoluteBoneTransformsTo(bonesg);
                            foreach (ModelMesh mesh in poolcue.Meshes)
                            {
                                foreach (Effect effect in mesh.Effects)
                                {
                                    Matrix transformGlobal = getcuetransforms();

                                    // cuesetlights is set as soon as the first cue effect has
                                    // received the light array. From then on the upload is skipped
                                    // for every cue effect.
                                    if (!cuesetlights)
                                    {
                                        for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                        {
                                            lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                        }
                                        cuesetlights = true;
                                    }

                                    // Per-frame cue values are set on every frame. The technique
                                    // is cueDrawWithNoShadowMap, and the light view-projection and
                                    // light direction are still passed.
                                    effect.Parameters["DepthBias"].SetValue(.00095f);
                                    effect.Parameters["World"].SetValue(transformGlobal);
                                    effect.Parameters["SpecularPower"].SetValue(7.2f);
                                    effect.Parameters["Shininess"].SetValue(1.2f);
                                    effect.Parameters["View"].SetValue(view);
                                    effect.Parameters["Projection"].SetValue(projection);
                                    effect.CurrentTechnique = effect.Techniques["cueDrawWithNoShadowMap"];
                                    effect.Parameters["g_matLightViewProj"].SetValue(splitlightViewProjection);
                                    effect.Parameters["LightDirection"].SetValue(-lightDir);
                                }
                                mesh.Draw();
                            }
                        }
                    }
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // ball.render draws with ballmesh's vertex buffer. That buffer is bound before
                    // each group of ball renders because other meshes are drawn in between.
                    ballmesh.setvertexbuffer(ScreenManager.GraphicsDevice);
                    foreach (poolball ball in balls)
                    {
                        ball.render(false, false, false, false, view, projection, Matrix.Identity);
                    }
                    // The rail direction is taken from startpos and endpos as they stand before
                    // this loop; the loop then resets them to fixed values. With start (-88, -20,
                    // -92) and end (65, -22, -92) the difference is (-153, 2, 0), of length about
                    // 153.01, and it is normalised to point back toward start.
                    Vector3 currentposwithbials = startpos - endpos;
                    float amountofballs = currentposwithbials.Length();
                    currentposwithbials.Normalize();
                    // currentpolltouch is the resting slot for the current potted ball. It starts
                    // at endpos and moves one ball diameter back toward startpos for each ball, so
                    // the first potted ball rests at endpos and the later ones queue up behind it.
                    Vector3 currentpolltouch = endpos;
                    bool earlyanimatedball = false;
                    ballmesh.setvertexbuffer(ScreenManager.GraphicsDevice);
                    foreach (poolball ball in pottedballsballs)
                    {

                        if (ball.insidetable)
                        {
                            // Only one ball still inside the table advances its insidetabletime
                            // per frame, because earlyanimatedball is set by the first one found.
                            // Those balls therefore emerge one at a time. A ball whose time
                            // reaches its maximum leaves the inside-table phase on a later frame.
                            if (!earlyanimatedball)
                            {
                                if (ball.insidetabletime < ball.insidetabletimemax)
                                {
                                    ball.insidetabletime += (float)((gameTime.ElapsedGameTime.Milliseconds) / 1000f);
                                    earlyanimatedball = true;
                                }
                                else
                                {
                                    ball.insidetable = false;
                                }
                            }
                        }
                        else if (!ball.atrackposition)
                        {
                            // A rolling ball moves toward endpos at 45 units per second along the
                            // rail. Its velocity is set to the unit rail direction so that update
                            // can turn the ball while it rolls.
                            startpos = new Vector3(-88f, -20f, -92);
                            endpos = new Vector3(65, -22f, -92);
                            ball.speed = ball.velocity.Length() * .5f;
                            ball.position += -currentposwithbials * 45f * (float)((gameTime.ElapsedGameTime.Milliseconds) / 1000f);
                            ball.update(gameTime);
                            ball.render(false, false, false, false, view, projection, Matrix.Identity);
                            ball.holderpercent = 1f;
                            ball.velocity = -currentposwithbials * 1f;
                            // The ball counts as arrived once it is within 1 unit of its slot's
                            // distance from startpos. The impact sound plays once, because
                            // atrackposition then sends the ball to the resting branch.
                            if (Vector3.Distance(ball.position, startpos) > Vector3.Distance(currentpolltouch, startpos) - 1)
                            {
                                soundBank.PlayCue("ballimpact");
                                ball.atrackposition = true;
                            }
                            // holderpercent is the fraction of the way from startpos to this
                            // ball's slot. For a slot 153 units from start and a ball 76.5 units
                            // along, it is 0.5. The HUD rack further down uses it to place the
                            // ball.
                            float tottakevectorlength2 = Vector3.Distance(currentpolltouch, startpos);
                            float myvectorlength2 = Vector3.Distance(ball.position, startpos);
                            float converttopolarnumber2 = myvectorlength2 / tottakevectorlength2;


                            ball.holderpercent = converttopolarnumber2;
                        }
                        else
                        {
                            // A resting ball is snapped exactly onto its slot with speed 0 and
                            // holderpercent 1.
                            ball.holderpercent = 1f;
                            ball.speed = 0f;

                            ball.position = currentpolltouch;
                            ball.render(false, false, false, false, view, projection, Matrix.Identity);

                        }
                        // The slot is advanced even for balls still inside the table, so every
                        // potted ball keeps its place in the queue whatever phase it is in.
                        currentpolltouch += currentposwithbials * ball.Radius*2f;
                    }
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
                    ScreenManager.basicEffect.Alpha = 1f;
                    ScreenManager.basicEffect.DiffuseColor = Color.Bisque.ToVector3();
                    ScreenManager.basicEffect.World = Matrix.Identity;
                    ScreenManager.basicEffect.View = view;
                    ScreenManager.basicEffect.Projection = projection;
                    ScreenManager.basicEffect.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    // Table glass is drawn additively with depth read only, scaled by 1.9 and
                    // moved by (0, -11, 5.5). It brightens what lies behind it and cannot hide
                    // anything drawn later.
                    Matrix[] bones16T = new Matrix[pooltableglass.Bones.Count];
                    pooltableglass.CopyAbsoluteBoneTransformsTo(bones16T);

                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Additive;
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;


                    foreach (ModelMesh mesh in pooltableglass.Meshes)
                    {

                        foreach (Effect effect in mesh.Effects)
                        {
                            if (!setlights)
                            {
                                for (int lightindex = 0; lightindex < numberoflights; ++lightindex)
                                {
                                    lights[lightindex].UpdateLight(effect.Parameters["lights"].Elements[lightindex]);
                                }
                            }
                            effect.Parameters["World"].SetValue(bones16T[mesh.ParentBone.Index]*Matrix.CreateScale(19f/10f)*Matrix.CreateTranslation(new Vector3(0f,-11f,5.5f)));
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.Parameters["cameraPosition"].SetValue(currentcameraposition);
                            effect.Parameters["SpecularPower"].SetValue(7.2f);
                            effect.Parameters["Shininess"].SetValue(1.2f);
                            mesh.Draw();
                        }
                    }
                    ScreenManager.basicEffect.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // Aiming guide. drawdashcheck means the shot hits a ball first, hosedit means
                    // it reaches a cushion, and hitballindex is the ball that gets hit.
                    bool drawdashcheck = false;
                    bool drawballline = false;
                    actor.CollisionPacket checker2 = default(actor.CollisionPacket);
                    int hitballindex = 0;
                    if (!chipmode)
                    {
                        if (cueball != null)
                        {

                            Vector3 stdist1 = Vector3.Zero;
                            Vector3 tdissitance = Vector3.Zero;
                            Vector3 nomanatedhitpoint = Vector3.Zero;
                            Vector3 normal1;
                            Vector3 normal2;
                            int nomanated2 = 0;

                            // The shot vector is cue direction × power × 5.191, flattened with Y =
                            // 0. On a network machine that is not active, lastsetpower stands in
                            // for live power while the machine waits for balls to stop or while a
                            // holdinga state is set.
                            Vector3 sd = cuedirection * cuepoweramount * 5.191f;
                            if (networkSession != null && !activesystem)
                            {
                                if (waitingtillballsstopmovingtoupdatelastpower || cuesimulationState.holdinga || cuedisplayState.holdinga)
                                {
                                    sd = cuedirection * (lastsetpower) * 5.191f;
                                }
                            }
                            sd.Y = 0f;//no gravity
                            // getfirstballhit fills its out values: l32 is where the cue ball is
                            // when it first touches a ball, stdist1 and normal1 give the object
                            // ball's contact point and path, normal2 gives the cue ball's path
                            // after contact, nomanated2 feeds validshot, and hitballindex
                            // identifies the ball.
                            Vector3 l32 = mycollisionmanager.getfirstballhit(cueball, sd, out stdist1, out tdissitance, out drawdashcheck, out normal1, out normal2, out nomanated2, out hitballindex);//get distination for cue ball
                            Vector3 pocketclosetdist = Vector3.Zero;

                            float lenth = Vector3.Distance(cueball.position, cueball.position + sd);

                            bool hosedit = false;
                            Ray gfcc = new Ray(cueball.position, cuedirection);

                            Vector3 ultimatepockethit = Vector3.Zero;
                            // A swept sphere of the cue ball's radius is cast along the shot
                            // through the octree's triangles. A nonzero nearestDistance is taken
                            // to mean the shot reaches a cushion before it runs out.
                            checker2.m_position = cueball.position;
                            checker2.m_velocity = sd;
                            checker2.m_radius = cueball.Radius;
                            checker2.m_collisionFound = false;
                            checker2.m_collisionTime = 0;
                            checker2.m_collisionPoint = Vector3.Zero;
                            checker2.embedded = false;

                            cueball.myboundingsphere.Center = cueball.position;
                            cueball.myboundingsphere.Radius = cueball.Radius;

                            Vector3 direction22 = checker2.m_velocity;
                            direction22.Normalize();
                            Ray ray242 = new Ray(cueball.position, direction22);
                            this.myoctree.collideswithtrisray(cueball, ref checker2, ray242);

                            if (checker2.nearestDistance != 0)
                            {
                                hosedit = true;
                            }
                            // When both a ball and a cushion are in the shot's path, the nearer
                            // one wins. A cushion nearer than the ball contact drops the ball-hit
                            // guide; otherwise the cushion result is ignored.
                            if (drawdashcheck)
                            {
                                if (hosedit)
                                {
                                    if (checker2.nearestDistance < Vector3.Distance((Vector3)l32, (Vector3)cueball.position))
                                    {
                                        drawdashcheck = false;

                                    }
                                    else
                                    {
                                        hosedit = false;
                                    }
                                }
                            }
                            // heps caps the length of the follow-on guide lines: 400 by default,
                            // then 80, 50 and 20 for trajectory levels 1 to 3. It is 30 when the
                            // current player is on their last ball.
                            float heps = 400;
                            if (trajectorylevel == 1)
                            {
                                heps = 80;
                            }
                            else if (trajectorylevel == 2)
                            {
                                heps = 50;
                            }
                            else if (trajectorylevel == 3)
                            {
                                heps = 20;
                            }
                            float amountofdash = checker2.nearestDistance;

                            // In nine-ball the nominated ball defaults to the lowest-numbered ball
                            // still on the table, unless the player has changed it. The index is
                            // found by matching myballnumber in the balls list.
                            if (currentgametype == gametype.nineball && !changednomanatedball)
                            {
                                for (int nb = 0; nb < balls.Count; nb++)
                                {
                                    poolball lowball = (poolball)balls[nb];
                                    if (lowball.myballnumber == currentlowestballnumber)
                                    {
                                        nomanatedball = nb;
                                        break;
                                    }
                                }
                                nomanatedpoolball = currentlowestball;
                            }
                            if (largecheck && !gameover && gamestarted && !placingwhite && !ballsmoving)
                            {
                                bool onlastball = false;
                                // A player on their last ball is one whose team is set and who has
                                // no balls left. That state shortens the guide and feeds
                                // validshot.
                                if (players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0 && players[playerturn, teamplayersnumber[playerturn]].teamset)
                                {
                                    onlastball = true;
                                }
                                if (onlastball)
                                {
                                    heps = 30f;
                                }
                                ScreenManager.basicEffect.View = view;
                                ScreenManager.basicEffect.Projection = projection;
                                ScreenManager.basicEffect.World = Matrix.Identity;
                                if (!players[playerturn, teamplayersnumber[playerturn]].teamset || players[playerturn, teamplayersnumber[playerturn]].teamset)
                                {
                                    if (drawdashcheck)
                                    {
                                        poolball hitball = (poolball)balls[hitballindex];
                                        // Only a human player on the local or active machine
                                        // changes the nominated ball and pocket from the aim. The
                                        // ball changes only if the hit is a valid shot and the
                                        // player has not chosen one by hand.
                                        if (!players[playerturn, teamplayersnumber[playerturn]].aiplayer)
                                        {
                                            if (networkSession == null || networkSession != null && activesystem)
                                            {
                                                if (!changednomanatedball && validshot(nomanated2, onlastball, hitball.myballnumber))
                                                {
                                                    nomanatedball = hitballindex;
                                                    nomanatedpoolball = (poolball)balls[hitballindex];
                                                }
                                                if (!changednomanatedpocket)
                                                {
                                                    getclosestpocttodirection(normal1, stdist1);
                                                }
                                            }
                                        }
                                        // emr is the part of the shot length used up before
                                        // contact. With contact 60 units along a 200-unit shot,
                                        // emr is 0.3, so both follow-on lines are drawn starting
                                        // from 0.7.
                                        float emr = Vector3.Distance(l32, cueball.position) / lenth;
                                        drawarrowline(l32, l32 + normal2, 1f - emr, 0f, Color.Turquoise, 0f, Vector3.Up, heps);
                                        drawarrowline(cueball.position, l32, 1f, 1f - emr, Color.Turquoise, 0f, Vector3.Up, 300f);
                                        ScreenManager.basicEffect.World = Matrix.Identity;
                                        // The object ball's path is drawn yellow-green when
                                        // validshot accepts the hit and dark red when it does not.
                                        // The same colour goes into basicEffect for the contact
                                        // circle drawn later.
                                        if (validshot(nomanated2, onlastball, hitball.myballnumber))
                                        {
                                            drawarrowline(stdist1, stdist1 + normal1 * 1f, 1f - emr, 0f, Color.YellowGreen, 0f, Vector3.Up, heps);
                                            ScreenManager.basicEffect.DiffuseColor = Color.GreenYellow.ToVector3() * .7f;
                                        }
                                        else
                                        {
                                            ScreenManager.basicEffect.DiffuseColor = Color.Red.ToVector3();
                                            drawarrowline(stdist1, stdist1 + normal1 * 1f, 1f - emr, 0f, Color.DarkRed, 0f, Vector3.Up, heps);
                                        }
                                    }
                                    else if (!hosedit)
                                    {
                                        // With no ball or cushion in reach, a single line of the
                                        // full shot length is drawn from the cue ball.
                                        drawarrowline(cueball.position, cueball.position + sd, .9f, 0f, Color.Turquoise, 0f, Vector3.Up, 300f);
                                        ScreenManager.basicEffect.World = Matrix.Identity;
                                    }
                                    else
                                    {
                                        // Cushion path: the swept test is repeated to get the
                                        // contact point and surface normal. The cue ball centre at
                                        // the cushion is then the contact point pushed out by one
                                        // radius along the normal.
                                        checker2.m_position = cueball.position;
                                        checker2.m_velocity = sd;
                                        checker2.m_radius = cueball.Radius;
                                        checker2.m_collisionFound = false;
                                        checker2.m_collisionTime = 0;
                                        checker2.m_collisionPoint = Vector3.Zero;
                                        checker2.embedded = false;
                                        cueball.myboundingsphere.Center = cueball.position;
                                        cueball.myboundingsphere.Radius = cueball.Radius;
                                        Vector3 direction23 = checker2.m_velocity;
                                        direction23.Normalize();
                                        Ray ray243 = new Ray(cueball.position, direction23);
                                        this.myoctree.collideswithtrisray(cueball, ref checker2, ray243);
                                        if (checker2.m_collisionFound)
                                        {
                                            nomanatedhitpoint = checker2.m_collisionPoint + checker2.m_collisionNormal * checker2.m_radius;
                                        }
                                        ScreenManager.basicEffect.World = Matrix.Identity;
                                        ScreenManager.basicEffect.CurrentTechnique.Passes[0].Apply();
                                        float emr2 = Vector3.Distance(cueball.position, nomanatedhitpoint) / Vector3.Distance(cueball.position, cueball.position + sd);
                                        drawarrowline(cueball.position, nomanatedhitpoint, 1f, 1f - emr2, Color.Turquoise, 0f, Vector3.Up, 400f);
                                        // forcenotdash is the shot length left after the cushion.
                                        // It is measured to the later ball contact if one was
                                        // found, or to the cushion otherwise, and the bounce line
                                        // below is scaled by it.
                                        float forcenotdash = lenth - Vector3.Distance(cueball.position, nomanatedhitpoint);
                                        ultimatepockethit.Normalize();
                                        float bounceamount = 2f;
                                        if (ultimatepockethit.Y > 0.70710677f)
                                        {
                                            bounceamount = 1.18f;
                                        }
                                        float tocushion = Vector3.Distance(cueball.position, nomanatedhitpoint);
                                        float cushiontohit = Vector3.Distance(l32, nomanatedhitpoint);
                                        float totallength = cushiontohit + tocushion;
                                        float shotlength = sd.Length();
                                        if (drawdashcheck)
                                        {
                                            forcenotdash = shotlength - totallength;
                                        }
                                        else
                                        {
                                            forcenotdash = shotlength - Vector3.Distance(cueball.position, nomanatedhitpoint);
                                        }
                                        float bouncepercent = totallength / shotlength;
                                        Vector3 incoming = cuedirection;
                                        // With bounceamount 2 this is a mirror reflection. For
                                        // example, incoming (1, 0, 0) against normal (-1, 0, 0)
                                        // gives 2 × 1 × (-1, 0, 0) + (1, 0, 0) = (-1, 0, 0).
                                        Vector3 reflected = bounceamount * Vector3.Dot(-incoming, checker2.m_collisionNormal) * checker2.m_collisionNormal + incoming;
                                        reflected *= forcenotdash;
                                        reflected.Y = 0f;
                                        ScreenManager.basicEffect.World = Matrix.Identity;
                                        ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullClockwise;
                                        // The real cue ball is briefly moved to the cushion point
                                        // with the reflected velocity so getfirstballhit can
                                        // search from there. Restoring both values straight after
                                        // is required, or the actual ball would jump.
                                        Vector3 savedposition = cueball.position;
                                        Vector3 savedvelocity = cueball.velocity;
                                        cueball.position = nomanatedhitpoint;
                                        cueball.velocity = reflected;
                                        drawdashcheck = false;
                                        l32 = mycollisionmanager.getfirstballhit(cueball, reflected, out stdist1, out tdissitance, out drawdashcheck, out normal1, out normal2, out nomanated2, out hitballindex);
                                        cueball.position = savedposition;
                                        cueball.velocity = savedvelocity;
                                        drawballline = true;
                                        // bouncedpercent is the total path length to the second
                                        // contact, cushion leg included, divided by the full shot
                                        // length. It sets where the later guide segments start.
                                        float bouncedpercent = (Vector3.Distance(l32, nomanatedhitpoint) + tocushion) / lenth;
                                        if (drawdashcheck)
                                        {
                                            drawarrowline(nomanatedhitpoint, l32, 1f - emr2, 1f - bouncedpercent, Color.Turquoise, 0f, Vector3.Up, heps);
                                        }
                                        else
                                        {
                                            drawarrowline(nomanatedhitpoint, nomanatedhitpoint + reflected, 1f - emr2, 0f, Color.Turquoise, 0f, Vector3.Up, heps);
                                        }
                                        ScreenManager.basicEffect.World = Matrix.Identity;
                                        if (drawdashcheck)
                                        {
                                            // A ball hit after the bounce is shown only if it lies
                                            // within heps of the cushion. Its follow-on lines then
                                            // use only the heps length that remains.
                                            float bouncedistance = Vector3.Distance(l32, nomanatedhitpoint);
                                            if (bouncedistance < heps)
                                            {
                                                poolball hitball2 = (poolball)balls[hitballindex];
                                                if (!players[playerturn, teamplayersnumber[playerturn]].aiplayer)
                                                {
                                                    if (!changednomanatedball && validshot(nomanated2, onlastball, hitball2.myballnumber))
                                                    {
                                                        nomanatedball = hitballindex;
                                                        nomanatedpoolball = (poolball)balls[hitballindex];
                                                    }
                                                    if (!changednomanatedpocket)
                                                    {
                                                        getclosestpocttodirection(normal1, stdist1);
                                                    }
                                                }
                                                float remaining = heps - bouncedistance;
                                                drawarrowline(l32, l32 + normal2, 1f - bouncedpercent, 0f, Color.Turquoise, 0f, Vector3.Up, remaining);
                                                if (validshot(nomanated2, onlastball, hitball2.myballnumber))
                                                {
                                                    drawarrowline(stdist1, stdist1 + normal1 * 1f, 1f - bouncedpercent, 0f, Color.YellowGreen, 0f, Vector3.Up, remaining);
                                                    ScreenManager.basicEffect.DiffuseColor = Color.YellowGreen.ToVector3();
                                                }
                                                else
                                                {
                                                    ScreenManager.basicEffect.DiffuseColor = Color.Red.ToVector3();
                                                    drawarrowline(stdist1, stdist1 + normal1 * 1f, 1f - bouncepercent, 0f, Color.DarkRed, 0f, Vector3.Up, remaining);
                                                }
                                            }
                                        }
                                    }
                                }
                                ScreenManager.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
                                ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                                // The contact circle for the hit ball is drawn when it lies within
                                // heps of the cushion, or when no bounce path was used. l32.X is
                                // then mirrored about -153.612: for example, -140 becomes
                                // -167.224.
                                if (drawdashcheck)
                                {
                                    float hitdistance = Vector3.Distance(l32, nomanatedhitpoint);
                                    if (hitdistance < heps || !drawballline)
                                    {
                                        DrawCircleball(l32);
                                    }
                                    float mirrorx = -153.612f;
                                    float offsetx = l32.X - mirrorx;
                                    l32.X = mirrorx - offsetx;
                                }
                                // The cushion hit point gets a turquoise circle as well.
                                ScreenManager.basicEffect.DiffuseColor = Color.Turquoise.ToVector3();
                                DrawCircleball(nomanatedhitpoint);
                                ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                            }
                        }
                    }
                    else
                    {
                        // Chip-shot guide, shown only while the balls are at rest. It traces a
                        // parabola through the air in place of a line along the cloth.
                        if (!ballsmoving)
                        {
                            Vector3 cuedidrectionnointesnity = cuedirection;
                            cuedidrectionnointesnity = cuedirection;
                            cuedidrectionnointesnity.Y = 0f;
                            cuedidrectionnointesnity.Normalize();
                            cuedidrectionnointesnity.Y = 0f;

                            cuedidrectionnointesnity.Normalize();
                            Vector3 cuevector = cuedirection * (cuepoweramount) * 5.4f;
                            Vector3 viewVector = cuedirection;
                            {
                                // This takes away 1.2 times the vertical part of the aim.
                                // Direction (0.8, -0.6, 0) becomes (0.8, 0.12, 0), a downward aim
                                // turns into a small upward launch, and the result is scaled by
                                // power × 5.1.
                                float alpha = 1.2f;
                                Vector3 gravityVector = Vector3.Up;
                                Vector3 vectorRejection = alpha * (Vector3.Dot(-viewVector, gravityVector)) * gravityVector + viewVector;
                                vectorRejection *= (cuepoweramount) * 5.1f;
                                cuevector = vectorRejection;
                            }
                            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

                            float startposx0 = cueball.position.X;
                            float startposy1 = cueball.position.Y;
                            float startposz2 = cueball.position.Z;
                            float xvelo = cuevector.X;
                            float yvelo = cuevector.Y;
                            float zvelo = cuevector.Z;
                            // The flight is stepped in 0.001 s increments for at most 400 steps,
                            // with y = y0 + vy·t + 0.5·g·t². The first step after the start that
                            // falls back to the starting height gives the landing point and time.
                            // With vy = 28, landing is near t = 0.02, after about 20 steps.
                            float gravity = -2800.2f;
                            float time = 0;
                            float lasttime = yvelo / 1150.1f;
                            Vector3 poslast = Vector3.Zero;
                            for (int j = 0; j < 400; j++)
                            {
                                float xpos = startposx0 + xvelo * time;
                                float ypos = startposy1 + yvelo * time + 0.5f * gravity * (float)Math.Pow(time, 2);
                                float zpos = startposz2 + zvelo * time;
                                if (ypos <= cueball.position.Y && j != 0)
                                {
                                    poslast = new Vector3(xpos, ypos, zpos);
                                    lasttime = time;

                                    break;
                                }
                                time += .001f;
                            }
                            time = 0;
                            // The number of arrows is the launch speed × flight time / 11, roughly
                            // one arrow per 11 units of travel. Each arrow sits at a later time on
                            // the same parabola.
                            float amountoftime = cuevector.Length() * lasttime;
                            float lengthbetweentrail = amountoftime / 11f;
                            Vector3 last = cueball.position;
                            for (int i = 0; i < (int)lengthbetweentrail; i++)
                            {

                                float subtimer = lasttime / lengthbetweentrail;
                                time += subtimer;
                                float cuehitpercent = cuehight / 175f;

                                float xy = startposx0 + xvelo * time;
                                float xy2 = startposy1 + yvelo * time + (0.5f * gravity * (float)Math.Pow(time, 2));
                                float xy3 = startposz2 + zvelo * time;

                                Vector3 cueballposition = new Vector3(xy, xy2, xy3);
                                Matrix[] bones7 = new Matrix[arrowmodel.Bones.Count];
                                cuedirection.Normalize();
                                arrowmodel.CopyAbsoluteBoneTransformsTo(bones7);
                                Vector3 hitvectored = Vector3.Normalize(cueballposition - last) * 12f;
                                hitvectored.Normalize();
                                Vector3 directions = cueballposition - last;
                                directions.Normalize();
                                last = cueballposition;
                                {
                                    ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

                                    foreach (ModelMesh mesh in arrowmodel.Meshes)
                                    {

                                        foreach (BasicEffect effect in mesh.Effects)
                                        {

                                            // An orthonormal basis is built from the direction
                                            // between consecutive trail points: side = up ×
                                            // forward and up = forward × side. Each arrow model is
                                            // rotated by it so it points along the flight.
                                            Vector3 arrowside = Vector3.Cross(Vector3.Up, directions);
                                            Vector3.Normalize(ref arrowside, out arrowside);
                                            Vector3 arrowforward = (directions);
                                            Vector3.Normalize(ref arrowforward, out arrowforward);
                                            Vector3 arrowup = Vector3.Cross(arrowforward, arrowside);
                                            Matrix mirrorEffect = new Matrix(
                                                        arrowside.X, arrowside.Y, arrowside.Z, 0.0f,
                                                        arrowup.X, arrowup.Y, arrowup.Z, 0.0f,
                                                        arrowforward.X, arrowforward.Y, arrowforward.Z, 0.0f,
                                                        0f, 0f, 0f, 1f);
                                            Matrix arrowworld = bones7[0] * Matrix.CreateRotationY(MathHelper.ToRadians(90)) * mirrorEffect * Matrix.CreateScale(.23f) * Matrix.CreateTranslation(new Vector3(0, 0, 0)) * Matrix.CreateTranslation(cueballposition);
                                            effect.World = arrowworld;
                                            effect.View = view;
                                            effect.Projection = projection;
                                            // Arrow alpha fades linearly along the trail. With 10
                                            // arrows, the first is opaque and the last has alpha
                                            // 0.1.
                                            effect.Alpha = 1f - ((float)i / (float)lengthbetweentrail);
                                            effect.DiffuseColor = Color.Thistle.ToVector3();
                                        }
                                        mesh.Draw();
                                    }
                                    // The landing circle and a short 23-unit line along the
                                    // flattened cue direction mark where the chip comes down.
                                    ScreenManager.basicEffect.DiffuseColor = Color.Turquoise.ToVector3();
                                    DrawCircleball(poslast);
                                    Vector3 ss = cuedirection;
                                    ss.Y = 0f;
                                    ss.Normalize();
                                    drawarrowline(poslast, poslast + ss * 23f, .3f, 0, Color.Turquoise, 0f, Vector3.Up, 300);
                                }
                            }
                        }
                    }

                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    Vector3 m = cueball.position + cuedirection * 900f;
                    showaistuff = false;
                    // When the condition holds, each valid AI shot gets a circle at its target
                    // point and a line from its pocket to that point. The line colour runs from
                    // red to green with the absolute dot value.
                    if (showaistuff && players[playerturn, teamplayersnumber[playerturn]].aiplayer && players[playerturn, teamplayersnumber[playerturn]].myai != null)
                    {
                        for (int shotindex = 0; shotindex < players[playerturn, teamplayersnumber[playerturn]].myai.allvalidshots.Count; ++shotindex)
                        {
                            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullClockwise;
                            ScreenManager.basicEffect.DiffuseColor = Color.Turquoise.ToVector3();

                            DrawCircleball(players[playerturn, teamplayersnumber[playerturn]].myai.allvalidshots[shotindex].targetpoint);



                            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                            ScreenManager.basicEffect.DiffuseColor = Color.Lerp(Color.Red, Color.Green, (float)(Math.Abs(players[playerturn, teamplayersnumber[playerturn]].myai.allvalidshots[shotindex].dot))).ToVector3();
                            ScreenManager.basicEffect.World = Matrix.Identity;
                            foreach (EffectPass pass in ScreenManager.basicEffect.CurrentTechnique.Passes)
                            {
                                pass.Apply();
                                drawline(players[playerturn, teamplayersnumber[playerturn]].myai.allvalidshots[shotindex].pocket, players[playerturn, teamplayersnumber[playerturn]].myai.allvalidshots[shotindex].targetpoint);
                            }
                        }
                    }
                }
                if (!onbreak)
                {
                    // In nine-ball the lowest ball gets an outline while the balls are at rest and
                    // it is still in play.
                    if (currentgametype == gametype.nineball && !ballsmoving && !currentlowestball.dead)
                    {
                        drawoutline(currentlowestball.position, gameTime);
                    }
                    if (callshotsmode != 0)
                    {
                        // Call-shot markers appear in mode 2, or in mode 1 once the team is on its
                        // last ball. They need a nominated pocket and balls at rest, and the ball
                        // marker also needs a valid index.
                        if (teamonlastball && callshotsmode == 1 || callshotsmode == 2)
                        {
                            if (nomanatepocket && !ballsmoving)
                            {
                                drawnomanatedpocket(gameTime);
                                if (nomanatedpoolball != null && nomanatedball < balls.Count)
                                {
                                    drawnomanatedball(gameTime);
                                }
                            }
                        }
                    }
                }
                ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                // The depth-of-field focus targets 60 and 3003 in camera mode 1 during a live
                // game, and 100 and 7003 otherwise.
                if (cameramode == 1 && !gameover && gamestarted)
                {
                    wantedfocalDistance = 60f;
                    wantedfocalWidth = 3003f;
                }
                else
                {
                    wantedfocalDistance = 100f;
                    wantedfocalWidth = 7003f;
                }
                if (focalDistance != wantedfocalDistance)
                {
                    // SmoothStep clamps its amount to 0..1 and eases it as x²(3 - 2x). At 16 ms a
                    // frame the amount 0.064 becomes about 0.0118, so focus closes roughly 1.2% of
                    // the gap each frame.
                    focalDistance = MathHelper.SmoothStep(focalDistance, wantedfocalDistance, 4f * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                if (focalWidth != wantedfocalWidth)
                {
                    focalWidth = MathHelper.SmoothStep(focalWidth, wantedfocalWidth, 4f * gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                // From here on, light and material parameters are not uploaded again until a
                // device reset clears setlights.
                setlights = true;

                //buttonsandhud
                ScreenManager.GraphicsDevice.SetRenderTarget(null);
                // The remaining drawing goes to the back buffer. Bloom begins capturing here, when
                // present, so the scene copy below is included in it.
                if (Program.gamesbloom != null)
                {
                    Program.gamesbloom.BeginDraw();
                }
                // With no depth-of-field type, colorRT is copied across as it is. Otherwise the
                // post processor blurs it using depthRT, farclip and the focus values above.
                if ((int)dofType == 0)
                {
                    spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque
                  , SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise);
                    spriteBatch.Draw(colorRT, Vector2.Zero, Color.White);
                    spriteBatch.End();
                }
                else
                {
                    postProcessor.DOF(colorRT, null, depthRT, farclip, dofType,focalDistance,focalWidth);
                }
                // dofType is chosen after it has been used, so a change to the depth-of-field
                // option takes effect on the next frame.
                if (NormalMappingEffectGame.depthoffield)
                {
                    dofType = DOFType.DiscBlur;
                }
                else
                {
                    dofType = DOFType.None;
                }
                if (Program.gamesbloom != null)
                {
                    Program.gamesbloom.Settings = new BloomSettings("Oblarel",0.6f,1.2f,1f,1f,1.9f,1.2f);
                    Program.gamesbloom.Draw(gameTime);
                }

                // Game-over text appears once the ball holder height has reached 0 and the show
                // timer has passed its maximum, or while it is still fading. Online, the versus
                // panel stays unless only one player is left and its fade has run out.
                if (ballholderhight <= 0f)
                {
                    if (gameovershowtimer > gameovershowtimermax || gameoverfade > 0)
                    {
                        this.drawgameovertext(gameTime);
                        if (networkSession != null)
                        {
                            if (!onlyonplayerleft)
                            {
                                this.rematchfadeout = false;
                            }
                            else
                            {
                                this.rematchfadeout = true;
                            }
                            if (!this.rematchfadeout || rematchfade > 0)
                            {
                                this.drawvsticks(gameTime);
                            }
                        }
                    }
                    else
                    {
                        gameoverfade = 0;
                    }
                }
                // Tournament end text is drawn only when no game-over fade is in progress.
                if (gameoverfade == 0)
                {
                    if (!tornyfadeout || tornyfade > 0)
                    {
                        this.drawtornyendtext(gameTime);
                    }
                }
                {//game start
                    // After a game ends, AI games rack up again at once. Other games count up the
                    // show timer, and once gameovertimer passes its maximum the second round's
                    // intro is started, with its fade-in set to 1.
                    if (ballholderhight <= 0f && gameover)
                    {
                        poolgameinfostorage asfsdg = (poolgameinfostorage)Program.currentgameinfostorage;
                        if (asfsdg.poolaigame || (covered && networkSession == null && asfsdg.poolaigame))
                        {

                            quickrackup();
                        }
                        else
                        {
                            gameovershowtimer += (float)((gameTime.ElapsedGameTime.Milliseconds) / 1000f);
                            if (!startedgameoverpass)
                            {
                                gameovertimer += (float)((gameTime.ElapsedGameTime.Milliseconds) / 1000f);
                                if (gameovertimer > gameovertimermax)//trigger the 2nd round
                                {

                                    this.gameoverfade = 0f;
                                    gameoverfadeout = false;
                                    startedgameoverpass = true;
                                    introfadeintime = 1f;
                                    drawintropass1 = true;
                                    lerpintoofintrocamera = true;

                                }
                            }
                        }
                    }
                }
                float fadeamount;
                // The round text fades in while leftrighttimer is above 2.5 and fades out below
                // it.
                if (leftrighttimer > 0f)
                {
                    if (leftrighttimer > 2.5f)
                    {
                        roundfadeout = false;
                    }
                    else
                    {
                        roundfadeout = true;
                    }
                    this.drawroundtext(gameTime);
                }
                {
                    if (this.introfadeintime < this.introfadeintmax)
                    {


                        // The intro fade darkens less as time passes: after 0.25 of a 1-second
                        // fade-in, fadeamount is 0.75.
                        fadeamount = 1f - (this.introfadeintime / this.introfadeintmax);
                        this.drawfade(fadeamount);
                    }
                    else if (drawintropass1 && !drawlongintropass && leftrighttimer <= 0f)
                    {

                        this.drawvrsestext(gameTime);
                    }

                    // Help and placement overlays appear only when the screen is uncovered and no
                    // intro is running. The two-ball-type picker takes priority over them.
                    if (!covered && !drawlongintropass && !drawintropass1)
                    {
                        if (twoballetypespotted || twoballsmenufade > 0)
                        {
                            drawtwoballselect(gameTime);
                        }
                        else if (Guide.IsTrialMode)
                        {
                            // In trial mode, the help panels are shown to human players, or while
                            // a help panel is still set. Each panel fades in while the player can
                            // shoot and fades out once the balls move.
                            if (!players[playerturn, (teamplayersnumber[playerturn])].aiplayer || helpdisplay > 0)
                            {
                                if (!shownplacingwhitecontrolls || drawplacingwhitecontrolsthisturn)
                                {

                                    if (placingwhite && !drawcontroilscreen)
                                    {
                                        drawplacingwhitecontrolsthisturn = true;
                                        placingwhitefadeout = false;

                                        drawbrakecontroles(gameTime);
                                    }
                                    else if (placingwhitefade > 0)
                                    {
                                        placingwhitefadeout = true;
                                        drawbrakecontroles(gameTime);
                                    }
                                    if (drawcontroilscreen)
                                    {
                                        placingwhitefadeout = true;
                                    }
                                }
                                else
                                {
                                    drawplacingwhitecontrolsthisturn = false;
                                }
                                if (helpdisplay == 0)
                                {
                                    helpaddedthisturn = true;
                                }

                                if (placingwhitefade <= 0 && !placingwhite)
                                {
                                    if (!ballsmoving)
                                    {
                                        if (helpaddedthisturn)
                                        {
                                            if (helpdisplay == 0)
                                            {
                                                basicfadeout = false;
                                                drawbasiccontrol(gameTime);
                                                startedhelp = true;
                                            }
                                            else if (helpdisplay == 1)
                                            {
                                                camerafadeout = false;
                                                drawcameracontrol(gameTime);
                                            }
                                            else if (helpdisplay == 2)
                                            {
                                                fullfadeout = false;
                                                drawfullcontrol(gameTime);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        helpaddedthisturn = false;
                                        if (helpdisplay == 0)
                                        {
                                            basicfadeout = true;
                                            drawbasiccontrol(gameTime);
                                        }
                                        else if (helpdisplay == 1)
                                        {
                                            camerafadeout = true;
                                            drawcameracontrol(gameTime);
                                        }
                                        else if (helpdisplay == 2)
                                        {
                                            fullfadeout = true;
                                            drawfullcontrol(gameTime);
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Outside trial mode, ball-in-hand or cue-ball placement controls are
                            // shown while active and keep drawing until their fade has run out.
                            if (gotballinhand || (ballinhandfade > 0))
                            {
                                this.drawballinhand(gameTime);
                            }
                            else if (placingwhite || (placingwhitefade > 0))
                            {
                                drawplacingwhitecontrolsthisturn = true;
                                if (placingwhite)
                                {
                                    placingwhitefadeout = false;
                                }
                                else
                                {
                                    placingwhitefadeout = true;
                                }
                                drawbrakecontroles(gameTime);
                            }
                        }

                    }
                    if (drawcontroilscreen)
                    {
                        this.drawcontrolscreen(gameTime);
                    }
                    // During the long intro, the round text is shown after 3 seconds and starts
                    // fading out at 9.
                    if ((drawlongintropass && longintropasstimer > 3f))
                    {
                        if (longintropasstimer < 9)
                        {
                            roundfadeout = false;
                        }
                        else
                        {
                            roundfadeout = true;
                        }
                        this.drawroundtext(gameTime);
                    }

                    if ((storedlastcameramode&&!covered) || (drawcancalcamfade > 0 && !covered))
                    {
                        this.drawcancleaicam(gameTime);
                    }
                    if (players != null)
                    {
                        drawplayershud(0);
                    }
                    // The reconnect-controller prompt shows when the screen has focus and is
                    // uncovered, or while the control screen is up.
                    if ((!otherScreenHasFocus && !covered) || drawcontroilscreen)
                    {
                        if (disconnectedcontroller || connectcontrollerfade > 0)
                            drawreconnectcontroller(gameTime);
                    }

                    drawgamedatils();
                    // In a live networked game the shot timer is shown while the balls are at
                    // rest, while its fade is running, or during cue-ball placement.
                    if (networkSession != null && gamestarted && !gameover)
                    {
                        if (!ballsmoving || stopwatchfade > 0f || placingwhite)
                        {
                            drawmultiplayertimer(gameTime);
                        }
                    }
                    if (!covered && !drawintropass1 && !drawlongintropass)
                    {
                        drawslidingnumbers();
                    }
                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;

                    // The HUD rack of potted balls is drawn as 3D balls under an orthographic
                    // projection of a quarter of the viewport size; a 1280×720 viewport gives
                    // 320×180 units. This projection stays in place until it is rebuilt at the
                    // start of the next frame.
                    projection = Matrix.CreateOrthographic((ScreenManager.GraphicsDevice.Viewport.Width / 4), ScreenManager.GraphicsDevice.Viewport.Height / 4, 1f, 300f);
                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullClockwise;
                    // The HUD camera height follows the ball holder. With a holder height of 20
                    // and hudcornor.Y of 40, it sits at 101.9 - 60 × 0.251 = 86.84; widescreen
                    // starts from 95.8.
                    float buttonpositionscale = 101.9f - (ballholderhight + this.hudcornor.Y) * .251f;
                    if (Program.widescreen)
                    {
                        buttonpositionscale = 95.8f - (ballholderhight + this.hudcornor.Y) * .251f;
                    }
                    // The scene view is kept in hh3 and restored once the HUD balls are drawn.
                    Matrix hh3 = view;
                    view = Matrix.CreateLookAt(new Vector3(-60, buttonpositionscale, -200), new Vector3(0, buttonpositionscale, 0), Vector3.Up);
                    Vector3 hiddenhighvec = new Vector3(-75.5f, 0, 0f);
                    Vector3 regularhighvec = new Vector3(76.5f, 0, 0f);

                    ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
                    // lightDir is rebuilt from the HUD view so the rack balls are lit from in
                    // front. The field keeps this value, which the table and cue draws read on the
                    // next frame.
                    lightDir = -Matrix.Transpose(view).Forward * 70 + Matrix.Transpose(view).Up * 42 + -Matrix.Transpose(view).Right * -22;
                    lightDir.Normalize();
                    // The HUD code swaps cameraposition for the HUD camera. It is restored after
                    // the rack only when the screen is not covered.
                    Vector3 realscampost = cameraposition;
                    cameraposition = new Vector3(-60, buttonpositionscale, -200);
                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    foreach (poolball ball in pottedballsballs)
                    {
                        float ballscale = 1f;
                        if (ball.insidetable)
                        {
                            ballscale = ball.insidetabletime / ball.insidetabletimemax;
                        }
                        Vector3 df = ball.position;
                        // Each ball is moved onto the HUD rail for drawing. For a first slot at
                        // 76.5 and holderpercent 0.5, Lerp(-75.5, 76.5, 0.5) gives X = 0.5, so the
                        // ball slides in as it rolls along the table rail.
                        ball.position = Vector3.Lerp(hiddenhighvec, regularhighvec, ball.holderpercent);
                        shadoweffect.Parameters["View"].SetValue(view);
                        shadoweffect.Parameters["Projection"].SetValue(projection);
                        shadoweffect.Parameters["World"].SetValue(Matrix.Identity * Matrix.CreateScale(ballscale));
                        ball.scale = ballscale;
                        ball.update(gameTime);
                        ballmesh.setvertexbuffer(ScreenManager.GraphicsDevice);
                        // Rack balls are drawn only while the HUD is visible and the holder is
                        // raised, but position and scale are updated either way.
                        if (hudfadeamount > 0f && ballholderhight > 0f)
                        {
                            ball.render(false, false, false, false, view, projection, Matrix.Identity);
                        }
                        // The ball's real position is put back and update runs again, so the
                        // table-rail animation next frame starts from its true place.
                        ball.position = df;
                        ball.update(gameTime);
                        // Each following ball's slot on the HUD rail is one diameter further left,
                        // matching the queue on the table rail.
                        regularhighvec -= new Vector3(ball.Radius * 2, 0f, 0f);

                    }
                    if (!covered)
                    {
                        cameraposition = realscampost;
                    }
                    screencolor = Color.Turquoise;
                    // The scene view is restored here, while the projection stays orthographic
                    // until the next frame rebuilds it.
                    view = hh3;
                    base.Draw(gameTime);
                    // During screen transitions the whole frame is faded toward black by 255 minus
                    // TransitionAlpha.
                    if ((this.screenState == ScreenState.TransitionOn || screenState == ScreenState.TransitionOff))
                    {
                        ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
                    }
                }
            }
        }
    }
}
