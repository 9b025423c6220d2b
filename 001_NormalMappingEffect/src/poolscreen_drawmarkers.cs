/*
 * Draws the pool screen's 3D markers and its 2D end-of-game and rematch overlays. Three methods
 * reuse one outline model and make it pulse: it fades in, holds, then fades out, scaled and turned
 * by its own per-frame counter. Two methods draw seated guide models with a world matrix the
 * caller supplies. The 2D methods each open and close their own SpriteBatch to draw a framed box
 * and shadowed text. Fades and animation counters are stored in fields of this partial class and
 * move forward inside the draw calls, so their speed depends on how often and with what elapsed
 * time these methods are called.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

using HexyTrench;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        /// <summary>
        /// Renders the ball mesh with the screen's graphics device; what it renders and with which
        /// settings is up to ballmesh.Render.
        /// </summary>
        public void drawball()
        {
            ballmesh.Render(ScreenManager.GraphicsDevice);
        }

        /// <summary>
        /// Draws the pulsing outline on the nominated ball, using ballscale, ballrotation and their
        /// max fields as animation state that persists between calls.
        /// </summary>
        void drawnomanatedball(GameTime gametime)
        {
            // balls[nomanatedball] is read without a range check, so nomanatedball must be a valid
            // index into balls.
            Vector3 pp = balls[nomanatedball].position;
            // Absolute bone transforms are copied fresh on every call so each mesh part is placed
            // relative to the model root before the marker's own scale, spin and position are
            // applied.
            Matrix[] outlinetransforms = new Matrix[outline.Bones.Count];
            outline.CopyAbsoluteBoneTransformsTo(outlinetransforms);

            // middleness is how far the current scale is through its range, expected to run from 0
            // to 1.
            float middleness = (ballscale / ballscalemax);
            float ballfade = 1;
            // Fade curve: alpha ramps up until middleness reaches 0.55, stays at 1 up to 0.65,
            // then falls to 0 at 1; for example 0.275 gives 0.5 and 0.825 gives 0.5.
            if (middleness < 0.55f)
            {
                ballfade = middleness / 0.55f;
            }
            else if (middleness > 0.65f)
            {
                ballfade = 1 - (middleness - 0.65f) / 0.35f;
            }
            // Alpha blending is switched on so the BasicEffect Alpha set below makes the marker
            // translucent; this device state stays set after the method returns.
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            foreach (ModelMesh mesh in outline.Meshes)
            {
                // The outline model's effects are shared by every method that draws it, so color,
                // alpha and transforms are all set here on each call and never left from a
                // previous draw.
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.Alpha = ballfade;
                    be.DiffuseColor = Color.LightSkyBlue.ToVector3();
                    // Default lighting is enabled only once; after that LightingEnabled stays true
                    // on the shared effect.
                    if (!be.LightingEnabled)
                        be.EnableDefaultLighting();
                    // With XNA's row-vector order, the bone transform applies first, then the
                    // uniform scale, then the Y spin, then the move to the ball's position.
                    be.World = outlinetransforms[mesh.ParentBone.Index]
                    * Matrix.CreateScale(ballscale)
                    * Matrix.CreateRotationY(ballrotation)
                    * Matrix.CreateTranslation(pp);
                    be.View = view;
                    be.Projection = projection;
                }
                mesh.Draw();
            }
            // The animation updates after drawing, so this frame shows the state left by the
            // previous call and the new state appears next frame.
            ballscalemax = 0.15f;
            // Scale shrinks by 0.03 per second of elapsed frame time; from 0.15 that takes five
            // seconds, or 0.00048 per frame at 16 ms.
            ballscale -= 0.03f * gametime.ElapsedGameTime.Milliseconds / 1000f;
            // Clamps a scale that is above the new max, so a larger value left by other code snaps
            // to 0.15.
            if (ballscale > ballscalemax)
            {
                
                ballscale = ballscalemax;
            }
            // When the scale goes below zero it wraps back to full size, so the marker loops from
            // large to small.
            if (ballscale < 0f)
            {

                ballscale = ballscalemax;
            }
            // Rotation follows scale, from three full turns at full size down to 0 as it shrinks;
            // ballrotationmax is set on the next line, so the lerp uses the value stored by the
            // previous call.
            ballrotation = MathHelper.Lerp(0, ballrotationmax, ballscale / ballscalemax);
            ballrotationmax = MathHelper.ToRadians(360 * 3);
        }
        /// <summary>
        /// Same shrinking, fading outline as the ball marker, but placed over the nominated pocket
        /// and driven by its own nomanated* fields, so the two pulses run on separate timers.
        /// </summary>
        void drawnomanatedpocket(GameTime gametime)
        {
            Vector3 pp = pockets[nomanateedpocket].position;
            // Lifts the marker 50 units above the pocket's stored position.
            pp.Y += 50;
            Matrix[] outlinetransforms = new Matrix[outline.Bones.Count];
            outline.CopyAbsoluteBoneTransformsTo(outlinetransforms);

            float middleness = (nomanatedscale / nomanatedscalemax);
            float ballfade = 1;
            if (middleness < 0.55f)
            {
                ballfade = middleness / 0.55f;
            }
            else if (middleness > 0.65f)
            {
                ballfade = 1 - (middleness - 0.65f) / 0.35f;
            }
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            foreach (ModelMesh mesh in outline.Meshes)
            {
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.Alpha = ballfade;
                    be.DiffuseColor = Color.LightSkyBlue.ToVector3();
                    if (!be.LightingEnabled)
                        be.EnableDefaultLighting();
                    be.World = outlinetransforms[mesh.ParentBone.Index]
                    * Matrix.CreateScale(nomanatedscale)
                    * Matrix.CreateRotationY(nomanatedrotation)
                    * Matrix.CreateTranslation(pp);
                    be.View = view;
                    be.Projection = projection;
                }
                mesh.Draw();
            }
            // Unlike the ball marker, this version only wraps on going below zero and has no upper
            // clamp on the scale.
            nomanatedscalemax = 0.15f;
            nomanatedscale -= 0.03f * gametime.ElapsedGameTime.Milliseconds / 1000f;

            if (nomanatedscale < 0f)
            {

                nomanatedscale = nomanatedscalemax;
            }
            nomanatedrotation = MathHelper.Lerp(0, nomanatedrotationmax, nomanatedscale / nomanatedscalemax);
            nomanatedrotationmax = MathHelper.ToRadians(360 * 3);
        }
        /// <summary>
        /// Draws the red seated guide model at the supplied world matrix, fully opaque with alpha 1
        /// even though alpha blending is set; gametime and rotation play no part in the result.
        /// </summary>
        void drawsatpersonguidefemale(Matrix myworld, GameTime gametime, float rotation)
        {
            Matrix[] satdowntransforms = new Matrix[satdownpersonguidefemale.Bones.Count];
            satdownpersonguidefemale.CopyAbsoluteBoneTransformsTo(satdowntransforms);

            float ballfade = 1;
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            foreach (ModelMesh mesh in satdownpersonguidefemale.Meshes)
            {
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.Alpha = ballfade;
                    be.DiffuseColor = Color.Red.ToVector3();
                    if (!be.LightingEnabled)
                        be.EnableDefaultLighting();
                    // Each mesh gets its absolute bone transform followed by the caller's world
                    // matrix, so all positioning comes from myworld.
                    be.World = satdowntransforms[mesh.ParentBone.Index]
                    * myworld;
                    be.View = view;
                    be.Projection = projection;
                }
                mesh.Draw();
            }
        }
        /// <summary>
        /// Draws the other red seated guide model with the caller's world matrix, then moves it 10
        /// units down along the world Y axis.
        /// </summary>
        void drawsatpersonguide(Matrix myworld, GameTime gametime,float rotation)
        {
            Matrix[] satdowntransforms = new Matrix[satdownpersonguide.Bones.Count];
            satdownpersonguide.CopyAbsoluteBoneTransformsTo(satdowntransforms);

            float ballfade = 1;
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            foreach (ModelMesh mesh in satdownpersonguide.Meshes)
            {
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.Alpha = ballfade;
                    be.DiffuseColor = Color.Red.ToVector3();
                        // Default lighting is reapplied on every call here, unlike the other
                        // methods, which check LightingEnabled first.
                        be.EnableDefaultLighting();
                    // The translation is multiplied in after myworld, so the 10-unit drop is in
                    // world space and is not rotated or scaled by myworld.
                    be.World = satdowntransforms[mesh.ParentBone.Index]
                    * myworld*Matrix.CreateTranslation(new Vector3(0,-10,0));
                    be.View = view;
                    be.Projection = projection;
                    
                }
                mesh.Draw();
            }
        }
        /// <summary>
        /// Draws a red outline marker at a given position, expanding from 0 to 0.15 and then
        /// wrapping to 0, so it grows where the ball and pocket markers shrink.
        /// </summary>
        void drawoutline(Vector3 position, GameTime gametime)
        {
            // Sets counter-clockwise culling on the device before drawing; this state is not
            // restored afterwards.
            ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            Matrix[] outlinetransforms = new Matrix[outline.Bones.Count];
            outline.CopyAbsoluteBoneTransformsTo(outlinetransforms);

            // Uses the same 0.55 to 0.65 hold-and-fade curve as the other outline markers, so at
            // scale 0.15 the marker has faded fully out.
            float middleness = (outlinescale / outlinescalemax);
            float ballfade = 1;
            if (middleness < 0.55f)
            {
                ballfade = middleness / 0.55f;
            }
            else if (middleness > 0.65f)
            {
                ballfade = 1 - (middleness - 0.65f) / 0.35f;
            }
            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            foreach (ModelMesh mesh in outline.Meshes)
            {
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.Alpha = ballfade;
                    be.DiffuseColor = Color.Red.ToVector3();
                    if (!be.LightingEnabled)
                        be.EnableDefaultLighting();
                    be.World = outlinetransforms[mesh.ParentBone.Index]
                    * Matrix.CreateScale(outlinescale)
                    * Matrix.CreateRotationY(outlinerotation)
                    * Matrix.CreateTranslation(position);
                    be.View = view;
                    be.Projection = projection;
                }
                mesh.Draw();
            }
            // Scale grows by 0.03 per second and restarts from 0 once past 0.15, giving one sweep
            // every five seconds.
            outlinescalemax = 0.15f; 
            outlinescale += 0.03f * gametime.ElapsedGameTime.Milliseconds / 1000f;
            if (outlinescale > outlinescalemax)
            {

                outlinescale = 0;
            }
            // Rotation goes from 0 to three full turns as the scale grows, so the marker spins
            // faster the larger it gets.
            outlinerotation = MathHelper.Lerp(0, outlinerotationmax, outlinescale / outlinescalemax);
            outlinerotationmax = MathHelper.ToRadians(360 * 3);
        }

        /// <summary>
        /// Draws each shadow split map as a flat square for viewing the depth textures.
        /// </summary>
        void DrawShadowMapToScreensplit()
        {
            // I'll use one SpriteBatch to draw everything to screen
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque,
                               SamplerState.PointClamp, DepthStencilState.Default,
                               RasterizerState.CullCounterClockwise);

            // This part draws the depth maps we've saved into splitshadowMaps (from point of
            // view of the light) down the left edge of the screen.

            int edge = 0;
            // Each map is drawn as a 248 by 248 pixel square.
            int shadowHeight = 248;
            for (int i = 0; i < shadowsplits; i++)
            {
                // Null entries are skipped without advancing edge, so the maps that are present
                // stack with no gaps.
                if (splitshadowMaps[i]!=null)
                {
                    spriteBatch.Draw(splitshadowMaps[i],
                                     new Rectangle(0, edge, shadowHeight, shadowHeight),
                                     Color.White);
                    edge += shadowHeight;
                    
                }
            }

            spriteBatch.End();
        }
        /// <summary>
        /// Dims the screen and shows a centered "Reconnect Controller!" box while
        /// disconnectedcontroller is true, fading in and out over about one second.
        /// </summary>
        public void drawreconnectcontroller(GameTime gameTime)
        {
            Vector2 origin = new Vector2(0, 0);
            // With the controller connected, the fade counts down; once it is at or below zero the
            // method returns before drawing anything.
            if (!disconnectedcontroller)
            {
                if (connectcontrollerfade > 0)
                {
                    connectcontrollerfade -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    connectcontrollerfade = 0;
                    return;
                }
                // Also returns on the frame where the countdown crosses zero, clamping to 0 so the
                // next call returns at once.
                if (connectcontrollerfade < 0)
                {
                    connectcontrollerfade = 0;
                    return;
                }
            }
            else
            {
                // With the controller disconnected, the fade counts up toward 1 and is clamped
                // there.
                if (connectcontrollerfade < 1)
                {
                    connectcontrollerfade += gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    connectcontrollerfade = 1;
                }
            }
            Vector2 outlinedistance = new Vector2(1, 1);
            // Backdrop darkness follows the fade; at fade 1 this is (int)(586.5) / 3 = 195 in
            // integer arithmetic, and it scales down with the fade.
            ScreenManager.FadeBackBufferToBlack((int)(255 * connectcontrollerfade * 2.3f) / 3);

            Vector2 basePosition = new Vector2((int)(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2), (int)(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2));
            Vector2 position = basePosition;
            spriteBatch.Begin();
            String valuestring = disconnectedname + " Reconnect Controller!";
            // Box dimensions are given as fractions of 512 and used below as sprite scale factors.
            float textboxwidth = 460f / 512;
            float textboxheight = 50f / 512;
            Color ballcolourtint = HexyTrench.Program.menucolour * TransitionAlpha;

            float basex = (Program.graphics.PreferredBackBufferWidth / 2);
            float basey = (Program.graphics.PreferredBackBufferHeight / 2);
            // The outer box is drawn 0.001 larger on each axis in full menu color, and the inner
            // fill is drawn over it at 40 percent of that color, leaving a thin border.
            spriteBatch.Draw(textboxtexture, new Vector2(basex, basey),
                null, Program.menucolour * connectcontrollerfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(textboxwidth + 0.001f, textboxheight + 0.001f), SpriteEffects.None, 0);
            spriteBatch.Draw(tickboxtexture, new Vector2(basex, basey), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1f)) * connectcontrollerfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(textboxwidth, textboxheight), SpriteEffects.None, 0);
            float textscale = 0.6f;
            // Centers the text by moving it back by half its measured size times the text scale.
            position -= floatingnumberfont.MeasureString(valuestring) / 2 * textscale;
            // A black copy offset by one pixel on each axis is drawn first as a drop shadow, then
            // the white text on top.
            spriteBatch.DrawString(floatingnumberfont, valuestring, position + outlinedistance, Color.Black * connectcontrollerfade, 0, origin, textscale, SpriteEffects.None, 0);
            spriteBatch.DrawString(floatingnumberfont, valuestring, position, Color.White * connectcontrollerfade, 0, origin, textscale, SpriteEffects.None, 0);
            spriteBatch.End();
        }
        /// <summary>
        /// Draws the tournament game-over panel with the winner's name in the box, a result line,
        /// and, after a delay, button prompts with A and B button icons.
        /// </summary>
        public void drawtornyendtext(GameTime gameTime)
        {
            spriteBatch.Begin();
            Vector2 origin = new Vector2(0, 0);
            // tornyfade moves toward 0 when tornyfadeout is set and toward 1 otherwise, at one
            // unit per second, and scales every element's alpha.
            if (tornyfadeout)
            {
                if (tornyfade > 0)
                {
                    tornyfade -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    tornyfade = 0;
                }
            }
            else
            {
                if (tornyfade < 1)
                {
                    tornyfade += gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    tornyfade = 1;
                }
            }

            Vector2 outlinedistance = new Vector2(1, 1);

            Vector2 basePosition = new Vector2((int)(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2), (int)(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2));
            Vector2 position = basePosition;

            // players[winner, 0] must exist; its name sets the starting text but is replaced below
            // before being drawn.
            String valuestring = players[winner, 0].playername;
            float textboxlength = 290;
            float textboxheight = 135;
            // The box is widened from 290 to 345 when the tournament was won, to fit the longer
            // winning message.
            if(wontorny)
                textboxlength=345;
            Color ballcolourtint = HexyTrench.Program.menucolour * TransitionAlpha;

            spriteBatch.Draw(textboxtexture, new Vector2(Program.graphics.PreferredBackBufferWidth / 2, Program.graphics.PreferredBackBufferHeight / 2),
                null, Program.menucolour * tornyfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(textboxlength/512 + 0.001f, textboxheight/512 + 0.001f), SpriteEffects.None, 0);
            spriteBatch.Draw(tickboxtexture, new Vector2(Program.graphics.PreferredBackBufferWidth / 2, Program.graphics.PreferredBackBufferHeight / 2), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1f)) * tornyfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(textboxlength/512, textboxheight/512), SpriteEffects.None, 0);


            float textscale =1.2f;
            position = basePosition;
            // "Game Over" is centered 45 pixels above the screen center at scale 1.2.
            position -= floatingnumberfont.MeasureString("Game Over") / 2 * textscale;
            position.Y -= 45;
            spriteBatch.DrawString(floatingnumberfont, "Game Over", position + outlinedistance, Color.Black * tornyfade, 0, origin, textscale, SpriteEffects.None, 0);
            spriteBatch.DrawString(floatingnumberfont, "Game Over", position, Color.White * tornyfade, 0, origin, textscale, SpriteEffects.None, 0);

            position = basePosition;
            position.Y += 45;
            textscale = 0.7f;
            // Round counters are shown one-based: hightornyround 2 and tornyroundmax 4 give "Final
            // round: 3 of 5".
            if(!wontorny)
                valuestring = "Final round: "+(hightornyround+1)+" of "+(tornyroundmax+1);
            else
            {
                valuestring = "You Won the Tournament!!";
                textscale = 0.5f;
            }
            position -= floatingnumberfont.MeasureString(valuestring) / 2 * textscale;
            spriteBatch.DrawString(floatingnumberfont, valuestring, position + outlinedistance, Color.Black * tornyfade, 0, origin, textscale, SpriteEffects.None, 0);
            spriteBatch.DrawString(floatingnumberfont, valuestring, position, Color.White * tornyfade, 0, origin, textscale, SpriteEffects.None, 0);


            // The prompts appear only after this counter passes 2 seconds; it is not reset in this
            // method.
            gameoverfadetextwait += gameTime.ElapsedGameTime.Milliseconds / 1000f;
            if (gameoverfadetextwait > 2)
            {
                // gameovertextfade climbs at one unit per second and is capped at
                // gameovertextfademax, so the ratio below goes from 0 to 1.
                gameovertextfade += gameTime.ElapsedGameTime.Milliseconds / 1000f;
                if (gameovertextfade > gameovertextfademax)
                {
                    gameovertextfade = gameovertextfademax;
                }
                // This ratio sets the alpha of the button icons; when gameoverfadeout is set the
                // icons follow tornyfade instead, so they fade out with the panel.
                float textfadeyoyobutwhyisthereeventhisfunction = (gameovertextfade / gameovertextfademax);
                if (gameoverfadeout)
                   textfadeyoyobutwhyisthereeventhisfunction = tornyfade;
                position = basePosition;
                textscale = 0.45f;
                position.Y += 165;
                Vector2 abuttonpos = position;

                // The runs of spaces in these prompts are gaps where the button icons are drawn on
                // top.
                if (tornuy)
                    valuestring = "Press    to Restart,    to Quit";
                else
                {
                    // Offline, a rematch is offered only when onlyonplayerleft is true; otherwise
                    // only the quit prompt is shown.
                    if (networkSession == null)
                    {
                        if (onlyonplayerleft)
                        {
                            valuestring = "Press    for Rematch,    to Quit";

                        }
                        else
                        {
                            valuestring = "Press     to Quit";
                        }

                    }
                    else
                    {
                        valuestring = "Press    for Rematch,    to Quit";
                    }
                }

                position -= floatingnumberfont.MeasureString(valuestring) / 2 * textscale;

                // The A icon's x offset is hand-tuned to land in the first gap of whichever prompt
                // was chosen, measured left from the screen center.
                if (networkSession != null&&onlyonplayerleft)
                {
                    abuttonpos.X -= 11;
                }
                else if (tornuy)
                {
                    abuttonpos.X -= 111 + 7;
                }
                else
                {
                    abuttonpos.X -= 118 + 20;
                }

                spriteBatch.DrawString(floatingnumberfont, valuestring, position + outlinedistance, Color.Black * tornyfade, 0, origin, textscale, SpriteEffects.None, 0);
                spriteBatch.DrawString(floatingnumberfont, valuestring, position, Color.White * tornyfade, 0, origin, textscale, SpriteEffects.None, 0);
                spriteBatch.Draw(abuttontexture, abuttonpos, null, Color.White * textfadeyoyobutwhyisthereeventhisfunction, 0,
new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.5f, SpriteEffects.None, 0);

                // The B icon is drawn unless there is a network session and onlyonplayerleft is
                // true.
                if ((networkSession != null&&!onlyonplayerleft)||networkSession==null)
                {
                    // The B icon's x step from the A icon matches where the second gap falls in
                    // the tournament or rematch prompt.
                    if (tornuy)
                    {
                        abuttonpos.X += 212;
                    }
                    else
                    {
                        abuttonpos.X += 248;
                    }
                    spriteBatch.Draw(bbuttontexture, abuttonpos, null, Color.White * textfadeyoyobutwhyisthereeventhisfunction, 0,
    new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.5f, SpriteEffects.None, 0);
                }
            }
            spriteBatch.End();
        }
        /// <summary>
        /// Draws two "Rematch :" panels, 300 pixels left and right of center and 270 below it, each
        /// with a small tick box beside it.
        /// </summary>
        public void drawvsticks(GameTime gameTime)
        {
            spriteBatch.Begin();
            Vector2 origin = new Vector2(0, 0);
            // rematchfade moves toward 0 or 1 at one unit per second; every element's alpha is
            // rematchfade times gameoverfade, so both must be above zero for the panels to show.
            if (rematchfadeout)
            {
                if (rematchfade > 0)
                {
                    rematchfade -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    rematchfade = 0;
                }
            }
            else
            {
                if (rematchfade < 1)
                {
                    rematchfade += gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    rematchfade = 1;
                }
            }
            Vector2 outlinedistance = new Vector2(1, 1);

            Vector2 basePosition = new Vector2((int)(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2), (int)(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2));

            for (int i = 0; i < 2; i++)
            {
                Vector2 position = basePosition;
                if (i == 0)
                    position.X -= 300;
                else
                    position.X += 300;
                position.Y += 270;
                // valuestring and stringlength are set from the winner's name on each pass but do
                // not affect what is drawn.
                String valuestring = players[winner, 0].playername;
                float gameoverscale = 0.5f;
                float stringlength = floatingnumberfont.MeasureString(valuestring).X;
                float tickboxscale = 0.2734375f;
                Color ballcolourtint = HexyTrench.Program.menucolour * TransitionAlpha;

                float tickboxpos = 0.048828125f;
                float frewfefgt = position.X;
                float tickboxline = position.Y;
                spriteBatch.Draw(textboxtexture, new Vector2(frewfefgt, position.Y),
                    null, HexyTrench.Program.menucolour * (rematchfade * gameoverfade), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(tickboxscale + 0.001f, tickboxpos + 0.001f), SpriteEffects.None, 0);
                spriteBatch.Draw(tickboxtexture, new Vector2(frewfefgt, position.Y), null, new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * 0.4f, 1)) * (rematchfade * gameoverfade), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(tickboxscale, tickboxpos), SpriteEffects.None, 0);
                // The label is centered on the panel and then moved 35 pixels left to leave space
                // for the tick box.
                position -= floatingnumberfont.MeasureString("Rematch :") / 2 * gameoverscale;
                position.X -= 35;
                spriteBatch.DrawString(floatingnumberfont, "Rematch :", position + outlinedistance, Color.Black * (rematchfade * gameoverfade), 0, origin, gameoverscale, SpriteEffects.None, 0);
                spriteBatch.DrawString(floatingnumberfont, "Rematch :", position, Color.White * (rematchfade * gameoverfade), 0, origin, gameoverscale, SpriteEffects.None, 0);

                // The second pair of draws reuses the same box textures at a smaller square scale
                // to make the tick box, 98 pixels right of the panel center.
                tickboxscale = 0.034179688f;

                tickboxpos = 0.034179688f;
                frewfefgt += 98;
                spriteBatch.Draw(textboxtexture, new Vector2(frewfefgt, tickboxline),
                    null, HexyTrench.Program.menucolour * (rematchfade * gameoverfade), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(tickboxscale + 0.001f, tickboxpos + 0.001f), SpriteEffects.None, 0);
                spriteBatch.Draw(tickboxtexture, new Vector2(frewfefgt, tickboxline), null, new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * 0.4f, 1)) * (rematchfade * gameoverfade), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(tickboxscale, tickboxpos), SpriteEffects.None, 0);

                // Ticks are drawn only when a network session exists; offline the boxes stay
                // empty.
                if (networkSession != null)
                {
                    // On the host the left panel (i == 0) shows the local choice and the right
                    // panel shows the other player's; on a client the order is swapped, so both
                    // machines show the host on the left.
                    if (networkSession.IsHost)
                    {
                        if (i == 0)
                        {
                            // The green tick is drawn at one fifth scale, nudged 5 pixels right
                            // and up from the box center.
                            if (wantsrematch)
                                spriteBatch.Draw(ticktexture, new Vector2(frewfefgt + 5, tickboxline - 5), null, Color.Green * (rematchfade * gameoverfade), 0, new Vector2(ticktexture.Width / 2f, ticktexture.Width / 2f), 1.0f / 5, SpriteEffects.None, 0);
                        }
                        else
                        {
                            if (wantsrematchother)
                                spriteBatch.Draw(ticktexture, new Vector2(frewfefgt + 5, tickboxline - 5), null, Color.Green * (rematchfade * gameoverfade), 0, new Vector2(ticktexture.Width / 2f, ticktexture.Width / 2f), 1.0f / 5, SpriteEffects.None, 0);
                        }
                    }
                    else
                    {
                        if (i == 1)
                        {
                            if (wantsrematch)
                                spriteBatch.Draw(ticktexture, new Vector2(frewfefgt + 5, tickboxline - 5), null, Color.Green * (rematchfade * gameoverfade), 0, new Vector2(ticktexture.Width / 2f, ticktexture.Width / 2f), 1.0f / 5, SpriteEffects.None, 0);
                        }
                        else
                        {
                            if (wantsrematchother)
                                spriteBatch.Draw(ticktexture, new Vector2(frewfefgt + 5, tickboxline - 5), null, Color.Green * (rematchfade * gameoverfade), 0, new Vector2(ticktexture.Width / 2f, ticktexture.Width / 2f), 1.0f / 5, SpriteEffects.None, 0);
                        }
                    }
                }
            }
            spriteBatch.End();
        }
    }
}
