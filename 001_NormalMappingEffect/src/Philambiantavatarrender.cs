/*
 * Animates and draws one avatar, choosing each frame between three animations. A reaction set by
 * Playboo or Playchear wins until its length has run out; otherwise the celebration plays while
 * playwin is set and supertime has reached zero; otherwise the idle loop plays. update advances
 * only the chosen animation, and currentanimation picks the same one, so draw shows the pose that
 * was advanced.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace NormalMappingEffect
{
    /// <summary>
    /// One avatar in the pool hall: an ambient drinker in the booths or one of the two players.
    /// It plays an idle animation, a celebration while playwin is set, and short cheer and boo
    /// reactions, and draws its AvatarRenderer at world.
    /// </summary>
    public class Philambiantavatarrender
    {
        public AvatarRenderer myavatar;
        public poolscreen myscreen;
        public Matrix world = Matrix.Identity;
        public BoundingBox mybox;
        public float idletime;
        public float supertime;
        public float hight;
        public bool playwin;
        public bool playlose;
        public bool male;
        public bool forcesit;
        public bool setupshadow;
        public int myplayernumber;
        bool ambient;
        Random random;
        AvatarAnimation idleanimation = new AvatarAnimation(AvatarAnimationPreset.Stand0);
        AvatarAnimation winanimation = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
        AvatarAnimation reactionanimation;
        float reactiontime;

        public Philambiantavatarrender(bool ambient, Random random, int seed)
        {
            this.ambient = ambient;
            // Each avatar seeds its own Random from the seed plus a draw from the shared one, so
            // two avatars given the same seed still differ.
            this.random = new Random(seed + random.Next(1000));
            forcesit = ambient;
            // Starts idletime at a random point in [0, 1) seconds.
            idletime = (float)this.random.NextDouble();
        }

        public void update(GameTime gameTime)
        {
            TimeSpan elapsed = gameTime.ElapsedGameTime;
            float seconds = (float)elapsed.TotalSeconds;
            idletime += seconds;
            // supertime counts down to zero and holds back the celebration while it is above zero.
            if (supertime > 0)
            {
                supertime -= seconds;
            }
            if (reactionanimation != null)
            {
                reactiontime -= seconds;
                // Reactions are advanced with looping off and dropped once reactiontime, taken
                // from the animation length, reaches zero.
                reactionanimation.Update(elapsed, false);
                if (reactiontime <= 0)
                {
                    reactionanimation = null;
                }
            }
            else if (playwin && supertime <= 0)
            {
                winanimation.Update(elapsed, true);
            }
            else
            {
                idleanimation.Update(elapsed, true);
            }
        }

        /// <summary>
        /// Must keep the same order as the branches in update, or draw would show an animation that
        /// is not being advanced.
        /// </summary>
        IAvatarAnimation currentanimation()
        {
            if (reactionanimation != null) return reactionanimation;
            if (playwin && supertime <= 0) return winanimation;
            return idleanimation;
        }

        public void draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // With no renderer assigned nothing is drawn.
            if (myavatar == null) return;
            myavatar.World = world;
            myavatar.View = view;
            myavatar.Projection = projection;
            myavatar.Draw(currentanimation());
        }

        /// <summary>
        /// Sets setupshadow and then draws through the same path as draw, with the caller's view
        /// and projection.
        /// </summary>
        public void drawshadow(GameTime gameTime, Matrix view, Matrix projection)
        {
            setupshadow = true;
            draw(gameTime, view, projection);
        }

        public void Playboo()
        {
            // A new reaction replaces any reaction still running and restarts the countdown at its
            // full length.
            reactionanimation = new AvatarAnimation(AvatarAnimationPreset.Wave);
            reactiontime = (float)reactionanimation.Length.TotalSeconds;
        }

        public void Playchear()
        {
            reactionanimation = new AvatarAnimation(AvatarAnimationPreset.Clap);
            reactiontime = (float)reactionanimation.Length.TotalSeconds;
        }
    }
}
