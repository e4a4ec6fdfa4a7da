// Engine stand-in: GameObject.CreatePrimitive. A primitive gets a MeshFilter with the shape's
// shared mesh, a MeshRenderer with the default material and the collider Unity gives that shape.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public sealed partial class GameObject
    {
        static readonly Dictionary<PrimitiveType, Mesh> s_PrimitiveMeshes = new Dictionary<PrimitiveType, Mesh>();
        static Material s_DefaultMaterial;

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = PrimitiveMesh(type);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            if (!s_DefaultMaterial)
                s_DefaultMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            go.AddComponent<MeshRenderer>().sharedMaterial = s_DefaultMaterial;
            switch (type)
            {
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    go.AddComponent<CapsuleCollider>();
                    break;
                default:
                    go.AddComponent<MeshCollider>().sharedMesh = mesh;
                    break;
            }
            return go;
        }

        static Mesh PrimitiveMesh(PrimitiveType type)
        {
            Mesh mesh;
            if (s_PrimitiveMeshes.TryGetValue(type, out mesh) && mesh)
                return mesh;
            Vector3 size;
            switch (type)
            {
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    size = new Vector3(1f, 2f, 1f);
                    break;
                case PrimitiveType.Plane:
                    size = new Vector3(10f, 0f, 10f);
                    break;
                case PrimitiveType.Quad:
                    size = new Vector3(1f, 1f, 0f);
                    break;
                default:
                    size = Vector3.one;
                    break;
            }
            mesh = new Mesh { name = type.ToString(), bounds = new Bounds(Vector3.zero, size) };
            s_PrimitiveMeshes[type] = mesh;
            return mesh;
        }
    }
}
