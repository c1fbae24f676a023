/*
 * Stand-in for Unity's built-in components and assets: a plain Rigidbody and Physics with a ground
 * plane at y = 0, Collision and Collider, Camera, AudioListener, AudioSource, Light, CanvasGroup,
 * Sprite, Shader and Material. Nothing is rendered or heard.
 */
using System;

namespace UnityEngine
{
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		/// <summary>True where the segment meets the only solid, the ground plane.</summary>
		public static bool Linecast(Vector3 start, Vector3 end)
		{
			return Math.Min(start.y, end.y) <= 0 && Math.Max(start.y, end.y) >= 0;
		}
	}

	public struct ContactPoint
	{
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public ContactPoint[] contacts { get; set; }
		public Vector3 relativeVelocity { get; set; }
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		private Vector3 force, torque;
		private bool grounded;

		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7;
		public Vector3 velocity { get; set; }
		/// <summary>Radians a second about the body's own axes.</summary>
		public Vector3 angularVelocity { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public void AddForce(Vector3 f) { force += f; }
		public void AddRelativeForce(Vector3 f) { force += transform.Rotate(f); }
		public void AddRelativeTorque(Vector3 t) { torque += t; }
		public void AddRelativeTorque(float x, float y, float z) { torque += new Vector3(x, y, z); }

		internal void Step(float dt)
		{
			velocity = (velocity + (force / mass + Physics.gravity) * dt) * Damping(drag, dt);
			Vector3 spin = (angularVelocity + torque / mass * dt) * Damping(angularDrag, dt);
			angularVelocity = spin.magnitude > maxAngularVelocity ? spin.normalized * maxAngularVelocity : spin;
			force = torque = Vector3.zero;
			transform.localEulerAngles += angularVelocity * (float)(dt * Transform.Rad2Deg);
			Vector3 p = transform.position + velocity * dt;
			bool touching = p.y <= 0;
			if (touching) p.y = 0;
			transform.position = p;
			if (touching)
			{
				Collision hit = new Collision { relativeVelocity = velocity, contacts = new[] { new ContactPoint { normal = Vector3.up } } };
				if (velocity.y < 0) velocity = new Vector3(velocity.x, 0, velocity.z);
				gameObject.SendMessage(grounded ? "OnCollisionStay" : "OnCollisionEnter", hit);
			}
			grounded = touching;
		}

		private static float Damping(float drag, float dt) { return Math.Clamp(1 - drag * dt, 0, 1); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;

		/// <summary>One world unit a pixel.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		/// <summary>Set once the source has been played; there are no clips to end.</summary>
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
	}

	/// <summary>Missing art is a blank placeholder with a name.</summary>
	public class Sprite : Object { }

	public class Shader : Object
	{
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		public Material(Shader shader) { name = shader.name; }
	}
}
