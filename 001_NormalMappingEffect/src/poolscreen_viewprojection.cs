/*
 * Builds the pool screen's camera each frame and renders cube-map reflections. getviewprojection
 * first places the camera by cameramode (0 orbits the origin, 1 trails the cue ball along
 * cuerotation, 2 looks down from above, 3 orbits the cue ball). It then applies any running
 * transitions on top: a blend from saved lerpcam values, the spin/cover shot with its optional
 * arcade look, and the intro sequences, which can replace the view entirely. Its results go into
 * shared fields that the rest of the class reads, and currentcameraposition is pushed to
 * shadoweffect at the end. drawcubemap overwrites the same view and projection fields for each of
 * six faces, so the main camera matrices have to be set again after it runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO.IsolatedStorage;
using HexyTrench;
using System.Xml.Linq;
using System.Xml.Serialization;
using Quadetix;
using Color = Microsoft.Xna.Framework.Color;
using Keys = Microsoft.Xna.Framework.Input.Keys;
namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        /// <summary>
        /// Timers that drive glides and intro shots only advance when updatetimes is true, so a
        /// second call in the same frame can rebuild the view without speeding up the animations;
        /// arcadelookamount is the one value that advances regardless of updatetimes.
        /// </summary>
        private void getviewprojection(GameTime gameTime, bool updatetimes)
        {
            // With no balls and no long intro running, the whole camera block is skipped and the
            // shader only receives the position left from the last frame.
            if (balls.Count > 0 || drawlongintropass)
            {
                // Only the top-down mode uses this far plane, since mode 2 is the only branch that
                // rebuilds the projection.
                float zfar = 2400;
                
                // Orbit camera: a point cameraDistance behind the origin is pitched by cameraArc
                // and then yawed by cameraRotation, both in degrees. For example, distance 350,
                // arc 36 and rotation -90 give roughly (283, 206, 0).
                if (cameramode == 0)
                {
                    cameralookat = new Vector3(0, 0, 0);
                    Vector3 camerapos = new Vector3(0, 0, -cameraDistance[cameramode]);
                    cameraup = Vector3.Up;
                    Matrix rotationmatrix = Matrix.CreateRotationX(MathHelper.ToRadians(cameraArc[cameramode])) * Matrix.CreateRotationY(MathHelper.ToRadians(cameraRotation[cameramode]));
                    camerapos = Vector3.Transform(camerapos, rotationmatrix);
                    // These clamps keep the orbit inside fixed bounds: within X -300..365, Z is
                    // held between -370 and 450, and inside the box |X|<207, |Z|<190 the height
                    // can't drop below 25.
                    if (camerapos.Z < -370 && camerapos.X < 365 && camerapos.X > -300) camerapos.Z = -370;
                    if (camerapos.Z > 450 && camerapos.X < 365 && camerapos.X > -300) camerapos.Z = 450;
                    if (camerapos.Z < 190 && camerapos.Z > -190 && camerapos.X < 207 && camerapos.X > -207 && camerapos.Y < 25) camerapos.Y = 25;
                    cameraposition = camerapos;
                    // currentcameraposition is the copy that is sent to the shader at the end, so
                    // every branch that changes the camera keeps it in step with cameraposition.
                    currentcameraposition = camerapos;
                    view = Matrix.CreateLookAt(camerapos, cameralookat, cameraup);
                }
                else if (cameramode == 1)
                {
                    // While the cue ball is dead its position is no longer followed, so the camera
                    // keeps looking at the last live position stored in lastcueballposlook.
                    if (cueball.dead == false)
                    {
                        cameralookat = cueball.position;
                        lastcueballposlook = cameralookat;
                    }
                    else
                    {
                        cameralookat = lastcueballposlook;
                    }
                    Vector3 camerapos = new Vector3(0, 0, -cameraDistance[cameramode]);
                    // The pitch adds hightbonus to cameraArc and converts the sum from degrees,
                    // but cuerotation is passed as radians without conversion.
                    Matrix rotationmatrix = Matrix.CreateRotationX(MathHelper.ToRadians(cameraArc[cameramode] + hightbonus)) * Matrix.CreateRotationY(cuerotation);
                    camerapos = Vector3.Transform(camerapos, rotationmatrix);
                    if (cueball.dead == false)
                    {
                        camerapos += cueball.position;
                    }
                    else
                    {
                        camerapos += lastcueballposlook;
                    }
                    cameraposition = camerapos;
                    cameraup = Vector3.Up;
                    // A zero vector marks the glide start as unset, so on first use it is seeded
                    // with the target and the camera doesn't sweep in from the origin.
                    if (cuecamerlocation == Vector3.Zero) cuecamerlocation = cameraposition;
                    // While the balls are at rest, the camera glides from cuecamerlocation toward
                    // the newly computed spot over cuecameralerptimemax seconds. For example, with
                    // a maximum of 2 and 1 second elapsed, it sits halfway.
                    if (ballsmoving == false)
                    {
                        if (updatetimes == true)
                        {
                            cuecameralerptime += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);

                        }
                        // Once the glide finishes, its start is snapped to the target and the time
                        // is set back to 1 rather than 0, so the next glide starts part-way along.
                        if (cuecameralerptime > cuecameralerptimemax)
                        {
                            cuecameralerptime = 1;
                            cuecamerlocation = cameraposition;
                        }
                        cameraposition = Vector3.Lerp(cuecamerlocation, cameraposition, cuecameralerptime / cuecameralerptimemax);
                    }
                    else
                    {
                        // While balls are moving, the camera stays frozen at the glide start, and
                        // the zeroed time makes it glide out from there once they stop.
                        cuecameralerptime = 0;
                        cameraposition = cuecamerlocation;
                    }
                    currentcameraposition = cameraposition;
                    view = Matrix.CreateLookAt(cameraposition, cameralookat, cameraup);
                }
                else if (cameramode == 2)
                {
                    // The pan offset shrinks as the camera rises. At distance 0 it is the full
                    // topdowncamerapanpoint, at 180 it is half, at 360 it is zero, and beyond 360
                    // Lerp extrapolates past zero.
                    Vector3 adjust = Vector3.Lerp(topdowncamerapanpoint, Vector3.Zero, cameraDistance[2] / 360);
                    Vector3 camerapos = new Vector3(0, cameraDistance[cameramode], 0);
                    cameraposition = camerapos + adjust;
                    // Looking straight down, Backward serves as the up vector, and the look target
                    // is nudged 0.01 along X from the point under the camera.
                    cameraup = Vector3.Backward;
                    cameralookat = new Vector3(0.01f, 0, 0) + adjust;
                    Matrix viewa = Matrix.CreateLookAt(cameraposition, cameralookat, cameraup);
                    currentcameraposition = cameraposition;
                    view = viewa;
                    // This is the only place in the method that rebuilds the projection: a 45
                    // degree field of view from 1 to zfar.
                    projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), AspectRatio, 1f, zfar);
                }
                else if (cameramode == 3)
                {
                    // The look target follows the cue ball only while everything is at rest;
                    // during a shot it stays on the position captured before the balls started
                    // moving.
                    if (ballsmoving == false)
                    {
                        setlastcueballlookat = true;
                        cameralookat = cueball.position;
                        lastcueballposlook = cameralookat;
                    }
                    else
                    {
                        cameralookat = lastcueballposlook;
                    }
                    // Until a cue-ball position has been latched, the camera looks at the origin.
                    // If balls are already moving with a live cue ball, the flag is set and the
                    // cue ball's current position is latched instead.
                    if (setlastcueballlookat == false)
                    {
                        cameralookat = Vector3.Zero;
                        lastcueballposlook = cameralookat;
                        whitecamerlocation = cameralookat;
                        if (ballsmoving == true && cueball != null && cueball.dead == false)
                        {
                            setlastcueballlookat = true;
                            cameralookat = cueball.position;
                            lastcueballposlook = cameralookat;
                        }

                    }

                    // While the cue ball is alive, the look target is the latched position rather
                    // than the raw ball position, which keeps it fixed during a shot.
                    if (cueball.dead == false)
                    {
                        cameralookat = lastcueballposlook;
                    }
                    // Same glide pattern as mode 1, but applied to the look target:
                    // whitecamerlocation is the start, and it is frozen at the latched position
                    // while balls move.
                    if (ballsmoving == false)
                    {
                        if (updatetimes == true)
                        {
                            ballcameralerptime += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                        }
                        if (ballcameralerptime > ballcameralerptimemax)
                        {
                            ballcameralerptime = 1;
                            whitecamerlocation = cameralookat;
                        }
                        cameralookat = Vector3.Lerp(whitecamerlocation, cameralookat, ballcameralerptime / ballcameralerptimemax);

                    }
                    else
                    {
                        ballcameralerptime = 0;
                        whitecamerlocation = lastcueballposlook;
                    }
                    // The orbit is built like mode 0 but centred on the gliding look target, and
                    // then the same bound clamps are applied.
                    Vector3 camerapos = new Vector3(0, 0, -cameraDistance[cameramode]);
                    cameraup = Vector3.Up;
                    Matrix rotationmatrix = Matrix.CreateRotationX(MathHelper.ToRadians(cameraArc[cameramode])) * Matrix.CreateRotationY(MathHelper.ToRadians(cameraRotation[cameramode]));
                    camerapos = Vector3.Transform(camerapos, rotationmatrix);
                    camerapos += cameralookat;
                    if (camerapos.Z < 190 && camerapos.Z > -190 && camerapos.X < 207 && camerapos.X > -207 && camerapos.Y < 25) camerapos.Y = 25;
                    if (camerapos.Z < -370 && camerapos.X < 365 && camerapos.X > -300) camerapos.Z = -370;
                    if (camerapos.Z > 450 && camerapos.X < 365 && camerapos.X > -300) camerapos.Z = 450;
                    cameraposition = camerapos;
                    currentcameraposition = camerapos;
                    view = Matrix.CreateLookAt(camerapos, cameralookat, cameraup);
                }
                // A general transition blends from the saved lerpcam values toward whatever the
                // mode branch produced. This method reads lerpcameratime but never advances it, so
                // the blend holds still unless that time is changed elsewhere.
                if (lerpcameratime < lerpcameramax)
                {
                    float lerpamount = lerpcameratime / lerpcameramax;
                    cameraposition = Vector3.Lerp(lerpcamraposition, cameraposition, lerpamount);
                    cameralookat = Vector3.Lerp(lerpcameralookat, cameralookat, lerpamount);
                    cameraup = Vector3.Lerp(lerpcameraup, cameraup, lerpamount);
                    currentcameraposition = cameraposition;
                    view = Matrix.CreateLookAt(cameraposition, cameralookat, cameraup);
                }

                // Spin shot, used while covered or while spinlerptime is still below its maximum.
                // The camera sits 420 units out, pitched 10 degrees and yawed by
                // spincameraRotation around the table.
                if (drawintropass1 == false)
                {
                    if (covered == true || spinlerptime < spinlerptimemax)
                    {
                        Vector3 camerapos = new Vector3(0, 0, -420);
                        Vector3 adjust = Vector3.Lerp(topdowncamerapanpoint, Vector3.Zero, cameraDistance[2] / 360);
                        Matrix rotationmatrix = Matrix.CreateRotationX(MathHelper.ToRadians(10)) * Matrix.CreateRotationY(MathHelper.ToRadians(spincameraRotation));
                        camerapos = Vector3.Transform(camerapos, rotationmatrix);
                        float lerpamount = spinlerptime / spinlerptimemax;
                        Vector3 up = Vector3.Up;
                        // When covered, the blend runs toward the spin orbit as time rises. When
                        // uncovered, it is inverted so the camera returns to the gameplay view.
                        // For example, 0.25 of the way through gives 25% toward the spin orbit
                        // when covered and 75% when not.
                        if (covered == false)
                        {
                            lerpamount = 1.0f - lerpamount;
                        }
                        // In top-down mode the up vector must turn from Backward to Up along with
                        // the move, and it is normalised after the blend.
                        if (cameramode == 2)
                        {
                            up = Vector3.Lerp(Vector3.Backward, Vector3.Up, lerpamount);
                            up.Normalize();
                        }
                        Vector3 lookat = new Vector3(0.01f, 0, 0);
                        // The look target blends from the mode's own focus to the spin target.
                        // Mode 2 instead keeps the pan-adjusted point, and mode 0 looks at the
                        // spin target throughout.
                        if (cameramode == 1)
                        {
                            lookat = Vector3.Lerp(cueball.position, lookat, lerpamount);
                        }
                        if (cameramode == 2)
                        {
                            lookat = new Vector3(0.01f, 0, 0) + adjust;
                        }
                        if (cameramode == 3)
                        {
                            lookat = Vector3.Lerp(lastcueballposlook, lookat, lerpamount);
                        }
                        Vector3 lerpedcameraposition = Vector3.Lerp(cameraposition, camerapos, lerpamount);
                        view = Matrix.CreateLookAt(lerpedcameraposition,
                                                     lookat, up);
                        currentcameraposition = lerpedcameraposition;
                        cameraposition = lerpedcameraposition;
                        // Arcade look moves 0.4 per second toward 1 while lookatarcade is set, so
                        // a full swing takes 2.5 seconds, and then moves back at the same rate. It
                        // is clamped to 0..1 and blends camera and target toward fixed points.
                        if (lookatarcade == true || arcadelookamount > 0)
                        {
                            if (lookatarcade == true)
                            {
                                arcadelookamount += .4f * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                            }
                            else
                            {
                                arcadelookamount -= .4f * (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                            }
                            if (arcadelookamount > 1) arcadelookamount = 1;
                            if (arcadelookamount < 0) arcadelookamount = 0;
                            lerpedcameraposition = Vector3.Lerp(cameraposition, new Vector3(-550, 170, 350), arcadelookamount);
                            Vector3 lookatpos = Vector3.Lerp(lookat, new Vector3(-550, 130, 500), arcadelookamount);
                            view = Matrix.CreateLookAt(lerpedcameraposition, lookatpos, up);
                            currentcameraposition = lerpedcameraposition;
                            cameraposition = lerpedcameraposition;
                            currentcameraposition = lerpedcameraposition;
                            cameraposition = lerpedcameraposition;
                        }
                    }
                }
                // Intro pass: covering here resets the spin, so a later spin shot starts from -90
                // degrees with zero elapsed time.
                if (drawintropass1 == true)
                {
                    if (covered == true)
                    {
                        spinlerptime = 0;
                        spincameraRotation = -90;
                    }
                    // The fade-in clock stops advancing once it reaches its maximum, though it can
                    // pass it by up to one frame's time.
                    if (introfadeintime < introfadeintmax)
                    {
                        if (updatetimes == true)
                        {
                            introfadeintime += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                        }

                    }
                    // Base intro shot from a fixed height toward a point set by LightHeight; the
                    // branches below may override it.
                    Vector3 camerapos = new Vector3(0, 100, 0);
                    Vector3 lookatpos = new Vector3(0, 50, LightHeight);
                    view = Matrix.CreateLookAt(camerapos,
                                                 lookatpos, Vector3.Up);
                    currentcameraposition = camerapos;
                    // Left-right pan: the timer runs up to 5 seconds while drawleftrightshot is
                    // set, which is then cleared, and then runs back down to 0. The look target
                    // swings from the intro target toward (-700, 100, -900), reaching halfway at
                    // 2.5 seconds.
                    if (drawleftrightshot || leftrighttimer > 0)
                    {
                        leftrighttimermax = 5;
                        // Two seconds in, the avatar-loading flags are raised once; loadedavatars
                        // stops them from being raised again.
                        if (leftrighttimer > 2 && loadedavatars == false)
                        {
                            loadedavatars = true;
                            loadingavatars = true;
                            getnewavatarresults = true;
                        }
                        if (drawleftrightshot)
                        {
                            if (updatetimes == true)
                            {
                                leftrighttimer += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                            }
                            if (leftrighttimer > leftrighttimermax)
                            {
                                leftrighttimer = leftrighttimermax;
                                drawleftrightshot = false;
                            }
                        }
                        else
                        {
                            if (updatetimes == true)
                            {
                                leftrighttimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                            }
                            // When the return sweep ends, the fade state is cleared and the timer
                            // is pinned at zero so this block stops running.
                            if (leftrighttimer < 0)
                            {
                                versesfadeout = false;
                                gameoverfade = 0;
                                leftrighttimer = 0;
                            }
                        }
                        float lerpamount = leftrighttimer / leftrighttimermax;
                        Vector3 lefttoright = new Vector3(-700, 100, -900);
                        Vector3 lerpedcameraposition = Vector3.Lerp(lookatpos, lefttoright, lerpamount);
                        Vector3 up = Vector3.Lerp(cameraup, Vector3.Up, lerpamount);
                        view = Matrix.CreateLookAt(camerapos,
                                                     lerpedcameraposition, up);
                        currentcameraposition = camerapos;
                    }
                    // Leaving the intro resets modes 0 and 3 to a 350-unit orbit at arc 36 and
                    // rotation -90, and cuerotation to -1.62 radians, then glides there from the
                    // intro shot.
                    if (lerpoutofintrocamera == true && drawlongintropass == false)
                    {
                        cameraposition = new Vector3(359.4719f, 211.0362f, -6.323592f);
                        cameraRotation[0] = -90;
                        cameraDistance[0] = 350;
                        cameraArc[0] = 36;

                        cameraRotation[3] = -90;
                        cameraDistance[3] = 350;
                        cameraArc[3] = 36;
                        cuerotation = -1.62f;
                        // The target is built from the current mode's orbit settings, so only
                        // modes 0 and 3 get the values just reset. In those modes it is about
                        // (283, 206, 0).
                        Vector3 camerapos1 = new Vector3(0, 0, -cameraDistance[cameramode]);
                        Matrix rotationmatrix = Matrix.CreateRotationX(MathHelper.ToRadians(cameraArc[cameramode])) * Matrix.CreateRotationY(MathHelper.ToRadians(cameraRotation[cameramode]));
                        camerapos1 = Vector3.Transform(camerapos1, rotationmatrix);
                        cameraposition = camerapos1;
                        if (updatetimes == true)
                        {
                            introcameratimer += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                        }
                        // When the glide ends, the intro flags are cleared, gamestarted is set and
                        // startnewgame is called; this is the step that hands control to play.
                        if (introcameratimer > introcameratimermax)
                        {
                            lerpoutofintrocamera = false;
                            drawintropass1 = false;
                            gamestarted = true;
                            view = Matrix.CreateLookAt(cameraposition,
                                                 new Vector3(0, 0, 0), Vector3.Up);
                            currentcameraposition = cameraposition;
                            startnewgame();
                        }
                        else
                        {
                            // Over two seconds, position and look-at blend linearly. For example,
                            // at 1 second with the orbit above, the camera is near (142, 153, 0)
                            // looking at the midpoint between the intro target and the origin.
                            introcameratimermax = 2;
                            float lerpamount = introcameratimer / introcameratimermax;
                            Vector3 lerpedcameraposition = Vector3.Lerp(camerapos, cameraposition, lerpamount);
                            Vector3 lerpedcameralookatpos = Vector3.Lerp(lookatpos, new Vector3(0, 0, 0), lerpamount);
                            view = Matrix.CreateLookAt(lerpedcameraposition,
                                                 lerpedcameralookatpos, Vector3.Up);
                            currentcameraposition = lerpedcameraposition;
                            cameraposition = lerpedcameraposition;
                        }
                    }
                    else if (lerpintoofintrocamera == true && drawlongintropass == false)
                    {
                        Vector3 camerapos1 = new Vector3(0, 0, -cameraDistance[cameramode]);
                        Matrix rotationmatrix = Matrix.CreateRotationX(MathHelper.ToRadians(cameraArc[cameramode])) * Matrix.CreateRotationY(MathHelper.ToRadians(cameraRotation[cameramode]));
                        camerapos1 = Vector3.Transform(camerapos1, rotationmatrix);
                        if (updatetimes == true && ballholderhight <= 0)
                        {
                            introcameratimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                        }
                        // When the countdown passes zero, the camera snaps to the intro shot and
                        // the timer is pinned at 0.
                        if (introcameratimer < 0)
                        {
                            lerpintoofintrocamera = false;
                            view = Matrix.CreateLookAt(camerapos,
                                                 lookatpos, Vector3.Up);
                            cameraposition = camerapos;
                            currentcameraposition = camerapos;
                            introcameratimer = 0;
                        }
                        else
                        {
                            introcameratimermax = 2;
                            // The timer is capped at the two-second maximum so the blend factor
                            // never exceeds 1 at the start of the return.
                            if (introcameratimer > introcameratimermax)
                            {
                                introcameratimer = introcameratimermax;
                            }
                            float lerpamount = introcameratimer / introcameratimermax;
                            Vector3 lerpedcameraposition = Vector3.Lerp(camerapos, cameraposition, lerpamount);
                            Vector3 lerpedcameralookatpos = Vector3.Lerp(lookatpos, cameralookat, lerpamount);
                            Vector3 lerpedup = Vector3.Lerp(Vector3.Up, cameraup, lerpamount);
                            view = Matrix.CreateLookAt(lerpedcameraposition,
                                                 lerpedcameralookatpos, lerpedup);
                            cameraposition = lerpedcameraposition;
                            currentcameraposition = lerpedcameraposition;
                        }
                    }
                    // Long intro: a 15-second flythrough whose camera and look-at come from two
                    // curves. Avatar loading is triggered once after 4 seconds, and the pass
                    // clears itself when the timer is capped.
                    if (drawlongintropass == true)
                    {
                        if(longintropasstimer > 4 && loadedavatars == false)
                        {
                            loadedavatars = true;
                            loadingavatars = true;
                            getnewavatarresults = true;
                        }
                        longintropasstimermax = 15;
                        if (updatetimes == true)
                        {
                            longintropasstimer += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                        }
                        if (longintropasstimer > longintropasstimermax)
                        {
                            longintropasstimer = longintropasstimermax;
                            drawlongintropass = false;
                        }
                        // The sampling parameter is scaled to the last key of curveX, so the curve
                        // needs at least one key. For example, with the last key at 30, 7.5
                        // seconds samples at 15.
                        float curveXlast = cameracurve.curveX.Keys[cameracurve.curveX.Keys.Count - 1].Position;
                        float curvenumbertimer = longintropasstimer / longintropasstimermax;
                        Vector3 lookatpoint = cameracurve.GetPointOnCurve(curveXlast * curvenumbertimer);
                        Vector3 lookatpoint1 = cameracurvelookat.GetPointOnCurve(curveXlast * curvenumbertimer);
                        // Over the first 5 seconds, the camera blends from wherever it was onto
                        // the curve instead of jumping there.
                        lerptolongintrocameratimemax = 5;
                        if (updatetimes == true)
                        {
                            lerptolongintrocameratime += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                        }
                        if (lerptolongintrocameratime > lerptolongintrocameratimemax)
                        {
                            lerptolongintrocameratime = lerptolongintrocameratimemax;
                        }
                        float lerpto = lerptolongintrocameratime / lerptolongintrocameratimemax;
                        float lerpqucikendspin = lerptolongintrocameratime / (lerptolongintrocameratimemax / 2);
                        if (lerpqucikendspin > 1) lerpqucikendspin = 1;
                        // Before 8 seconds the look target keeps the camera's height, so the view
                        // stays level. Between 8 and 9 seconds its height blends to the look
                        // curve's own value, reaching halfway at 8.5 seconds, and after 9 it uses
                        // the curve fully.
                        if (longintropasstimer < 8)
                        {
                            lookatpoint1.Y = lookatpoint.Y;
                        }
                        else if (longintropasstimer < 9)
                        {
                            lookatpoint1.Y = MathHelper.Lerp(lookatpoint.Y, lookatpoint1.Y, (longintropasstimer - 8) / 1.0f);
                        }
                        Vector3 lerpedpos = Vector3.Lerp(cameraposition, lookatpoint, lerpto);
                        Vector3 lerpedlook = Vector3.Lerp(cameralookat, lookatpoint1, lerpto);
                        Vector3 lerpedup = Vector3.Lerp(cameraup, Vector3.Up, lerpto);
                        view = Matrix.CreateLookAt(lerpedpos,
                                                         lerpedlook, lerpedup);
                        cameraposition = lerpedpos;
                        currentcameraposition = lerpedpos;
                    }
                }
            }
            // Runs on every call, even when the camera block was skipped, so the shader's camera
            // position always matches currentcameraposition.
            shadoweffect.Parameters["cameraPosition"].SetValue(currentcameraposition);
        }
        /// <summary>
        /// Renders the surroundings into the six faces of rendertarget as seen from viewpos. Each
        /// face uses a 90 degree field of view with aspect ratio 1, so the faces cover the full
        /// sphere without gaps. The table and balls are drawn only when drawtable is set.
        /// </summary>
        private void drawcubemap(GameTime gameTime, Vector3 viewpos, RenderTargetCube rendertarget, bool drawtable)
        {
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(90.0f),
                                                    1, 1.0000001f, 2100);
            for (int i = 0; i < 6; ++i)
            {
                // The loop counter is cast straight to CubeMapFace, so it relies on the six face
                // values being 0 through 5.
                CubeMapFace face = (CubeMapFace)i;
                switch (face)
                {
                    case CubeMapFace.NegativeX:
                        // Each face looks one unit from viewpos along the axis in its case, with
                        // the up vector given beside it; direction and up for a face must be
                        // changed together.
                        view = Matrix.CreateLookAt(viewpos, viewpos + Vector3.Right, Vector3.Down);
                        break;
                    case CubeMapFace.NegativeY:
                        // You need something different here because
                        // the axis system is right-handed
                        view = Matrix.CreateLookAt(viewpos, viewpos + Vector3.Up, Vector3.Forward);
                        break;
                    case CubeMapFace.NegativeZ:
                        view = Matrix.CreateLookAt(viewpos, viewpos + Vector3.Backward, Vector3.Down);
                        break;
                    case CubeMapFace.PositiveX:
                        view = Matrix.CreateLookAt(viewpos, viewpos + Vector3.Left, Vector3.Down);
                        break;
                    case CubeMapFace.PositiveY:
                        // You need something different here because
                        // the axis system is right-handed
                        view = Matrix.CreateLookAt(viewpos, viewpos + Vector3.Down, Vector3.Backward);
                        break;
                    case CubeMapFace.PositiveZ:
                        view = Matrix.CreateLookAt(viewpos, viewpos + Vector3.Forward, Vector3.Down);
                        break;
                }

                // Each face is bound in turn, and only its depth is cleared; the Black colour
                // argument has no effect with this ClearOptions value.
                ScreenManager.GraphicsDevice.SetRenderTarget(rendertarget, face);
                ScreenManager.GraphicsDevice.Clear(ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

                Matrix[] transforms;
                transforms = new Matrix[booth1.Bones.Count];
                ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                booth1.CopyAbsoluteBoneTransformsTo(transforms);
                foreach (ModelMesh mesh in booth1.Meshes)
                {
                    // Booth meshes are culled by testing their world-space bounding sphere against
                    // viewfr; the other room models are drawn without this test.
                    BoundingSphere transformed = mesh.BoundingSphere.Transform(transforms[mesh.ParentBone.Index] * getpubbackgroundmatrix());
                    if (viewfr.Intersects(transformed))
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            // The room models use the optmisedtech technique with the face's view
                            // and projection; the window models are the only ones that don't
                            // receive cameraPosition.
                            effect.CurrentTechnique = effect.Techniques["optmisedtech"];
                            Matrix world = transforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                            effect.Parameters["World"].SetValue(world);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.Parameters["cameraPosition"].SetValue(viewpos);
                        }
                        mesh.Draw();
                    }
                }
                transforms = new Matrix[woodfloor.Bones.Count];
                woodfloor.CopyAbsoluteBoneTransformsTo(transforms);
                foreach (ModelMesh mesh in woodfloor.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        Matrix world = transforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        effect.CurrentTechnique = effect.Techniques["optmisedtech"];
                        effect.Parameters["World"].SetValue(world);
                        effect.Parameters["View"].SetValue(view);
                        effect.Parameters["Projection"].SetValue(projection);
                        effect.Parameters["cameraPosition"].SetValue(viewpos);
                    }
                    mesh.Draw();
                }
                transforms = new Matrix[ceiling.Bones.Count];
                ceiling.CopyAbsoluteBoneTransformsTo(transforms);
                foreach (ModelMesh mesh in ceiling.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.CurrentTechnique = effect.Techniques["optmisedtech"];
                        Matrix world = transforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        effect.Parameters["World"].SetValue(world);
                        effect.Parameters["View"].SetValue(view);
                        effect.Parameters["Projection"].SetValue(projection);
                        effect.Parameters["cameraPosition"].SetValue(viewpos);
                    }
                    mesh.Draw();
                }
                transforms = new Matrix[windows.Bones.Count];
                windows.CopyAbsoluteBoneTransformsTo(transforms);
                foreach (ModelMesh mesh in windows.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.CurrentTechnique = effect.Techniques["optmisedtech"];
                        Matrix world = transforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        effect.Parameters["World"].SetValue(world);
                        effect.Parameters["View"].SetValue(view);
                        effect.Parameters["Projection"].SetValue(projection);
                    }
                    mesh.Draw();
                }
                transforms = new Matrix[windowssecond.Bones.Count];
                windowssecond.CopyAbsoluteBoneTransformsTo(transforms);
                foreach (ModelMesh mesh in windowssecond.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.CurrentTechnique = effect.Techniques["optmisedtech"];
                        Matrix world = transforms[mesh.ParentBone.Index] * getpubbackgroundmatrix();
                        effect.Parameters["World"].SetValue(world);
                        effect.Parameters["View"].SetValue(view);
                        effect.Parameters["Projection"].SetValue(projection);
                    }
                    mesh.Draw();
                }
                if (drawtable == true)
                {
                    transforms = new Matrix[model.Bones.Count];
                    model.CopyAbsoluteBoneTransformsTo(transforms);

                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        foreach (Effect effect in mesh.Effects)
                        {
                            // The table's world matrix is its usual transform shifted by a fixed
                            // offset, and it is drawn with the shadow-mapped technique.
                            Matrix world = gettabletransforms();
                            world *= Matrix.CreateTranslation(new Vector3(-149.9f, 0, -83.9f));
                            effect.Parameters["World"].SetValue(world);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                            effect.CurrentTechnique = effect.Techniques["optmisedDrawWithShadowMap"];
                            effect.Parameters["cameraPosition"].SetValue(viewpos);
                        }
                        mesh.Draw();
                    }
                    ScreenManager.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                    // The shared ball vertex buffer is bound once before the loop, and each ball
                    // render reuses it.
                    ballmesh.setvertexbuffer(ScreenManager.GraphicsDevice);
                    foreach (poolball ball in balls)
                    {
                        // A ball that sits exactly at viewpos is skipped, such as when the map is
                        // captured from that ball's own centre, so it isn't drawn around the
                        // camera.
                        if (ball.position != viewpos)
                        {
                            ball.myeffect.Parameters["View"].SetValue(view);
                            ball.myeffect.Parameters["Projection"].SetValue(projection);
                            ball.render(false, false, false, true, view, projection, Matrix.Identity);
                        }
                    }
                }
            }
            // Rendering goes back to the back buffer only after all six faces are done, while view
            // and projection still hold the last face's matrices.
            ScreenManager.GraphicsDevice.SetRenderTarget(null);
        }
    }
}
