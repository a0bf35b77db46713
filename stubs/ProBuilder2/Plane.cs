// A small working replacement for the ProBuilder members that HighlightNearestFace calls, written
// from that caller; not ProBuilder. It makes a flat plane of quad faces and keeps a material and a
// colour per face. Nothing is drawn, so the mesh calls have nothing to build.
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis
    {
        Up
    }

    public class pb_Face
    {
        public int[] distinctIndices;
        public Material material;
        public Color color = Color.white;
    }

    public class pb_Object : MonoBehaviour
    {
        public Vector3[] vertices;
        public pb_Face[] faces;

        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
            foreach (pb_Face face in faces) face.material = material;
        }

        public void SetFaceColor(pb_Face face, Color color)
        {
            face.color = color;
        }

        public void ToMesh()
        {
        }

        public void Refresh()
        {
        }

        public void RefreshColors()
        {
        }
    }

    public static class pb_Constant
    {
        public static readonly Material DefaultMaterial = new Material { name = "Default" };
    }

    public static class pb_ShapeGenerator
    {
        // A width by height plane on X and Z with Y up, centred on its local origin and cut into
        // (widthCuts + 1) by (heightCuts + 1) quad faces over a shared grid of vertices.
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis)
        {
            int columns = widthCuts + 1, rows = heightCuts + 1;
            Vector3[] vertices = new Vector3[(columns + 1) * (rows + 1)];
            for (int z = 0; z <= rows; z++)
            {
                for (int x = 0; x <= columns; x++)
                {
                    vertices[z * (columns + 1) + x] = new Vector3(width * x / columns - width / 2, 0, height * z / rows - height / 2);
                }
            }
            pb_Face[] faces = new pb_Face[columns * rows];
            for (int z = 0; z < rows; z++)
            {
                for (int x = 0; x < columns; x++)
                {
                    int corner = z * (columns + 1) + x;
                    faces[z * columns + x] = new pb_Face { distinctIndices = new int[] { corner, corner + 1, corner + columns + 1, corner + columns + 2 } };
                }
            }
            pb_Object plane = new GameObject("Plane").AddComponent<pb_Object>();
            plane.vertices = vertices;
            plane.faces = faces;
            return plane;
        }
    }
}
