// Stand-in for the game engine (UnityEngine): particle systems that emit nothing visible.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
	}
}
