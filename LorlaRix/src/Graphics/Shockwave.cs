/*
 * Models waves spreading from an origin point and hands them, one at a time, to a
 * ShockwavePostProcess to draw. Each Shockwave moves its distance by velocity and acceleration and
 * shrinks its half-width and distortion power linearly to zero over its decay time, after which it
 * is dead. ShockwaveManager keeps one static list: UpdateShockwaves steps every wave and removes
 * dead ones, and RenderShockwaves passes each wave in insertion order, so each later wave
 * processes an image that already includes the earlier ones.
 */
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace LorlaRix.Graphics
{
    public class Shockwave
    {
        private Vector2 m_oWaveOrigin;
        /// <summary>
        /// Current distance from the origin; changed by velocity in Update and compared with the
        /// post process's MaxDist before drawing.
        /// </summary>
        private float m_fDist;
        private float m_fVelocity;
        private float m_fAcceleration;
        private float m_fInitialHalfWidth;
        private float m_fHalfWidth;
        private float m_fDecayTime;
        private float m_fTime;
        private float m_fDistortionPower;
        private float m_fInitialDistortionPower;
        private Color m_oWaveColor;

        /// <summary>
        /// Alive while elapsed time is below the decay time, so a decay time of zero or less makes
        /// a freshly set wave dead at once.
        /// </summary>
        public bool IsAlive
        {
            get
            {
                if (m_fTime >= m_fDecayTime)
                    return false;
                return true;
            }
        }

        public Vector2 WaveOrigin
        {
            get { return m_oWaveOrigin; }
        }

        public float Velocity
        {
            get { return m_fVelocity; }
        }

        public float Acceleration
        {
            get { return m_fAcceleration; }
        }

        public float InitialHalfWidth
        {
            get { return m_fInitialHalfWidth; }
        }

        public float HalfWidth
        {
            get { return m_fHalfWidth; }
        }

        public float DecayTime
        {
            get { return m_fDecayTime; }
        }

        public float Time
        {
            get { return m_fTime; }
        }

        public float DistortionPower
        {
            get { return m_fDistortionPower; }
        }

        public float InitialDistortionPower
        {
            get { return m_fInitialDistortionPower; }
        }

        public Color WaveColor
        {
            get { return m_oWaveColor; }
        }

        public Shockwave()
        {
            // Decay 0 with time 1 leaves the wave dead, so it neither updates nor draws until Set
            // is called.
            m_fDecayTime = 0.0f;
            m_fTime = 1.0f;
        }

        public Shockwave(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime)
        {
            // Overloads without a distortion power use 0.25, and those without a color use white.
            Set(oWaveOrigin, fInitialDist, fVelocity, fAcceleration, fInitialHalfWidth, fDecayTime, 0.25f, Color.White);
        }

        public Shockwave(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime, float fInitialDistortionPower)
        {
            Set(oWaveOrigin, fInitialDist, fVelocity, fAcceleration, fInitialHalfWidth, fDecayTime, fInitialDistortionPower, Color.White);
        }

        public Shockwave(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime, Color oWaveColor)
        {
            Set(oWaveOrigin, fInitialDist, fVelocity, fAcceleration, fInitialHalfWidth, fDecayTime, 0.25f, oWaveColor);
        }

        public Shockwave(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime, float fInitialDistortionPower, Color oWaveColor)
        {
            Set(oWaveOrigin, fInitialDist, fVelocity, fAcceleration, fInitialHalfWidth, fDecayTime, fInitialDistortionPower, oWaveColor);
        }

        public void Set(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime)
        {
            Set(oWaveOrigin, fInitialDist, fVelocity, fAcceleration, fInitialHalfWidth, fDecayTime, 0.25f, Color.White);
        }

        public void Set(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime, float fInitialDistortionPower)
        {
            Set(oWaveOrigin, fInitialDist, fVelocity, fAcceleration, fInitialHalfWidth, fDecayTime, fInitialDistortionPower, Color.White);
        }

        public void Set(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime, Color oWaveColor)
        {
            Set(oWaveOrigin, fInitialDist, fVelocity, fAcceleration, fInitialHalfWidth, fDecayTime, 0.25f, oWaveColor);
        }

        /// <summary>
        /// Every overload ends here; resetting the clock lets Set revive a dead wave, and the
        /// initial half-width and power become the current values.
        /// </summary>
        public void Set(Vector2 oWaveOrigin, float fInitialDist, float fVelocity, float fAcceleration, float fInitialHalfWidth, float fDecayTime, float fInitialDistortionPower, Color oWaveColor)
        {
            m_oWaveOrigin = oWaveOrigin;
            m_fDist = fInitialDist;
            m_fVelocity = fVelocity;
            m_fAcceleration = fAcceleration;
            m_fInitialHalfWidth = fInitialHalfWidth;
            m_fHalfWidth = fInitialHalfWidth;
            m_fDecayTime = fDecayTime;
            m_fTime = 0.0f;
            m_fInitialDistortionPower = fInitialDistortionPower;
            m_fDistortionPower = fInitialDistortionPower;
            m_oWaveColor = oWaveColor;
        }

        //use this to update wave parameters
        public void Update(GameTime oGameTime)
        {
            if (IsAlive)
            {
                // Velocity changes before distance, so each step uses the new speed. Example:
                // velocity 100, acceleration -50, 0.5 s frame gives velocity 75, distance plus
                // 37.5, time 0.5.
                m_fVelocity += m_fAcceleration * (float)oGameTime.ElapsedGameTime.TotalSeconds;
                m_fDist += m_fVelocity * (float)oGameTime.ElapsedGameTime.TotalSeconds;
                m_fTime += (float)oGameTime.ElapsedGameTime.TotalSeconds;
                // Fraction of life left, falling from 1 to 0. With decay 2 and time 0.5, t is
                // 0.75, so width and power are three quarters of their start. A frame overshooting
                // the decay time makes t negative, but the wave is then dead and is not drawn.
                float t = 1.0f - (m_fTime / m_fDecayTime);
                m_fHalfWidth = m_fInitialHalfWidth * t;
                m_fDistortionPower = m_fInitialDistortionPower * t;
            }
        }

        //use this to render the wave
        public void Render(ShockwavePostProcess oShockwavePostProcess, RenderTarget2D oRenderTarget)
        {
            if (IsAlive && (oShockwavePostProcess != null) && (m_fDist < oShockwavePostProcess.MaxDist))
            {
                // The one post process serves every wave, so this wave's values are copied in
                // right before its draw.
                oShockwavePostProcess.DistortionPower = m_fDistortionPower;
                oShockwavePostProcess.WaveDist = m_fDist;
                oShockwavePostProcess.WaveHalfWidth = m_fHalfWidth;
                oShockwavePostProcess.WaveOrigin = m_oWaveOrigin;
                oShockwavePostProcess.WaveColor = m_oWaveColor;
                // Null means the back buffer is processed in place; otherwise oRenderTarget is
                // scratch for reprocessing the topmost stacked target, blended back with alpha,
                // and nothing is drawn when the stack is empty.
                if (oRenderTarget == null)
                    oShockwavePostProcess.ApplyPostProcessToBackBuffer();
                else
                    oShockwavePostProcess.ApplyPostProcessToCurrentRenderTarget(oRenderTarget, SpriteBlendMode.AlphaBlend);
            }
        }
    }

    public static class ShockwaveManager
    {
        private static List<Shockwave> ms_oShockwaves = new List<Shockwave>();

        public static List<Shockwave> Shockwaves
        {
            get { return ms_oShockwaves; }
        }

        static public void AddShockwave(Shockwave oShockwave)
        {
            ms_oShockwaves.Add(oShockwave);
        }

        static public void UpdateShockwaves(GameTime oGameTime)
        {
            // Walking backward keeps RemoveAt from shifting an unvisited wave into the current
            // index and skipping it.
            for (int i = ms_oShockwaves.Count - 1; i >= 0; --i)
            {
                ms_oShockwaves[i].Update(oGameTime);
                if (!ms_oShockwaves[i].IsAlive)
                    ms_oShockwaves.RemoveAt(i);
            }
        }

        static public void RenderShockwaves(ShockwavePostProcess oShockwavePostProcess, RenderTarget2D oRenderTarget)
        {
            for (int i = 0; i < ms_oShockwaves.Count; ++i)
            {
                ms_oShockwaves[i].Render(oShockwavePostProcess, oRenderTarget);
            }
        }
    }
}
