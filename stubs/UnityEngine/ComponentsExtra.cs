// Stand-in for the engine members that the remaining components call (Unity's
// Transform.Rotate(x, y, z) and Vector2.Normalize()).
namespace UnityEngine
{
    public partial class Transform
    {
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
    }

    public static class Vector2Extra
    {
        /// <summary>Makes the vector one unit long (a zero vector stays zero).</summary>
        public static void Normalize(this ref Vector2 v)
        {
            float m = v.magnitude;
            v = m > 1E-05f ? new Vector2(v.x / m, v.y / m) : new Vector2(0, 0);
        }
    }
}
