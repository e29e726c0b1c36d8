// Stand-in for the engine member the match's result screen calls (Unity's
// Transform.Rotate(axis, angle)).
namespace UnityEngine
{
    public partial class Transform
    {
        /// <summary>Turns by angle degrees about the axis; exact for the x, y and z axes.</summary>
        public void Rotate(Vector3 axis, float angle) { Rotate(axis / axis.magnitude * angle); }
    }
}
