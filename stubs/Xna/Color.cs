// Stand-in for Microsoft.Xna.Framework.Color of the game's engine XNA (no package serves XNA for net48): it keeps the four values.
namespace Microsoft.Xna.Framework
{
    public struct Color
    {
        public byte R, G, B, A;

        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }
    }
}
