using System;
using Microsoft.Xna.Framework;

namespace HexyTrench
{
    /// <summary>
    /// A grunt that walks at speed units a frame along its yaw. It is spawned in one of the first
    /// five states (its kind); GruntassultScreen.updategruntai turns the kind into the state that
    /// Update plays out (killer, zig, runaway, killme or follow).
    /// </summary>
    public class charginggrunt
    {
        public enum gruntAiState
        {
            chargingonly,
            crazychasing,
            normalchasing,
            runtowardsplayerunseen,
            chanceplayer,
            killer,
            zig,
            runaway,
            killme,
            follow
        }

        static Random random = new Random();

        public GameScreen mygameplaysreen;
        public gruntAiState myaistate = gruntAiState.normalchasing;
        public bool dead = false;
        // A shot closer than this kills the grunt.
        public float deathrange = 350f;
        // Player number of the shot that killed it, -1 while none has.
        public int mykiller = -1;
        public Vector3 position3D;
        public Vector3 targetspot;
        public float yaw;
        public float pitch;
        public float roll;
        public float speed = 35f;
        public Color mycolour = Color.White;

        /// <summary>
        /// The nearest player with lives left, or player 0 when nobody has any.
        /// </summary>
        public assultplayer getclosestplayer(GruntassultScreen gamescreen)
        {
            assultplayer closest = gamescreen.currentplayers[0];
            float closestdistance = float.MaxValue;
            for (int i = 0; i < gamescreen.numberofplayers; i++)
            {
                assultplayer player = gamescreen.currentplayers[i];
                if (player.lives <= 0)
                {
                    continue;
                }
                float distance = Vector3.Distance(player.playerposition, position3D);
                if (distance < closestdistance)
                {
                    closestdistance = distance;
                    closest = player;
                }
            }
            return closest;
        }

        /// <summary>
        /// A spot up to 2500 units from the closest player, kept inside the play area.
        /// </summary>
        public Vector3 gettargetspot(GruntassultScreen gamescreen)
        {
            assultplayer player = getclosestplayer(gamescreen);
            float angle = (float)(random.NextDouble() * MathHelper.TwoPi);
            float distance = (float)(random.NextDouble() * 2500.0);
            Vector3 spot = player.playerposition + new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0) * distance;
            spot.X = MathHelper.Clamp(spot.X, gamescreen.playareaxmin, gamescreen.playareaxmax);
            spot.Y = MathHelper.Clamp(spot.Y, gamescreen.playareaymax, gamescreen.playareaymin);
            return spot;
        }

        /// <summary>
        /// Turns currentAngle toward faceThis by at most turnSpeed radians and returns the new
        /// angle, wrapped to -pi..pi.
        /// </summary>
        public float TurnToFace(Vector3 position, Vector3 faceThis, float currentAngle, float turnSpeed)
        {
            float x = faceThis.X - position.X;
            float y = faceThis.Y - position.Y;
            float desiredAngle = (float)Math.Atan2(y, x);
            float difference = MathHelper.WrapAngle(desiredAngle - currentAngle);
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);
            return MathHelper.WrapAngle(currentAngle + difference);
        }

        /// <summary>
        /// Kills the grunt (and the shot) when a live shot is within deathrange.
        /// </summary>
        public void testforshots(GruntassultScreen gamescreen)
        {
            for (int i = 0; i < gamescreen.myshots.Count; i++)
            {
                assultshot shot = gamescreen.myshots[i];
                if (!shot.dead && Vector3.Distance(shot.position3D, position3D) < deathrange)
                {
                    dead = true;
                    mykiller = shot.myteam;
                    shot.dead = true;
                    return;
                }
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            GruntassultScreen gamescreen = mygameplaysreen as GruntassultScreen;
            if (gamescreen == null)
            {
                return;
            }
            testforshots(gamescreen);
            assultplayer closestplayer = getclosestplayer(gamescreen);
            Vector3 runpoint = closestplayer.playerposition;
            float turnspeed = 0.1f;
            if (myaistate == gruntAiState.follow)
            {
                if (Vector3.Distance(targetspot, position3D) < 300f)
                {
                    targetspot = gettargetspot(gamescreen);
                }
                runpoint = targetspot;
            }
            else if (myaistate == gruntAiState.zig)
            {
                // Swings 1.1 radians either side of the player every second.
                float side = ((int)(gameTime.TotalGameTime.TotalSeconds) % 2 == 0) ? 1.1f : -1.1f;
                runpoint = position3D + Vector3.Transform(closestplayer.playerposition - position3D, Matrix.CreateRotationZ(side));
            }
            else if (myaistate == gruntAiState.killer)
            {
                turnspeed = 0.15f;
            }
            yaw = TurnToFace(position3D, runpoint, yaw, turnspeed);
            position3D += new Vector3((float)Math.Cos(yaw), (float)Math.Sin(yaw), 0) * speed;
        }
    }
}
