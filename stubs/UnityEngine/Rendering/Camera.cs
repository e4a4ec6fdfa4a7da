// Engine stand-in: UnityEngine.Camera, a perspective camera's transform math (no rendering).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveGameObjects)
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                            return c;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z;
            float d = Mathf.Abs(z) < 1e-6f ? 1e-6f : z;
            float x = local.x / (d * tan * aspect);
            float y = local.y / (d * tan);
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ViewportPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = new Vector3((pos.x * 2f - 1f) * tan * aspect, (pos.y * 2f - 1f) * tan, 1f);
            Vector3 world = transform.rotation * dir;
            return new Ray(transform.position + world.normalized * nearClipPlane, world);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return ViewportPointToRay(new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z));
        }
    }
}
