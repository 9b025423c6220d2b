#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace NormalMappingEffect
{
    /// <summary>
    /// This class stores the values that are supplied to
    /// an instance of the PointLight shader.
    /// </summary>
    class poollight
    {
        Vector4 positionValue;
        /// <summary>
        /// Defaults: range 30, falloff 2, white. These are sent to the shader unchanged until set.
        /// </summary>
        float rangeValue = 30f;
        float falloffValue = 2f;
        Color colorValue = Color.White;

        #region Constructor

        /// <summary>
        /// Constructs a new PointLight.
        /// </summary>
        /// <param name="initialPosition">Initial position value of the light.</param>
        public poollight(Vector4 initialPosition)
        {
            this.positionValue = initialPosition;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets or sets the position vector of the light.
        /// </summary>
        public Vector4 Position
        {
            get { return positionValue; }
            set { this.positionValue = value; }
        }

        public Color Color
        {
            get { return colorValue; }
            set { this.colorValue = value; }
        }

        public float Range
        {
            get { return rangeValue; }
            set { rangeValue = value; }
        }

        public float Falloff
        {
            get { return falloffValue; }
            set { falloffValue = value; }
        }

        #endregion

        #region Shader Setting

        /// <summary>
        /// Sets the parameters in the shader with this lights properties.
        /// </summary>
        public void UpdateLight(EffectParameter lightParameter)
        {
            // Each member name must match a field of the shader's light struct. If the name is
            // missing from the effect, this line fails.
            lightParameter.StructureMembers["position"].SetValue(positionValue);
            lightParameter.StructureMembers["falloff"].SetValue(falloffValue);
            lightParameter.StructureMembers["range"].SetValue(rangeValue);
            // The shader receives colour as a Vector4 with components 0..1. For example, White
            // becomes (1,1,1,1).
            lightParameter.StructureMembers["color"].SetValue(colorValue.ToVector4());
        }

        #endregion
    }
}
