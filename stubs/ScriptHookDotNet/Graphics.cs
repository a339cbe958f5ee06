// Stand-in of the game's .NET script hook, not the real one: nothing is rendered; each draw call
// prints one line saying what would be drawn and where, in the units the script set.
using System;
using System.Drawing;

namespace GTA
{
    public enum FontScaling { FontSize, ScreenUnits }

    public class Graphics
    {
        public FontScaling Scaling { get; set; }

        public void DrawText(string text, float x, float y)
        {
            Game.Print("draw", "text \"" + text + "\" at " + Game.Format(x) + ", " + Game.Format(y));
        }

        public void DrawText(string text, float x, float y, Font font)
        {
            DrawText(text, x, y);
        }

        public void DrawSprite(Texture texture, float x, float y, float width, float height, float rotation, Color color)
        {
            Game.Print("draw", "sprite " + texture.Number + " at " + Game.Format(x) + ", " + Game.Format(y)
                + " size " + Game.Format(width) + " x " + Game.Format(height));
        }

        /// <summary>Prints where the sprite's centre lands and the angle, in radians, it is turned by.</summary>
        public void DrawSprite(Texture texture, Matrix matrix, Color color)
        {
            Vector3 centre = matrix.TransformPoint(new Vector3(0.5f, 0.5f, 0f));
            Game.Print("draw", "sprite " + texture.Number + " centre " + Game.Format(centre.X) + ", " + Game.Format(centre.Y)
                + " turned " + Game.Format(matrix.AngleZ));
        }

        public void DrawRectangle(RectangleF rectangle, Color color)
        {
            Game.Print("draw", "rectangle at " + Game.Format(rectangle.X) + ", " + Game.Format(rectangle.Y)
                + " size " + Game.Format(rectangle.Width) + " x " + Game.Format(rectangle.Height));
        }
    }

    /// <summary>Texture data are kept unread; textures are told apart by the order they were made in.</summary>
    public class Texture
    {
        static int made;
        internal readonly int Number;

        public Texture(byte[] data) { Number = ++made; }
    }

    public class Font
    {
        public Font(float size, FontScaling scaling) { }

        public Color Color { get; set; }
    }

    public struct ColorIndex
    {
        readonly Color color;

        ColorIndex(Color color) { this.color = color; }

        public static readonly ColorIndex White = new ColorIndex(Color.White);

        public static explicit operator Color(ColorIndex index) { return index.color; }
    }

    /// <summary>A 4x4 transform applied to row vectors, so a * b does a first, then b.</summary>
    public class Matrix
    {
        readonly float[,] m = new float[4, 4];
        /// <summary>The angle, in radians, the transform turns by about Z, summed over its rotations.</summary>
        internal float AngleZ;

        static Matrix Identity()
        {
            Matrix r = new Matrix();
            for (int i = 0; i < 4; i++) r.m[i, i] = 1;
            return r;
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix r = Identity();
            r.m[3, 0] = x; r.m[3, 1] = y; r.m[3, 2] = z;
            return r;
        }

        public static Matrix Scaling(float x, float y, float z)
        {
            Matrix r = Identity();
            r.m[0, 0] = x; r.m[1, 1] = y; r.m[2, 2] = z;
            return r;
        }

        public static Matrix RotationZ(float angle)
        {
            Matrix r = Identity();
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            r.m[0, 0] = c; r.m[0, 1] = s; r.m[1, 0] = -s; r.m[1, 1] = c;
            r.AngleZ = angle;
            return r;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix r = new Matrix();
            r.AngleZ = a.AngleZ + b.AngleZ;
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r.m[i, j] += a.m[i, k] * b.m[k, j];
            return r;
        }

        internal Vector3 TransformPoint(Vector3 v)
        {
            return new Vector3(v.X * m[0, 0] + v.Y * m[1, 0] + v.Z * m[2, 0] + m[3, 0],
                v.X * m[0, 1] + v.Y * m[1, 1] + v.Z * m[2, 1] + m[3, 1],
                v.X * m[0, 2] + v.Y * m[1, 2] + v.Z * m[2, 2] + m[3, 2]);
        }
    }
}
