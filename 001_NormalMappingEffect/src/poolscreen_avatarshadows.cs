/*
 * Draws debug wireframes of bounding boxes and renders avatar shadows into an offscreen target.
 * drawboundingbox builds eight vertices from the box corners and an index list of twelve edges,
 * then draws them as lines through the shared basic effect. DrawAvatarShadows points the device at
 * shadowTarget, has up to two avatars draw their shadows, then restores the default target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using HexyTrench;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        public void drawboundingbox(BoundingBox mybox )
        {
            // With vertex colors off, the green vertex colors are ignored and every line takes the
            // red DiffuseColor set below.
            ScreenManager.basicEffect.VertexColorEnabled = false;
            ScreenManager.basicEffect.LightingEnabled = false;
            VertexPositionColor[] points = new VertexPositionColor[8];
            Vector3[] corners = mybox.GetCorners();

            // Corners 0 and 1, and 4 and 5, are swapped so that index pairs 0-1, 0-2, 1-3, 2-3
            // trace one face's four edges.
            points[0] = new VertexPositionColor(corners[1], Color.Green);
            points[1] = new VertexPositionColor(corners[0], Color.Green);
            points[2] = new VertexPositionColor(corners[2], Color.Green);
            points[3] = new VertexPositionColor(corners[3], Color.Green);
            points[4] = new VertexPositionColor(corners[5], Color.Green);
            points[5] = new VertexPositionColor(corners[4], Color.Green);
            points[6] = new VertexPositionColor(corners[6], Color.Green);
            points[7] = new VertexPositionColor(corners[7], Color.Green);

            // 24 indices form 12 segments: four per face, plus 0-4, 1-5, 2-6 and 3-7 joining the
            // two faces.
            short[] indices = { 0, 1, 0, 2, 1, 3, 2, 3, 4, 5, 4, 6, 5, 7, 6, 7, 0, 4, 1, 5, 2, 6, 3, 7 };
            //adjust the constant color a litte bit
            ScreenManager.basicEffect.DiffuseColor = Color.Red.ToVector3();

            
                foreach (EffectPass pass2 in ScreenManager.basicEffect.CurrentTechnique.Passes)
                {

                    pass2.Apply();
                    ScreenManager.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(PrimitiveType.LineList, points, 0, 8, indices, 0, 12);
                }
               
            
        }

        private void DrawAvatarShadows(Matrix view, Matrix projection, GameTime gameTime)
        {
            // set the shadow render target
            ScreenManager.GraphicsDevice.SetRenderTarget(shadowTarget);
            // clear to transparent
            ScreenManager.GraphicsDevice.Clear(Color.Transparent);
            // draw shadows
            if (!swappingavatars && playersavatars != null)
            {
                // Only two avatar slots are visited, and null slots are skipped.
                for (int i = 0; i < 2; i++)
                {
                    if(playersavatars[i]!=null)
                        playersavatars[i].drawshadow(gameTime, view, projection);
                }
            }

            // reset the render target
            ScreenManager.GraphicsDevice.SetRenderTarget(null);
        }
    }
}
