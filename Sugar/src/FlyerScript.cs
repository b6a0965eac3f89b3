/*
 * Hides the icon at once and destroys the whole object only after its particle system has
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sugar
{
	namespace Effects
	{
		public class FlyerScript : MonoBehaviour
		{
			public GameObject Icon;
			public ParticleSystem ParticleSystem;

			public void Destroy()
			{
				this.Icon.SetActive(false);
				this.StartCoroutine(DestroyParticleSystem());
			}

			private IEnumerator DestroyParticleSystem()
			{
				while (this.ParticleSystem.IsAlive())
				{
					// Yielding a plain value resumes on the next frame, so IsAlive is checked once
					// per frame.
					yield return false;
				}

				Destroy(this.gameObject);
			}
		}
	}
}
