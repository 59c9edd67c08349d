// Stand-in for Unity's rendering components (Renderer, SpriteRenderer, Sprite, ParticleSystem,
// Camera, Gizmos): nothing is drawn here, so they only hold the values scripts set and read.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public bool isPlaying { get; private set; }
        // Particles emitted so far (none ever die: there is no simulation).
        public int particleCount { get; private set; }

        public void Emit(int count) { particleCount += count; }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system.isPlaying = true;
            }
        }
    }

    // An orthographic camera looking along +z: the screen spans 2 * orthographicSize world units
    // vertically and that times the screen's aspect horizontally, centred on the camera.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                (position.y / Screen.height - 0.5f) * 2 * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    // Editor-only drawing: there is no scene view here.
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
