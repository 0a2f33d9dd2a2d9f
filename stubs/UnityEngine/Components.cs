// Stand-in for Unity's physics queries, UI, audio and the components that draw or animate. There
// is no simulation and no drawing: each keeps its state; Physics.Raycast and Linecast test the
// enabled box colliders of active objects along the line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public float mass = 1;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>An axis-aligned box of the given size around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));
        }

        /// <summary>The nearest box the ray enters within maxDistance; boxes it starts in are passed.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                // The box stays aligned to the world axes and ignores the object's rotation and
                // scale, whereas Unity's BoxCollider turns and scales with its transform.
                Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
                float near = float.MinValue, far = float.MaxValue;
                float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3; i++)
                {
                    // On an axis the ray does not move along, a miss is certain if the origin lies
                    // outside the box's span on that axis; setting far below any near makes the
                    // check that follows fail.
                    if (Math.Abs(v[i]) < 1e-9) { if (o[i] < lo[i] || o[i] > hi[i]) far = float.MinValue; continue; }
                    float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near > 0 && near <= maxDistance && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near, point = origin + d * near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { }
    public class Avatar : Object { }

    public class RenderTexture : Object
    {
        public int discarded;
        public void DiscardContents() { discarded++; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public AudioClip lastOneShot;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag: no sound plays, and isPlaying stays true until Stop, while in Unity
        /// it turns false once a clip that does not loop has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); } }
    }

    public class GUITexture : Behaviour
    {
        public Color color;
    }

    public class MeshRenderer : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        /// <summary>
        /// Only sets isPlaying; no particles are emitted and, unlike Unity, the flag never turns
        /// false again.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        readonly Dictionary<AvatarIKGoal, float> positionWeights = new Dictionary<AvatarIKGoal, float>(), rotationWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> rotations = new Dictionary<AvatarIKGoal, Quaternion>();

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { positionWeights[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { rotationWeights[goal] = value; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { positions[goal] = goalPosition; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { rotations[goal] = goalRotation; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return positionWeights.GetValueOrDefault(goal); }
        public float GetIKRotationWeight(AvatarIKGoal goal) { return rotationWeights.GetValueOrDefault(goal); }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return positions.GetValueOrDefault(goal); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}
