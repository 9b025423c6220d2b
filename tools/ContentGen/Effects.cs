/*
 * Maps each effect name the game loads to a fresh Mgfx description. Sprite effects such as the
 * bloom stages and circleshader carry only a pixel shader, and their pass uses vertex index -1.
 * Mesh effects carry a vertex shader at index 0 and a pixel shader at index 1. The pool meshes,
 * shadowmapeffect and glassshader all share the Scene layout and differ only in colour or texture.
 * Any name not listed throws.
 */
using System;
using static ContentGen.Mgfx;

namespace ContentGen
{
    /// <summary>The effects the code loads or finds in models, with the parameters, types, techniques and passes it uses.</summary>
    static class Effects
    {
        /// <summary>
        /// Every call builds a new Mgfx, so callers never share lists. The two circleshader paths
        /// get identical descriptions.
        /// </summary>
        public static Mgfx For(string name)
        {
            switch (name)
            {
                case "shaders/circleshader":
                case "poolshaders/circleshader":
                    // percent is the only uniform, so it fills ps register 0. SpritePs multiplies
                    // alpha by step(-1.0, percent), which zeroes alpha only when percent is below
                    // -1. masktexture takes sampler slot 1.
                    return Sprite(new[] { Float("percent"), Tex("masktexture") }, SpritePs("Texture", new[] { "percent" }, "masktexture"));
                case "shaders/BloomExtract":
                    // Rescales whatever is above the threshold to 0..1. Example: t = 0.25 and a
                    // channel of 0.625 give (0.625 - 0.25) / 0.75 = 0.5. The max keeps the divisor
                    // above zero when t is 1.
                    return Sprite(new[] { Float("BloomThreshold") }, Ps("uniform vec4 ps_uniforms_vec4[1];\nuniform sampler2D ps_s0;\n",
                        "vec4 c = texture2D(ps_s0, vTexCoord0.xy);\n\tfloat t = ps_uniforms_vec4[0].x;\n\tgl_FragColor = clamp((c - t) / max(1.0 - t, 0.0001), 0.0, 1.0);",
                        new[] { "BloomThreshold" }, "Texture"));
                case "shaders/GaussianBlur":
                    // Both arrays have 15 elements, but the shader lists no uniforms. They
                    // therefore get no constant buffer and stay parameters only, and the shader
                    // just samples Texture times the vertex colour.
                    return Sprite(new[] { Array(Float("SampleWeights"), 15), Array(Vec("SampleOffsets", 2), 15) }, SpritePs("Texture", new string[0]));
                case "shaders/BloomCombine":
                    // Only the two intensities are packed, one register each (BloomIntensity in
                    // register 0, BaseIntensity in register 1). The saturations exist only as
                    // parameters. Base is darkened by the clamped bloom before the bloom is added:
                    // bloom 0.5 and base 0.8 give 0.8 × 0.5 + 0.5 = 0.9.
                    return Sprite(new[] { Float("BloomIntensity"), Float("BaseIntensity"), Float("BloomSaturation"), Float("BaseSaturation"), Tex("BaseTexture") },
                        Ps("uniform vec4 ps_uniforms_vec4[2];\nuniform sampler2D ps_s0;\nuniform sampler2D ps_s1;\n",
                        "vec4 bloom = texture2D(ps_s0, vTexCoord0.xy) * ps_uniforms_vec4[0].x;\n\tvec4 base = texture2D(ps_s1, vTexCoord0.xy) * ps_uniforms_vec4[1].x;\n" +
                        "\tbase = base * (1.0 - clamp(bloom, 0.0, 1.0));\n\tgl_FragColor = base + bloom;",
                        new[] { "BloomIntensity", "BaseIntensity" }, "Texture", "BaseTexture"));
                // Three matrices make a 12-register vertex constant buffer. The pixel shader only
                // outputs the vertex colour, so xTexture is never sampled.
                case "/content/jigtraileffect":
                    {
                        var fx = new Mgfx();
                        fx.Params.AddRange(new[] { Mat("xWorld"), Mat("xView"), Mat("xProjection"), Tex("xTexture") });
                        fx.Shaders.Add(WorldViewProjVs("xWorld", "xView", "xProjection"));
                        fx.Shaders.Add(new Shader { Vertex = false, Glsl = "#ifdef GL_ES\nprecision mediump float;\n#endif\nvarying vec4 vFrontColor;\nvoid main()\n{\n\tgl_FragColor = vFrontColor;\n}\n" });
                        fx.Passes.Add(("RibbonShader", "Pass0", 0, 1));
                        return fx;
                    }
                case "SkySphere":
                    {
                        var fx = new Mgfx();
                        fx.Params.AddRange(new[] { Mat("ViewMatrix"), Mat("ProjectionMatrix"), Cube("SkyboxTexture") });
                        // Position goes through ViewMatrix, then ProjectionMatrix. vTexCoord1 is
                        // the normal turned by ViewMatrix's upper 3×3, and the pixel shader uses
                        // it as the cube lookup direction.
                        fx.Shaders.Add(WorldViewProjVs("ViewMatrix", "ProjectionMatrix"));
                        var ps = new Shader
                        {
                            Vertex = false,
                            Glsl = "#ifdef GL_ES\nprecision mediump float;\n#endif\nuniform samplerCube ps_s0;\nvarying vec4 vTexCoord1;\nvoid main()\n{\n" +
                                   "\tvec3 d = vTexCoord1.xyz + vec3(0.0, 0.0001, 0.0);\n\tgl_FragColor = vec4(textureCube(ps_s0, normalize(d)).rgb, 1.0);\n}\n"
                        };
                        // IsCube makes Build write the cube sampler type for this slot.
                        ps.Samplers.Add(new Sampler { Slot = 0, Param = "SkyboxTexture", IsCube = true });
                        fx.Shaders.Add(ps);
                        fx.Passes.Add(("SkyTechnique", "Pass1", 0, 1));
                        return fx;
                    }
                // Both are flat-colour Scene effects with no texture sampler.
                case "shadowmapeffect": return Scene(null, "0.5, 0.5, 0.5");
                case "glassshader": return Scene(null, "0.6, 0.75, 0.85");
            }
            throw new Exception("no effect " + name);
        }

        /// <summary>
        /// The effect of the pool hall's meshes (table, balls, cue, room) and of shadowmapeffect/glassshader:
        /// every parameter and technique the pool code sets on any of them.
        /// </summary>
        public static Mgfx Scene(string texture, string rgb)
        {
            // Declares every parameter the pool code may set. Only World, View and Projection are
            // packed into the vertex constant buffer. The rest, including the lights struct array,
            // are written with defaults and are not read by either shader.
            var fx = new Mgfx();
            fx.Params.AddRange(new[] {
                Mat("World"), Mat("View"), Mat("Projection"), Mat("LightViewProj"), Float("DepthBias"),
                Tex("ShadowMap1"), Tex("ShadowMap2"), Tex("ShadowMap3"), Array(Mat("g_matLightViewProj"), 3), Array(Vec("g_vClipPlanes", 2), 3),
                Float("g_fCameraFarClip"), Vec("LightDirection", 3), Float("SpecularPower"), Float("Shininess"), Vec("cameraPosition", 3),
                Cube("EnvironmentMap"), Array(Struct("lights", Vec("position", 4), Float("falloff"), Float("range"), Vec("color", 4)), 8),
                Tex("Texture"), Tex("ShadowTexture") });
            fx.Shaders.Add(WorldViewProjVs("World", "View", "Projection"));
            fx.Shaders.Add(LitPs(texture, rgb));
            // All thirteen techniques get one pass, Pass1, with the same two shaders, so whichever
            // technique the game picks draws the same way.
            foreach (var t in new[] { "Technique1", "CreateShadowMap", "DrawWithShadowMap", "optmisedDrawWithShadowMap", "depthTechnique1", "optmisedtech",
                                      "ballsDrawWithNoShadowMap", "optmisedballsDrawWithNoShadowMap", "ballsDrawWithShadowMap", "cueDrawWithNoShadowMap",
                                      "fanTechnique1", "Technique1glass", "avatarshadow" })
                fx.Passes.Add((t, "Pass1", 0, 1));
            return fx;
        }

        /// <summary>
        /// Texture is always parameter 0, ahead of the effect-specific ones. The pass uses vertex
        /// shader -1, which leaves the vertex stage to whatever SpriteBatch supplies.
        /// </summary>
        static Mgfx Sprite(Param[] ps, Shader pixel)
        {
            var fx = new Mgfx();
            fx.Params.Add(Tex("Texture"));
            fx.Params.AddRange(ps);
            fx.Shaders.Add(pixel);
            fx.Passes.Add(("Technique1", "Pass1", -1, 0));
            return fx;
        }

        /// <summary>
        /// Wraps body in a main that uses mediump precision and the SpriteBatch varyings. samplers
        /// are bound to slots 0, 1, … in argument order, so the GLSL declarations in decl must use
        /// those ps_sN numbers.
        /// </summary>
        static Shader Ps(string decl, string body, string[] uniforms, params string[] samplers)
        {
            var s = new Shader { Vertex = false, Glsl = "#ifdef GL_ES\nprecision mediump float;\n#endif\n" + decl + "varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\nvoid main()\n{\n\t" + body + "\n}\n" };
            s.Uniforms.AddRange(uniforms);
            for (int i = 0; i < samplers.Length; i++) s.Samplers.Add(new Sampler { Slot = i, Param = samplers[i] });
            return s;
        }
    }
}
