using UnityEngine;
using Sugar.UI;
using Sugar.WorldObjects.Items.Specialty;

namespace Sugar {
	namespace Effects {
		public class CofferCollectionEffectScript : MonoBehaviour {
			// * Public

			public ParticleSystem ParticleSystem;

			// * Private
			
			private const float maxCoinSpawnRate = 300f;
			private const float lifetimeScaler = 2.5f;

			private CofferController coffer;
			private Transform cofferTransform;
			private ParticleSystem.Particle[] particles;
			private Camera uiCamera;
			private Camera worldCamera;

			private int particlesAlive;
			private int collectionAmount;

			// * Hide in Inspector
			
			[HideInInspector]
			public Vector3 target;
			
			[HideInInspector]
			public Vector3 localTarget;
			
			// * Static functions
			
			public static CofferCollectionEffectScript Create(CofferController coffer, int collectionAmount, Camera worldCamera, Camera uiCamera) 
			{
    			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Effects/CofferCollection/CofferCollection"));
    			CofferCollectionEffectScript script = go.GetComponent<CofferCollectionEffectScript>();
    			script.Initialize(coffer, collectionAmount, worldCamera, uiCamera);
    			
    			// * Set particle sizes
    			float scale = BaseCanvas.DetermineScale();
    			float height = Screen.height / 2f;
    			float EffectDimensions = 32 / height;
    			script.ParticleSystem.startSize = EffectDimensions * scale;
    			
    			return script;
			}
			
			// * Public methods
			
			public void Run(Vector3 target)  {
				// * Set the target
				this.target = target;
				
				// *  Set the emission rate from the number of items collected and the size of the coffer
				// *	Each level upgrade adds 10%
				float cofferEmission = Mathf.Ceil(maxCoinSpawnRate * collectionAmount / coffer.Capacity) 
									* (1f + (0.1f * coffer.Level));				
				// * Set minimum emission of 6
				ParticleSystem.emissionRate = Mathf.Max(cofferEmission, 6f);
				
				// * Calculate the target distance
				localTarget = transform.InverseTransformPoint(target);
				localTarget.z = 0;
				
				// * Set the lifetime as a function of the target distance
				float lifetime = localTarget.magnitude / lifetimeScaler;
				// Particles travel 2.5 local units per second of lifetime. The collect sound is
				// timed to play when they should arrive.
				ParticleSystem.startLifetime = lifetime;
				
				// * Shoot the coins
				ParticleSystem.Play ();

				// * Play Coin Collect Sound
				Sugar.Common.Utility.Wait(lifetime, () =>
				{
					Application.SystemServices.AudioManager.PlaySound("collectui");
				});
			}
			
			// * Unity functions
			
			public void LateUpdate() {
				// * Update the origin so it doesn't lag
				SetPosition();
				
				// * Update target
				localTarget = transform.InverseTransformPoint(target);
				localTarget.z = 0;
				
				// * Update the lifetime continuously
				ParticleSystem.startLifetime = localTarget.magnitude / lifetimeScaler;
				
				particlesAlive = ParticleSystem.GetParticles(particles);
				ParticleSystem.Particle particle;
				Vector3 accel;
				float dampen;
				float dt = Time.deltaTime;
				for (int i=0; i<particlesAlive; i++) {
					particle = particles[i];

					// * This is a simple hack to prevent an asymptote at the end of the lifetime

					dampen = Mathf.Exp(-5f * (1f - (particle.lifetime / particle.startLifetime)));
					accel = 2 * (localTarget - particle.position - particle.velocity * particle.lifetime) / 
							(Mathf.Pow(particle.lifetime, 2) * dampen);

					particles[i].velocity += dampen * accel * dt;
				}
				ParticleSystem.SetParticles(particles, particlesAlive);

				// The object destroys itself only once emission has stopped and the last particle
				// is gone.
				if (ParticleSystem.isStopped && particlesAlive == 0)
				{
					Destroy (gameObject);
				}
			}
			
			// * Private methods
			
			void Initialize(CofferController coffer, int collectionAmount, Camera worldCamera, Camera uiCamera)
			{
				this.coffer = coffer;
				this.collectionAmount = collectionAmount;
				cofferTransform = coffer.RenderedItem.UnityGameObject.transform;
				transform.SetParent (cofferTransform, true);
				
				this.worldCamera = worldCamera;
				this.uiCamera = uiCamera;
				// The buffer is sized once, so changing maxParticles later is not picked up here.
				particles = new ParticleSystem.Particle[ParticleSystem.maxParticles];

				// * Set initial target, position, and rotation
				SetPosition();			
			}
			
			void SetPosition()
			{
				// Rotation is reset so that local-space targets match screen axes.
				transform.rotation = Quaternion.identity;
				Vector3 setPosition = worldCamera.WorldToScreenPoint(coffer.RenderedItem.GetWorldCenter());
				setPosition.z = 0;
				Vector3 newPosition = uiCamera.ScreenToWorldPoint(setPosition);
				transform.position = newPosition;
			}
		}
	}
}
