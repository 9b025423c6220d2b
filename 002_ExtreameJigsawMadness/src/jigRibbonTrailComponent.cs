/*
 * Keeps a list of 2D ribbon trails, advances each one every Update and removes trails that report
 * they are finished. Drawing happens through a separate Draw(float) call that binds one shader
 * technique and the world, view and projection matrices, then draws every trail inside each pass.
 * Content is loaded through the component's own content manager and loaded again whenever the
 * graphics device resets.
 */
using System;
using System.Collections.Generic;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ExtreameJigsawMadness
{
    public class jigRibbonTrailComponent : DrawableGameComponent
    {
        Effect effect;
        ContentManager cm;
        
        List<jigRibbonTrail2D> trails;
        VertexDeclaration vertDecl;

        public Vector3 cameradirection;

        public bool stopdrawing = true;

        public Matrix viewMatrix = Matrix.Identity;
        public Matrix worldMatrix = Matrix.Identity;
        public Matrix projMatrix = Matrix.Identity;

        public jigRibbonTrailComponent(Game game)
            : base(game)
        {
            cm = new ContentManager(game.Services);
            trails = new List<jigRibbonTrail2D>();

            HexyTrench.Program.graphics.DeviceReset += new EventHandler<EventArgs>(graphics_DeviceReset);
            HexyTrench.Program.graphics.DeviceResetting += new EventHandler<EventArgs>(graphics_DeviceResetting);
        }

        void graphics_DeviceResetting(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reloading after a reset rebuilds the effect and recomputes the projection from the new
        /// back buffer size.
        /// </summary>
        void graphics_DeviceReset(object sender, EventArgs e)
        {
            LoadContent();
        }
        protected override void LoadContent()
        {
            base.LoadContent();
            
            effect = cm.Load<Effect>(@"content\jigtraileffect");
            Texture2D dfgh = cm.Load<Texture2D>(@"content\jigtrailtexture");
            SetupMatrices(GraphicsDevice.PresentationParameters);
        }
        public void removetrail(jigRibbonTrail2D trail)
        {
            trails.Remove(trail);

        }
        public void clearremovetrails()
        {
            trails.Clear();

        }
        void SetupMatrices(PresentationParameters pp)
        {
            Vector3 cPosition = new Vector3(0, 0, 4);
            Vector3 cTarget = Vector3.Zero;
            Vector3 cUp = new Vector3(0, 1, 0);

            Matrix.CreateLookAt(ref cPosition, ref cTarget, ref cUp, out this.viewMatrix);
    
            // Left 0, right width, bottom height and top 0 put the origin at the top-left with y
            // pointing down. With an 800x600 back buffer, (800, 600) maps to the bottom-right
            // corner, so trail points are given in pixels. The camera at z 4 places z 0 geometry 4
            // units away, inside the 1 to 50 depth range.
            Matrix.CreateOrthographicOffCenter(0.0f, pp.BackBufferWidth, pp.BackBufferHeight, 0.0f, 1.0f, 50, out this.projMatrix);
        }
        public void AddTrail(jigRibbonTrail2D trail)
        {
            this.trails.Add(trail);
        }      

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            foreach (jigRibbonTrail2D trail in trails)
            {
                trail.Update(gameTime);
            }

            foreach (jigRibbonTrail2D trail in trails)
            {
                // Removing a trail and returning at once stops the list from changing while the
                // foreach is still running. At most one finished trail leaves per Update, and the
                // rest go on later frames.
                if (trail.idle == true && trail.idledeastoy == true)
                {
                    removetrail(trail);
                    return;
                }

            }  
        }
        /// <summary>
        /// This overload does not replace the base Draw, so the owner must call it itself, and only
        /// after LoadContent has set the effect.
        /// </summary>
        public void Draw(float timestep)
        {
            effect.CurrentTechnique = effect.Techniques["RibbonShader"];
            effect.Parameters["xWorld"].SetValue(worldMatrix);
            effect.Parameters["xView"].SetValue(viewMatrix);
            effect.Parameters["xProjection"].SetValue(projMatrix);

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Each trail is drawn once per pass, so a technique with two passes draws every
                // trail twice.
                foreach (jigRibbonTrail2D trail in trails)
                {
                    trail.Draw(this.GraphicsDevice, timestep);
                }
            }
            
        }
    }
}
