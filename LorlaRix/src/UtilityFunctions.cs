using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix.Graphics;

namespace LorlaRix
{
    /// <summary>
    /// Static helpers shared by the engine and the game: random ranges, angles and vectors, target
    /// pickers and a few drawing shortcuts. Angles are radians, measured from +X toward +Y.
    /// </summary>
    public static class UtilityFunctions
    {
        const int mc_nSphereSegments = 24;

        #region Random

        /// <summary>
        /// Uniform in [min, max); the bounds may come in either order.
        /// </summary>
        public static float GenerateRandomBetween(float min, float max)
        {
            return min + (float)GameCore.mRandom.NextDouble() * (max - min);
        }

        /// <summary>
        /// A random value within variance of value; e.g. (Pi, Pi) gives 0 to 2 Pi.
        /// </summary>
        public static float GenerateVariance(float value, float variance)
        {
            return value + GenerateRandomBetween(-variance, variance);
        }

        #endregion

        #region Angles

        public static float RadiansFromDegrees(float degrees)
        {
            return degrees * MathHelper.Pi / 180.0f;
        }

        /// <summary>
        /// Wraps an angle into [0, 2 Pi).
        /// </summary>
        public static float NormalizeAngle(float angle)
        {
            angle = angle % MathHelper.TwoPi;
            if (angle < 0.0f)
                angle += MathHelper.TwoPi;
            if (angle >= MathHelper.TwoPi)
                angle = 0.0f;
            return angle;
        }

        /// <summary>
        /// The direction of a vector in [0, 2 Pi): (0, 1) gives Pi/2 and (0, -1) gives 3 Pi/2.
        /// </summary>
        public static float GetAngleOfVector(Vector2 vector)
        {
            return NormalizeAngle((float)Math.Atan2(vector.Y, vector.X));
        }

        /// <summary>
        /// The unit vector (cos, sin) of an angle.
        /// </summary>
        public static Vector2 GetVectorOfAngle(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public static void GetVectorOfAngle(float angle, ref Vector2 result)
        {
            result.X = (float)Math.Cos(angle);
            result.Y = (float)Math.Sin(angle);
        }

        /// <summary>
        /// Turns current toward target the short way round by at most maxStep. The result stays
        /// continuous with current (it is not wrapped), e.g. 6.2 toward 0.1 by 0.5 gives 6.383.
        /// </summary>
        public static float MoveAngle(float maxStep, float current, float target)
        {
            float difference = NormalizeAngle(target - current);
            if (difference > MathHelper.Pi)
                difference -= MathHelper.TwoPi;

            return current + MathHelper.Clamp(difference, -maxStep, maxStep);
        }

        #endregion

        #region Vectors

        public static Vector2 Vector3ToVector2(this Vector3 vector)
        {
            return new Vector2(vector.X, vector.Y);
        }

        public static Vector2 Vec3ToVec2(Vector3 vector)
        {
            return Vector3ToVector2(vector);
        }

        public static Vector3 Vector2ToVector3(Vector2 vector)
        {
            return new Vector3(vector.X, vector.Y, 0.0f);
        }

        public static Vector3 Vec2ToVec3(Vector2 vector)
        {
            return Vector2ToVector3(vector);
        }

        /// <summary>
        /// The vector with the same direction and the given length; a zero vector stays zero.
        /// </summary>
        public static Vector3 ScaleVectorToLength(Vector3 vector, float length)
        {
            float currentLength = vector.Length();
            if (currentLength == 0.0f)
                return Vector3.Zero;
            return vector * (length / currentLength);
        }

        public static Vector2 ScaleVectorToLength(Vector2 vector, float length)
        {
            float currentLength = vector.Length();
            if (currentLength == 0.0f)
                return Vector2.Zero;
            return vector * (length / currentLength);
        }

        public static bool IsWithinTolerance(float value, float target, float tolerance)
        {
            return Math.Abs(value - target) <= tolerance;
        }

        /// <summary>
        /// Tests two spheres in the XY plane only, ignoring Z: Contains when the first holds the
        /// second entirely.
        /// </summary>
        public static ContainmentType SphereCollsionTest2d(BoundingSphere sphere1, BoundingSphere sphere2)
        {
            float distance = Vector2.Distance(Vector3ToVector2(sphere1.Center), Vector3ToVector2(sphere2.Center));
            if (distance > sphere1.Radius + sphere2.Radius)
                return ContainmentType.Disjoint;
            if (distance + sphere2.Radius <= sphere1.Radius)
                return ContainmentType.Contains;
            return ContainmentType.Intersects;
        }

        #endregion

        #region Target Pickers

        // The pickers skip empty slots and objects that cannot be targeted (dead, not collideable
        // or not damageable), and return null when nothing is left.

        public static Damageable GetRandomObject(IList<Damageable> objects)
        {
            int count = 0;
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null && objects[i].IsTargetable)
                    count++;
            }
            if (count == 0)
                return null;

            int pick = GameCore.mRandom.Next(count);
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null && objects[i].IsTargetable && pick-- == 0)
                    return objects[i];
            }
            return null;
        }

        public static Damageable GetClosestObject(IList<Damageable> objects, Vector3 position)
        {
            Damageable closest = null;
            float closestDistance = float.MaxValue;
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] == null || !objects[i].IsTargetable)
                    continue;
                float distance = Vector3.DistanceSquared(objects[i].mPosition, position);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closest = objects[i];
                }
            }
            return closest;
        }

        /// <summary>
        /// The object with the least Health; on a tie the first one.
        /// </summary>
        public static Damageable GetWeakestObject(IList<Damageable> objects)
        {
            Damageable weakest = null;
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] == null || !objects[i].IsTargetable)
                    continue;
                if (weakest == null || objects[i].Health < weakest.Health)
                    weakest = objects[i];
            }
            return weakest;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws a model outside any GameObject with the camera's view, rotating in X, Y, Z order
        /// then scaling and translating as GameObject does. Alpha is 0 to 1. The effects' alpha
        /// and diffuse colour are restored afterwards, because loaded models share their effects.
        /// </summary>
        public static void DrawModel(Model model, Vector3 position, Vector3 rotation, float scale, float alpha)
        {
            DrawModelWithColor(model, position, rotation, scale, alpha, null);
        }

        public static void DrawModel(Model model, Vector3 position, Vector3 rotation, float scale, float alpha, Vector3 diffuseColor)
        {
            DrawModelWithColor(model, position, rotation, scale, alpha, diffuseColor);
        }

        private static void DrawModelWithColor(Model model, Vector3 position, Vector3 rotation, float scale, float alpha, Vector3? diffuseColor)
        {
            if (model == null)
                return;

            Matrix world = Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationZ(rotation.Z) *
                Matrix.CreateScale(scale) * Matrix.CreateTranslation(position);

            foreach (ModelMesh mesh in model.Meshes)
            {
                Matrix meshWorld = mesh.ParentBone.Transform * world;
                float[] oldAlphas = new float[mesh.Effects.Count];
                Vector3[] oldColors = new Vector3[mesh.Effects.Count];
                for (int i = 0; i < mesh.Effects.Count; i++)
                {
                    BasicEffect basicEffect = mesh.Effects[i] as BasicEffect;
                    if (basicEffect != null)
                    {
                        oldAlphas[i] = basicEffect.Alpha;
                        oldColors[i] = basicEffect.DiffuseColor;
                        basicEffect.Alpha = alpha;
                        if (diffuseColor.HasValue)
                            basicEffect.DiffuseColor = diffuseColor.Value;
                        basicEffect.World = meshWorld;
                        basicEffect.View = GameCore.mCamera.View;
                        basicEffect.Projection = GameCore.mCamera.Projection;
                    }
                    else
                    {
                        mesh.Effects[i].Parameters["World"].SetValue(meshWorld);
                        mesh.Effects[i].Parameters["View"].SetValue(GameCore.mCamera.View);
                        mesh.Effects[i].Parameters["Projection"].SetValue(GameCore.mCamera.Projection);
                    }
                }

                mesh.Draw();

                for (int i = 0; i < mesh.Effects.Count; i++)
                {
                    BasicEffect basicEffect = mesh.Effects[i] as BasicEffect;
                    if (basicEffect != null)
                    {
                        basicEffect.Alpha = oldAlphas[i];
                        basicEffect.DiffuseColor = oldColors[i];
                    }
                }
            }
        }

        /// <summary>
        /// Outlines a sphere's circle in the XY plane with GameCore's line manager (nothing when
        /// there is none), using lineRadius as the half-width of the outline in world units.
        /// </summary>
        public static void Draw2dBoundingSphere(BoundingSphere sphere, float lineRadius, Color color)
        {
            if (GameCore.mLineManager == null)
                return;

            List<Line> lines = new List<Line>(mc_nSphereSegments);
            Vector2 center = Vector3ToVector2(sphere.Center);
            Vector2 lastPoint = center + new Vector2(sphere.Radius, 0.0f);
            for (int i = 1; i <= mc_nSphereSegments; i++)
            {
                Vector2 point = center + GetVectorOfAngle(MathHelper.TwoPi * i / mc_nSphereSegments) * sphere.Radius;
                lines.Add(new Line(lastPoint, point));
                lastPoint = point;
            }

            GameCore.mLineManager.Draw(lines, lineRadius, color);
        }

        #endregion
    }
}
