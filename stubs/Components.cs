// Stand-in for the game engine's built-in components and assets (UnityEngine): bodies, colliders,
// sound, animation, materials, lights and render settings. They hold their values; the engine
// stand-in moves bodies and agents; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationY = 32
    }

    // Integrates force / mass and gravity into velocity, applies drag and moves its object, which
    // stays on and stands level on the ground, the plane y = 0.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public void AddForce(Vector3 f)
        {
            force += f;
        }
    }

    // A sphere around its object's position.
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public float volume = 1;
        public float pitch = 1;
        public bool mute;
        // The clip of the last PlayOneShot.
        public AudioClip oneShot;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShot = clip;
        }
    }

    public enum HumanBodyBones { Spine, Chest }

    public enum AvatarIKGoal { LeftHand, RightHand }

    public enum AvatarIKHint { LeftElbow, RightElbow }

    // Holds the IK targets that scripts set in the IK pass, so they can be read back.
    public class Animator : Behaviour
    {
        Dictionary<string, object> ik = new Dictionary<string, object>();

        public void SetLookAtPosition(Vector3 p) { ik["look"] = p; }
        public void SetLookAtWeight(float w) { ik["lookWeight"] = w; }
        public void SetBoneLocalRotation(HumanBodyBones bone, Quaternion r) { ik["bone" + bone] = r; }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 p) { ik["hint" + hint] = p; }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float w) { ik["hintWeight" + hint] = w; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 p) { ik["position" + goal] = p; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float w) { ik["positionWeight" + goal] = w; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion r) { ik["rotation" + goal] = r; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float w) { ik["rotationWeight" + goal] = w; }

        public Vector3 GetLookAtPosition() { return (Vector3)ik["look"]; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return (Vector3)ik["position" + goal]; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }

        public Vector2 GetTextureOffset(string property) { return offsets.TryGetValue(property, out Vector2 o) ? o : new Vector2(0, 0); }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        Material[] own;

        // This renderer's own copies of its materials, made on first use.
        public Material[] materials
        {
            get
            {
                if (own == null)
                {
                    own = sharedMaterials.Select(m => new Material(m)).ToArray();
                }
                return own;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials = new[] { value }; } }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientEquatorColor;
        public static Color ambientGroundColor;
        public static Color ambientSkyColor;
        public static Color ambientLight;
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox, Trilight, Flat, Custom }
}

namespace UnityEngine.AI
{
    // While enabled, walks its object straight to the last destination at speed units a second.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3? destination;

        public void SetDestination(Vector3 target)
        {
            destination = target;
        }
    }
}
