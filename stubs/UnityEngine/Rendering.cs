// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): UI, rendering, camera and audio as data holders; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Cubemap : Texture { }
    public class AudioClip : Object { public float length = 1; }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public Material[] materials = { new Material() };
        public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { materials = new[] { value }; } }
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Canvas : Behaviour { public int sortingOrder; }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
    }

    // A curve through its keys, straight from key to key.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            // Between keys the value is a straight blend; Unity's curve follows each key's in and
            // out tangents, so only the values at the keys themselves agree.
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
            return keys[keys.Length - 1].value;
        }
    }

    // A perspective camera; its conversions are plain math on its transform and the screen size.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float depth;
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.AllComponents())
                    if (c is Camera cam && cam.enabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }
        float Tan { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        static float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.InverseTransformDirection(p - transform.position);
            float z = c.z == 0 ? 0.0001f : c.z;
            return new Vector3((c.x / (z * Tan * Aspect) + 1) * 0.5f * Screen.width, (c.y / (z * Tan) + 1) * 0.5f * Screen.height, c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float x = (s.x / Screen.width * 2 - 1) * s.z * Tan * Aspect, y = (s.y / Screen.height * 2 - 1) * s.z * Tan;
            return transform.position + transform.TransformDirection(new Vector3(x, y, s.z));
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position); }
        /// <summary>
        /// Nothing is rendered and true is always returned; Unity draws the scene into the cubemap
        /// and can return false when that fails.
        /// </summary>
        public bool RenderToCubemap(Cubemap cubemap) { return true; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class RawImage : MaskableGraphic { public Texture texture; }
    public class BaseRaycaster : UIBehaviour { }
    public class GraphicRaycaster : BaseRaycaster { }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }
    public class Button : Selectable, IPointerClickHandler
    {
        [NonSerialized] public Events.UnityEvent onClick = new Events.UnityEvent();
        /// <summary>
        /// Any pointer button counts here; Unity's Button responds only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) onClick.Invoke(); }
    }

    public abstract class BaseVertexEffect : UIBehaviour
    {
        public abstract void ModifyVertices(List<UIVertex> verts);
    }
}
