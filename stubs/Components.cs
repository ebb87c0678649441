// A plain stand-in for the Unity engine's components (UnityEngine, UnityEngine.UI, TMPro,
// UnityEngine.SceneManagement), with only the members the game calls. A body keeps what code or
// the host gives it: nothing is simulated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        RigidbodyConstraints2D frozen;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        /// <summary>
        /// Freezing an axis stops the body's motion along it.
        /// </summary>
        public RigidbodyConstraints2D constraints
        {
            get { return frozen; }
            set
            {
                frozen = value;
                velocity = new Vector2(value.HasFlag(RigidbodyConstraints2D.FreezePositionX) ? 0f : velocity.x, value.HasFlag(RigidbodyConstraints2D.FreezePositionY) ? 0f : velocity.y);
                angularVelocity = value.HasFlag(RigidbodyConstraints2D.FreezeRotation) ? 0f : angularVelocity;
            }
        }

        public void AddForce(Vector2 force)
        {
            // The force is added to the velocity at once, as given. Unity's default force mode
            // instead accelerates the body by force over mass during the physics step.
            velocity += force;
        }

        public void AddTorque(float torque)
        {
            // Likewise the torque is added to angular velocity unscaled. Unity divides it by the
            // body's inertia over the step.
            angularVelocity += torque;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;

        public override string ToString() => "motorSpeed " + motorSpeed;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
    }

    public class HingeJoint2D : Joint2D
    {
        public JointMotor2D motor;
    }

    public class FixedJoint2D : Joint2D
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
    }

    public class Animator : Behaviour
    {
        [SerializeField] Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, 0f, 1f); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the frame, as in Unity.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;

        /// <summary>
        /// Nothing is drawn, so the fade lands at once.
        /// </summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            color = new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : color.a);
        }
    }
}
