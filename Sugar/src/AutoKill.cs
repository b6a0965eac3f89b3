using UnityEngine;

namespace Sugar
{
	namespace Effects
	{
		/// <summary>
		/// Automatically destroys attached gameObject if its ParticleSystem is finished.
		/// </summary>
		public class AutoKill : MonoBehaviour {
			private ParticleSystem particles;

			/// <summary>
			/// Start caches the ParticleSystem, which must be on the same GameObject, otherwise
			/// Update fails.
			/// </summary>
			void Start()
			{
				particles = GetComponent<ParticleSystem> ();
			}

			void Update()
			{
				if (!particles.IsAlive ()) 
				{
					Destroy (gameObject);
				}
			}
		}
	}
}
