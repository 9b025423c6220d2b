using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HexyTrench
{
    /// <summary>
    /// One model drawn many times, once for each instance transform, through the effects its
    /// meshes carry (BasicEffect or any effect with World/View/Projection matrices).
    /// </summary>
    public class InstancedModel
    {
        Model originalModel;
        GraphicsDevice graphicsDevice;
        Matrix[] boneTransforms;

        public InstancedModel(Model model, GraphicsDevice graphicsDevice)
        {
            this.originalModel = model;
            this.graphicsDevice = graphicsDevice;
            boneTransforms = new Matrix[model.Bones.Count];
        }

        /// <summary>
        /// Draws every mesh of the model at each of instanceTransforms.
        /// </summary>
        public void DrawInstances(Matrix[] instanceTransforms, Matrix view, Matrix projection)
        {
            if (instanceTransforms.Length == 0)
                return;

            originalModel.CopyAbsoluteBoneTransformsTo(boneTransforms);
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
            graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            graphicsDevice.BlendState = BlendState.Opaque;

            for (int i = 0; i < instanceTransforms.Length; i++)
            {
                foreach (ModelMesh mesh in originalModel.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        IEffectMatrices matrices = effect as IEffectMatrices;
                        if (matrices != null)
                        {
                            matrices.World = boneTransforms[mesh.ParentBone.Index] * instanceTransforms[i];
                            matrices.View = view;
                            matrices.Projection = projection;
                        }
                    }
                    mesh.Draw();
                }
            }
        }
    }
}
