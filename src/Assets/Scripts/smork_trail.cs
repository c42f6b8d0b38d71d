/*
 * Launches a short-lived smoke particle with random drag, trail widths and trail time and a random
 * push, and destroys it after a lifetime derived from the trail width.
 */
using System;
using UnityEngine;

[Serializable]
public class smork_trail : MonoBehaviour
{
		public float force;
		public TrailRenderer trailRenderer;
		
		public virtual void Start ()
		{
				GetComponent<Rigidbody>().drag = UnityEngine.Random.Range(0f, 1f);
				trailRenderer.endWidth = (0.5f + (UnityEngine.Random.value * 1));
				trailRenderer.startWidth = (0.1f + (UnityEngine.Random.value * 0.1f));
				trailRenderer.time = (0.3f + UnityEngine.Random.value);
				GetComponent<Rigidbody>().useGravity = true;
				trailRenderer.enabled = true;
				// Horizontal force is in [-force, force] and upward force in [0, force], and all
				// of it is scaled by 0.5–1.5.
				GetComponent<Rigidbody>().AddForce((new Vector3(UnityEngine.Random.Range(-force, force), UnityEngine.Random.Range(0, force), UnityEngine.Random.Range(-force, force)) * (0.5f + UnityEngine.Random.value)));
				// The lifetime is endWidth plus 2 seconds, which falls between 2.5 and 3.5
				// seconds.
				UnityEngine.Object.Destroy(gameObject, (trailRenderer.endWidth + 2));
		}
		
		public virtual void Main ()
		{
		}
}
