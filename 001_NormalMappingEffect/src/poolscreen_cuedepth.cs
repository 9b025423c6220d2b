/*
 * Holds part of the pool screen: it places the cue, draws aiming arrows, tests rays against
 * triangles, renders the scene into a depth target and resets state for a new game.
 * getcuetransforms turns the shared cue fields (tilt, rotation, power, shove) into a world matrix
 * and also writes cuedirection; renderdepth calls it for each cue effect while the cue is shown.
 * renderdepth draws balls, cue, table and pub scenery with each effect switched to
 * depthTechnique1, then sets the device back to the back buffer. validshot and
 * getclosestpocttodirection read player and pocket state. startnewgame resets turn flags and ends
 * by setting placingwhite, and renderdepth skips the cue while that flag is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using HexyTrench;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        /// <summary>
        /// Builds the cue's world matrix around the cue ball and returns Identity when there is no
        /// cue ball. It also writes back into cuehight, hightbonus, cuepoweramount and
        /// cuedirection, so each call changes screen state as well as returning a matrix.
        /// </summary>
        public Matrix getcuetransforms()
        {
            if (cueball != null)
            {
                // The cue's tilt has a floor of 100 degrees, and the clamped value is stored in
                // the field.
                if (cuehight < 100f)
                {
                    cuehight = 100f;
                }
                // hightbonus is rebuilt from zero on every call and ends up as the largest lift
                // asked for by any of the edge checks below.
                hightbonus = 0f;
                Vector3 baller;
                float angle;
                float dist;
                // Past a Z threshold the cue gets extra lift. The Z checks are if/else-if, so only
                // one Z side applies. The two X checks are independent, so at a corner one Z edge
                // and one X edge can both compete for the bonus.
                if (cueball.position.Z > 72f)
                {
                    // Horizontal unit vector of the cue heading from cuerotation. Its dot product
                    // with the axis below measures how far the cue points along that axis, and
                    // only positive values add lift.
                    baller = Vector3.Transform(new Vector3(-10, 0, 0), Matrix.CreateRotationY(cuerotation));
                    baller.Normalize();
                    Vector3 tablenormal = new Vector3(1, 0, 0);
                    angle = Vector3.Dot(baller, tablenormal);
                    // dist grows by 1 for every 15 units past the threshold. Example: Z = 87 gives
                    // dist 1, and angle 1 then gives a 30 degree bonus. Z = 79.5 with angle 0.5
                    // gives 30 * 0.5 * 0.5 = 7.5.
                    dist = (cueball.position.Z - 72f) / 15;
                    if (angle > 0 && hightbonus < 30 * angle * dist)
                    {
                        hightbonus = 30 * angle * dist;
                    }
                }
                else if (cueball.position.Z < -72f)
                {
                    baller = Vector3.Transform(new Vector3(-10, 0, 0), Matrix.CreateRotationY(cuerotation));
                    baller.Normalize();
                    Vector3 tablenormal = new Vector3(-1, 0, 0);
                    angle = Vector3.Dot(baller, tablenormal);
                    // Mirror of the case above: dividing by -15 keeps dist positive, so Z = -87
                    // gives 1.
                    dist = (cueball.position.Z - -72f) / -15;
                    if (angle > 0 && hightbonus < 30 * angle * dist)
                    {
                        hightbonus = 30 * angle * dist;
                    }
                }

                if (cueball.position.X > 140f)
                {
                    baller = Vector3.Transform(new Vector3(-10, 0, 0), Matrix.CreateRotationY(cuerotation));
                    baller.Normalize();
                    Vector3 tablenormal = new Vector3(0, 0, -1);
                    angle = Vector3.Dot(baller, tablenormal);
                    // Same scheme along X past 140, again 1 per 15 units.
                    dist = (cueball.position.X - 140f) / 15;
                    if (angle > 0 && hightbonus < 30 * angle * dist)
                    {
                        hightbonus = 30 * angle * dist;
                    }
                }
                // The near X edge has its own threshold of -133 and a 16-unit range that ends at
                // -149.
                float nearedge = -133f;
                if (cueball.position.X < nearedge)
                {
                    baller = Vector3.Transform(new Vector3(-10, 0, 0), Matrix.CreateRotationY(cuerotation));
                    baller.Normalize();
                    Vector3 tablenormal = new Vector3(0, 0, 1);
                    angle = Vector3.Dot(baller, tablenormal);
                    // The denominator is -149 - (-133) = -16, so X = -149 gives dist 1 and X =
                    // -141 gives 0.5.
                    dist = (cueball.position.X - nearedge) / (-149f-nearedge);
                    if (angle > 0 && hightbonus < 30 * angle * dist)
                    {
                        hightbonus = 30 * angle * dist;
                    }
                }

                // Power has a floor of 2, written back to the field, so the cue always sits at
                // least 2/maxpower of its full pullback away.
                if (cuepoweramount < 2)
                {
                    cuepoweramount = 2;
                }
                // Fraction of full power. It moves the cue back by up to 10 units (pullback * 100
                // * 0.1).
                float pullback = cuepoweramount / maxpower;
                Vector3 direction = new Vector3(0, 10, 0);
                // cuedirection uses cuehight without hightbonus. The lift near cushions therefore
                // changes only how the cue is drawn, not the stored direction.
                direction = Vector3.Transform(direction, Matrix.CreateRotationX(MathHelper.ToRadians(cuehight)) * Matrix.CreateRotationY(cuerotation));
                direction.Normalize();
                // cueball.position - cueball.position is zero, so this stores direction as it is.
                cuedirection = cueball.position - cueball.position + direction;
                // Applied in row-vector order: scale the model to 0.2, slide it 30 units down its
                // own Y axis plus pullback * 10 minus shuveamount, tilt by cuehight + hightbonus,
                // turn by cuerotation, then move to the ball. Example: full power with shuveamount
                // 0 puts the cue 40 units from the ball centre along its axis.
                Matrix returnmatrix = Matrix.CreateScale(0.2f) *
                    Matrix.CreateTranslation(new Vector3(0, -30, 0)) *
                    Matrix.CreateTranslation(new Vector3(0, -pullback*100*0.1f+shuveamount, 0)) *
                   Matrix.CreateRotationX(MathHelper.ToRadians(cuehight + hightbonus)) *
                    Matrix.CreateRotationY(cuerotation) *
                    Matrix.CreateTranslation(cueball.position);

                cuedirection.Normalize();
                return returnmatrix;
            }
            // With no cue ball the caller still receives a valid matrix.
            return Matrix.Identity;
        }
        /// <summary>
        /// Draws a dotted trail of arrow models every 10 units from linestartpoint toward
        /// lineendpoint. Alpha fades from startalpha to endalpha, and the path can curve when
        /// spinamount is positive. The trail stops early at the table bounds or past maxdistance.
        /// </summary>
        void drawarrowline(Vector3 linestartpoint, Vector3 lineendpoint,
            float startalpha, float endalpha, Color linecolor, 
            float spinamount, Vector3 spinaxis, float maxdistance)
        {
            // Bone transforms are copied fresh on each call, and only bone 0 is used to place the
            // arrows.
            Matrix[] arrowboneTransforms = new Matrix[arrowmodel.Bones.Count];
            cuedirection.Normalize();
            arrowmodel.CopyAbsoluteBoneTransformsTo(arrowboneTransforms);
            // If start and end coincide, this direction is not a number, but totalsteps is then 0
            // and nothing is drawn.
            Vector3 direction = Vector3.Normalize(lineendpoint - linestartpoint);

            float distance = 0;
            // The first arrow sits one step (10 units) past the start, not on it.
            Vector3 pos=linestartpoint;
            int step = 10;
            pos += direction * step;
            distance+=step;
            float totaldist = Vector3.Distance(linestartpoint, lineendpoint);
           
            // The count is truncated: a 95-unit line gives 9 steps, with arrows at 10, 20 ... 90
            // units. A line shorter than 10 units draws nothing.
            int totalsteps = (int)(totaldist / step);
            // Alpha blending has to be on for the per-arrow Alpha fade to show.
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            for (int i = 0; i < totalsteps; i++)
            {
                    foreach (ModelMesh mesh in arrowmodel.Meshes)
                    {
                        foreach (BasicEffect eff in mesh.Effects)
                        {
                            // Builds a basis with Forward along the travel direction and Up as
                            // world up. Forward is then re-derived from Up and Right so the basis
                            // stays orthogonal even when direction has a Y part.
                            Matrix objectWorldMatrix = Matrix.Identity;
                            objectWorldMatrix.Forward = direction;
                            objectWorldMatrix.Up = Vector3.Up;
                            objectWorldMatrix.Right = -Vector3.Cross(objectWorldMatrix.Forward, objectWorldMatrix.Up);
                            objectWorldMatrix.Right.Normalize();
                            objectWorldMatrix.Forward = Vector3.Cross(objectWorldMatrix.Up, objectWorldMatrix.Right);
                            objectWorldMatrix.Forward = Vector3.Normalize(objectWorldMatrix.Forward);
                            // The basis becomes a quaternion, which is turned back into a rotation
                            // matrix below.
                            Quaternion quat = Quaternion.CreateFromRotationMatrix(objectWorldMatrix);

                            // Applied in order: bone 0, a fixed 90-degree turn about Y, the
                            // heading, scale 0.23, a 2-unit drop, then the current position.
                            Matrix arrowmatrix =arrowboneTransforms[0] *Matrix.CreateRotationY(MathHelper.ToRadians(90)) *
                                 Matrix.CreateFromQuaternion(quat) *
                                Matrix.CreateScale(0.23f) *Matrix.CreateTranslation(new Vector3(0,-2,0))*Matrix.CreateTranslation(pos);
                            eff.World = arrowmatrix;
                            eff.View = view;
                            eff.Projection = projection;
                            // Alpha changes linearly with the step. Example: startalpha 1,
                            // endalpha 0 and 9 steps give the fifth arrow (i = 4) about 0.56.
                            eff.Alpha = MathHelper.Lerp(startalpha, endalpha, (float)i / (float)totalsteps);
                            eff.DiffuseColor = linecolor.ToVector3();
                            eff.CurrentTechnique.Passes[0].Apply();
                        }
                      
                        mesh.Draw();
                        
                    }
                    
                // ratio is 0 on the first arrow, so the first bend is zero. Later bends grow
                // toward spinamount * 15 radians per step.
                float ratio = (float)i / totalsteps;
                pos += direction * step;
                distance += step;
                // Bounds are checked only after drawing, so the first arrow is drawn even if it
                // lies outside. The trail ends once the next position leaves X in [-165, 165] or Z
                // in [-97, 97].
                if (pos.X > 165)
                {
                    break;
                }
                if (pos.Z > 97)
                {
                    break;
                }
                if (pos.Z < -97)
                    break;
                if (pos.X < -165)
                    break;
                // distance counts steps from the start, including the first one, so arrows stop
                // once the trail would pass maxdistance.
                if (distance > maxdistance)
                {
                    break;
                }
                // Only positive spin bends the path, turning it about Y by spinamount * 15 * ratio
                // radians. Example: spinamount 0.01 at ratio 0.5 turns that step by 0.075 radians.
                // Zero or negative spin is set to 0, and the path stays straight.
                if (spinamount > 0.0001f)
                {
                    direction = Vector3.Transform(direction,Matrix.CreateRotationY(spinamount * 15 * ratio));
                }
                else
                {
                    spinamount = 0f;
                }
            }
        }
        /// <summary>
        /// Ray/triangle test in the Möller–Trumbore form. On success, t is the distance along
        /// rayDirection in multiples of its length, and u and v are the barycentric weights of
        /// vert1 and vert2. All outputs start at 0, and on a false return u and v may hold partial
        /// values.
        /// </summary>
        bool RayTriangleIntersect(
        Vector3 rayOrigin,
        Vector3 rayDirection,
        Vector3 vert0, Vector3 vert1, Vector3 vert2,
        out float t, out float u, out float v)
        {
            t = 0;
            u = 0;
            v = 0;
            Vector3 edge1;
            Vector3 edge2;
            Vector3 tvec;
            Vector3 pvec;
            Vector3 qvec;
            float det;
            float inv_det;

            edge1 = vert1 - vert0;
            edge2 = vert2 - vert0;

           pvec = Vector3.Cross(rayDirection, edge2);


            // The sign of det shows which side of the triangle's winding the ray approaches from.
            det = Vector3.Dot(edge1, pvec);



            // Only det below -0.00001 passes, so the test is one-sided. Triangles whose winding
            // gives a positive det, and rays nearly parallel to the plane, are rejected.
            if (det > (0 - 0.00001))
            {
                return false;
            }
      
            inv_det = (1.0f / det);

            tvec = rayOrigin - vert0;

            u = Vector3.Dot(tvec, pvec) * inv_det;
            // u and v accept a 0.0001 margin outside the triangle, so a ray that lands exactly on
            // an edge still counts.
            if (u < (0 - 0.0001) || u > (1 + 0.0001))
            {
                return false;
            }

            qvec = Vector3.Cross(tvec, edge1);

            v = Vector3.Dot(rayDirection, qvec) * inv_det;
            if (v < (0 - 0.0001) || (u + v) > (1 + 0.0001))
            {
                return false;
            }

            // t must be positive, so hits behind the origin or exactly at it return false. The hit
            // point is rayOrigin + t * rayDirection.
            t = Vector3.Dot(edge2, qvec) * inv_det;
            if (t <= 0)
                return false;
            return true;
        }
        /// <summary>
        /// Returns the world matrix shared by the booth, floor, ceiling, glasses, bottles and
        /// windows in the depth pass.
        /// </summary>
        Matrix getpubbackgroundmatrix()
        {
            return pubbackgroundmatrix;
        }
        /// <summary>
        /// Draws the scene into depthRT with each effect set to depthTechnique1, then sets the
        /// render target back to null (the back buffer). The rt2D argument is returned as given;
        /// the drawing itself goes into depthRT.
        /// </summary>
        public Texture2D renderdepth(RenderTarget2D rt2D)
        {
            // Far-clip distance that is passed to the glasses effects as g_fCameraFarClip.
            float furthestdistance = 2200f;
            ScreenManager.GraphicsDevice.SetRenderTarget(depthRT);
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
            // This second assignment replaces the Opaque one, so the balls draw with
            // depthbufferstate.
            ScreenManager.GraphicsDevice.BlendState = depthbufferstate;
            // Black is the value left wherever nothing is drawn.
            ScreenManager.GraphicsDevice.Clear(Color.Black);
            // The shared ball mesh buffer is bound once, before every ball renders.
            ballmesh.setvertexbuffer(ScreenManager.GraphicsDevice);
            foreach (poolball curball in balls)
            {

                curball.render(false, true, false, false, view, projection, Matrix.Identity);
            }

            // Clears all 16 texture slots with point-clamp samplers. The next loop then replaces
            // every sampler with linear-wrap, so after both loops every slot is empty and uses
            // linear-wrap sampling.
            for (int i = 0; i < 16; i++)
            {
                ScreenManager.GraphicsDevice.Textures[i] = null;
                ScreenManager.GraphicsDevice.SamplerStates[i] = SamplerState.PointClamp;
            }

            for (int i = 0; i < 16; i++)
            {
                ScreenManager.GraphicsDevice.SamplerStates[i] = SamplerState.LinearWrap;
            }

            // Restores opaque blending and the default depth test before the models are drawn.
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            ScreenManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;

            // The cue is drawn only while aiming: not in intro pass 1, not while the white is
            // being placed and not while balls move.
            if (!drawintropass1 && !placingwhite && !ballsmoving)
            {
                Matrix[] cueboneTransforms = new Matrix[poolcue.Bones.Count];
                poolcue.CopyAbsoluteBoneTransformsTo(cueboneTransforms);
                foreach (ModelMesh mesh in poolcue.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        // Called once per effect, and each call reapplies the clamps and writes
                        // inside getcuetransforms.
                        Matrix wormatrix = getcuetransforms();
                        eff.Parameters["World"].SetValue(wormatrix);
                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        // The technique is switched after the parameters are set; it only has to
                        // be set before mesh.Draw.
                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                    }
                    mesh.Draw();
                }
            }

            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect eff in mesh.Effects)
                {
                    // The table uses gettabletransforms plus a fixed offset of (-149.9, 0, -83.9),
                    // not its bone transforms.
                    Matrix transOnMatrix = gettabletransforms();
                    transOnMatrix *= Matrix.CreateTranslation(new Vector3(-149.9f, 0, -83.9f));
                    eff.Parameters["World"].SetValue(transOnMatrix);
                    eff.Parameters["View"].SetValue(view);
                    eff.Parameters["Projection"].SetValue(projection);
                    eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                }
                mesh.Draw();
            }
            Matrix[] boothboneTransforms = new Matrix[booth1.Bones.Count];
            booth1.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
            foreach (ModelMesh mesh in booth1.Meshes)
            {
                foreach (Effect eff in mesh.Effects)
                {
                    // Each scenery mesh combines its parent-bone transform with the shared pub
                    // background matrix.
                    Matrix transOnMatrix = boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                    eff.Parameters["World"].SetValue(transOnMatrix);
                    eff.Parameters["View"].SetValue(view);
                    eff.Parameters["Projection"].SetValue(projection);
                    eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                }
                mesh.Draw();
            }
            boothboneTransforms = new Matrix[woodfloor.Bones.Count];
            woodfloor.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
            foreach (ModelMesh mesh in woodfloor.Meshes)
            {
                foreach (Effect eff in mesh.Effects)
                {
                    Matrix transOnMatrix =
                        boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                    eff.Parameters["World"].SetValue(transOnMatrix);
                    eff.Parameters["View"].SetValue(view);
                    eff.Parameters["Projection"].SetValue(projection);
                    eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                }
                mesh.Draw();
            }


            // Because && binds tighter than ||, this is true when the camera is below 140 on Y or
            // when drawlongintropass is set.
            if (this.currentcameraposition.Y < 140f || (this.currentcameraposition.Y < 140f && drawintropass1 || drawlongintropass))
            {
                boothboneTransforms = new Matrix[ceiling.Bones.Count];
                ceiling.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                foreach (ModelMesh mesh in ceiling.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        Matrix transOnMatrix =
                            boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        eff.Parameters["World"].SetValue(transOnMatrix);
                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                        // The ceiling is the only model that applies pass 0 explicitly before
                        // drawing.
                        eff.CurrentTechnique.Passes[0].Apply();
                    }
                    mesh.Draw();
                }

                // Fan matrix: 90 degrees plus fanrotation degrees about Y, a move to (88, 179.6,
                // 7), then scale 1.7. The scale comes after the move, so the fan's centre ends at
                // (149.6, 305.32, 11.9).
                Matrix fanrotMat = Matrix.CreateRotationY(MathHelper.ToRadians(90)) * Matrix.CreateRotationY(MathHelper.ToRadians(fanrotation)) * Matrix.CreateTranslation(new Vector3(88f, 179.6f, 7.0f)) * Matrix.CreateScale(1.7f);
                boothboneTransforms = new Matrix[fan.Bones.Count];
                fan.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                foreach (ModelMesh mesh in fan.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        Matrix transOnMatrix = boothboneTransforms[mesh.ParentBone.Index] * fanrotMat;
                        eff.Parameters["World"].SetValue(transOnMatrix);

                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                    }
                    mesh.Draw();
                }

                // Second fan with the same spin. After the 1.7 scale its centre ends at (-387.6,
                // 305.32, 11.9).
                fanrotMat = Matrix.CreateRotationY(MathHelper.ToRadians(90)) * Matrix.CreateRotationY(MathHelper.ToRadians(fanrotation)) * Matrix.CreateTranslation(new Vector3(-228f, 179.6f, 7.0f)) * Matrix.CreateScale(1.7f);
                boothboneTransforms = new Matrix[fan.Bones.Count];
                fan.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                foreach (ModelMesh mesh in fan.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        Matrix transOnMatrix = boothboneTransforms[mesh.ParentBone.Index] * fanrotMat;
                        eff.Parameters["World"].SetValue(transOnMatrix);

                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                    }
                    mesh.Draw();
                }
            }
                // Glasses, bottles and windows are drawn whatever the camera height.
                boothboneTransforms = new Matrix[glassesmodel.Bones.Count];
                glassesmodel.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                foreach (ModelMesh mesh in glassesmodel.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        Matrix transOnMatrix =
                            boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        eff.Parameters["World"].SetValue(transOnMatrix);
                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        // Only the two glasses models receive the far-clip value.
                        eff.Parameters["g_fCameraFarClip"].SetValue(furthestdistance);
                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                    }
                    mesh.Draw();
                }
                boothboneTransforms = new Matrix[glassesmodelwindow.Bones.Count];
                glassesmodelwindow.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                foreach (ModelMesh mesh in glassesmodelwindow.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        Matrix transOnMatrix =
                            boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        eff.Parameters["World"].SetValue(transOnMatrix);
                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        eff.Parameters["g_fCameraFarClip"].SetValue(furthestdistance);
                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                    }
                    mesh.Draw();
                }

                boothboneTransforms = new Matrix[winebottles.Bones.Count];
                winebottles.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                foreach (ModelMesh mesh in winebottles.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        Matrix transOnMatrix =
                            boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        eff.Parameters["World"].SetValue(transOnMatrix);
                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                    }
                    mesh.Draw();
                }

                boothboneTransforms = new Matrix[windows.Bones.Count];
                windows.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                foreach (ModelMesh mesh in windows.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        // Each of the first numberoflights lights is written into the matching
                        // element of the effect's lights array, so lights must hold at least that
                        // many entries.
                        for (int i = 0; i < numberoflights; i++)
                        {
                            lights[i].UpdateLight(eff.Parameters["lights"].Elements[i]);
                        }

                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                        Matrix transOnMatrix =
                            boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        eff.Parameters["World"].SetValue(transOnMatrix);
                        // Lighting values are set alongside the depth technique, and the light
                        // direction is fixed along +X.
                        eff.Parameters["SpecularPower"].SetValue(3.0f);
                        eff.Parameters["Shininess"].SetValue(0.02f);
                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        eff.Parameters["cameraPosition"].SetValue(cameraposition);
                        eff.Parameters["LightDirection"].SetValue(new Vector3(1, 0, 0));
                    }
                    mesh.Draw();
                }
                boothboneTransforms = new Matrix[windows.Bones.Count];
                windowssecond.CopyAbsoluteBoneTransformsTo(boothboneTransforms);
                // The second window set gets the same setup as windows.
                foreach (ModelMesh mesh in windowssecond.Meshes)
                {
                    foreach (Effect eff in mesh.Effects)
                    {
                        for (int i = 0; i < numberoflights; i++)
                        {
                            lights[i].UpdateLight(eff.Parameters["lights"].Elements[i]);
                        }

                        eff.CurrentTechnique = eff.Techniques["depthTechnique1"];
                        Matrix transOnMatrix =
                            boothboneTransforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        eff.Parameters["World"].SetValue(transOnMatrix);
                        eff.Parameters["SpecularPower"].SetValue(3.0f);
                        eff.Parameters["Shininess"].SetValue(0.02f);
                        eff.Parameters["View"].SetValue(view);
                        eff.Parameters["Projection"].SetValue(projection);
                        eff.Parameters["cameraPosition"].SetValue(cameraposition);
                        eff.Parameters["LightDirection"].SetValue(new Vector3(1, 0, 0));
                    }
                    mesh.Draw();
                }
            // Setting the target back to the back buffer frees depthRT so it can be sampled as a
            // texture afterwards.
            ScreenManager.GraphicsDevice.SetRenderTarget(null);
            return rt2D;
        }
        /// <summary>
        /// Picks the pocket whose flattened direction from startpoint best matches direction and
        /// stores it in nomanateedpocket. The int result is always 0.
        /// </summary>
        int getclosestpocttodirection(Vector3 direction, Vector3 startpoint)
        {
            Vector3 directionyo = Vector3.Normalize(direction);
            float dotamount = 0f;
            float highestdotamount = -80f;
            int pocket = 0;
            for (int i = 0; i < 6; i++)
            {
                Vector3 pocketposition = pockets[i].position;
                // The pocket's height is replaced with the cue ball's, so only the horizontal
                // angle counts.
                pocketposition.Y = cueball.position.Y;
                Vector3 toshot = pocketposition - startpoint;
                toshot.Normalize();
                dotamount = Vector3.Dot(toshot,directionyo);
                // A pocket must lie within about 45.6 degrees (dot above 0.7) to count. The strict
                // > keeps the earlier pocket on a tie.
                if (dotamount > 0.7f && dotamount > highestdotamount)
                {
                    highestdotamount = dotamount;
                    pocket = i;
                }
            }

            // highestdotamount starts at -80, so this is true only if some pocket passed the 0.7
            // test. Otherwise nomanateedpocket keeps its previous value.
            if (highestdotamount > 0)
            {
                nomanateedpocket = pocket;
            }       
            return 0;
        }

       
        /// <summary>
        /// Decides whether the first contact is legal. In nine-ball, the lowest ball must be hit
        /// unless it is the break.
        /// </summary>
        public bool validshot(int hittype, bool onblack, int hitnumber)
        {
            if (
                 currentgametype == gametype.nineball 
                 )
            {
                if (hitnumber == currentlowestballnumber || onbreak)
                    return true;
                else
                    return false;
            }
            else if (players[playerturn, teamplayersnumber[playerturn]].teamset == false && hittype != 3 ||
                (hittype == players[playerturn, teamplayersnumber[playerturn]].myballcolors || (onblack == true && hittype == 3) ||
                players[playerturn, teamplayersnumber[playerturn]].shotsleft == 2))
            {
                // Other games reach this when the current player's teamset is false and hittype is
                // not 3, when hittype equals their myballcolors, when onblack is set with hittype
                // 3, or when shotsleft is 2. Example: with teams unset, hittype 3 gives false
                // unless one of the last three holds.
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Empty hook for a fade overlay that derived classes may override.
        /// </summary>
        public virtual void drawfade(float fadealpha)
        {
        }

        /// <summary>
        /// Resets turn, rematch and foul state for a new rack and queues the "To Break" banner. It
        /// adds the cue ball unless this is an AI game, and ends in white-ball placement.
        /// </summary>
        private void startnewgame()
        {
            multicuehidetimer = 0f;
            waitingforvisitendturn = false;
            waitingtillballsstopmovingtoupdatelastpower = false;
            cuesimulationState.finishedplacingwhite = true;
            tryingtobuygame = false;
            cuedisplayState.finishedplacingwhite = true;
            cuepreviousState.finishedplacingwhite = true;
            otherplayeratstart = false;
            waitingatstart = false;
            wantsrematch = false;
            wantsrematchother = false;
            changednomanatedball = false;
            changednomanatedpocket = false;
            waitingfdorballstostop = false;
            onbreak = true;
            ballpottedthisturn = false;

            // The breaking player gets one shot and zero visits.
            players[playerturn, teamplayersnumber[playerturn]].shotsleft = 1;
            players[playerturn, teamplayersnumber[playerturn]].visits = 0;
                   firstballhit = null;
                   firstballpotted = null;
                  fouled = false;
            teamssetthisturn = false;
            // Banner text built from the current player's name.
            poolslidingtext slidetexttest = new poolslidingtext(1.8f, 2.3f, 0.9f,players[playerturn, teamplayersnumber[playerturn]].playername
                +" To Break",  
                ScreenManager.SpriteBatch, floatingnumberfont, tickboxtexture, null, null, this);
            floatingslidindtext.Add(slidetexttest);

            bool createthecueball = true;
            // Any other game info type leaves createthecueball true.
            if (HexyTrench.Program.currentgameinfostorage is poolgameinfostorage)
            {
                poolgameinfostorage ps = 
                    (poolgameinfostorage)HexyTrench.Program.currentgameinfostorage;
                // In an AI game, addball is skipped here.
                if (ps.poolaigame)
                {
                    createthecueball = false;
                }

                else if (Guide.IsTrialMode && showstartuphelp == true)
                {
                    // Trial-mode help is shown only once, because the flag is cleared before the
                    // control screen opens.
                    showstartuphelp = false;
                    startcontrolscreen();
                    anyonecancelhelp = true;
                }
            }

            if (createthecueball == true)
            {
                addball();
            }
            // addnewcueball is cleared whether or not a ball was added.
            addnewcueball = false;
            getlowestballnumber();
            // placingwhite and its timer are set last, putting the game into white-ball placement.
            // renderdepth skips the cue while this flag is set.
            placingwhite = true;
            forceplacingwhitetimer = 0f;
        }
    }
}
