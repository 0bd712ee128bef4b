// Stand-in for VacuumShaders' Flat Mesh Generator: flat-shaded meshes from a renderer's mesh, a terrain's heights, and a combined group.
using System.Collections.Generic;
using UnityEngine;

namespace VacuumShaders.FlatMeshGenerator
{
    [System.Serializable]
    public class FlatMeshOptions
    {
        public Color vertexColor = Color.white;
        public bool useMaterialColor = true;
    }

    [System.Serializable]
    public class FlatTerrainOptions
    {
        public Color vertexColor = Color.white;
    }

    public static class FlatMeshGenerator
    {
        public enum CONVERTION_INFO { GET_FLAT, NO_RENDERER, NO_MESH, NO_TERRAIN_DATA }
        public enum COMBINE_INFO { GET_FLAT, NO_TRANSFORM, NO_MESHES }

        /// <summary>Each triangle of the renderer's mesh gets its own three vertices, its face normal and the material's colour.</summary>
        public static Mesh GenerateFlatMesh(Renderer renderer, out CONVERTION_INFO[] convertionInfo, out string[] messages, FlatMeshOptions options)
        {
            CONVERTION_INFO info;
            Mesh flat = Flat(renderer, Vector3.zero, Quaternion.identity, options, out info);
            convertionInfo = new[] { info };
            messages = info == CONVERTION_INFO.GET_FLAT ? new string[0] : new[] { Message(renderer, info) };
            return flat;
        }

        /// <summary>One flat-shaded mesh over the terrain's height grid.</summary>
        public static Mesh[] GenerateFlatTerrain(Terrain terrain, out CONVERTION_INFO[] convertionInfo, out string[] messages, FlatTerrainOptions options)
        {
            if (terrain == null || terrain.terrainData == null)
            {
                convertionInfo = new[] { CONVERTION_INFO.NO_TERRAIN_DATA };
                messages = new[] { "Terrain has no TerrainData" };
                return null;
            }
            TerrainData data = terrain.terrainData;
            int res = data.heightmapResolution;
            float[,] h = data.GetHeights(0, 0, res, res);
            var points = new List<Vector3>();
            for (int z = 0; z < res - 1; z++)
                for (int x = 0; x < res - 1; x++)
                {
                    Vector3 a = Point(data, h, x, z), b = Point(data, h, x, z + 1), c = Point(data, h, x + 1, z + 1), d = Point(data, h, x + 1, z);
                    points.AddRange(new[] { a, b, c, a, c, d });
                }
            convertionInfo = new[] { CONVERTION_INFO.GET_FLAT };
            messages = new string[0];
            Color color = options != null ? options.vertexColor : Color.white;
            return new[] { Build(terrain.name + "_Flat", points, color) };
        }

        public static COMBINE_INFO CanBeMeshesCombined(Transform parent)
        {
            if (parent == null)
                return COMBINE_INFO.NO_TRANSFORM;
            foreach (MeshFilter filter in parent.GetComponentsInChildren<MeshFilter>(true))
                if (filter.transform != parent && filter.sharedMesh != null)
                    return COMBINE_INFO.GET_FLAT;
            return COMBINE_INFO.NO_MESHES;
        }

        /// <summary>Each child's flat mesh, in the parent's space, in one mesh; one info and one message per child.</summary>
        public static Mesh GenerateFlatMeshesAndThenCombine(Transform parent, out CONVERTION_INFO[] convertionInfo, out string[] messages, FlatMeshOptions options)
        {
            var infos = new List<CONVERTION_INFO>();
            var texts = new List<string>();
            var points = new List<Vector3>();
            var colors = new List<Color>();
            foreach (MeshFilter filter in parent.GetComponentsInChildren<MeshFilter>(true))
            {
                if (filter.transform == parent)
                    continue;
                Quaternion rotation = Quaternion.Inverse(parent.rotation) * filter.transform.rotation;
                Vector3 offset = Quaternion.Inverse(parent.rotation) * (filter.transform.position - parent.position);
                CONVERTION_INFO info;
                Mesh flat = Flat(filter.GetComponent<Renderer>(), offset, rotation, options, out info, filter);
                infos.Add(info);
                texts.Add(info == CONVERTION_INFO.GET_FLAT ? "" : Message(filter, info));
                if (flat != null)
                {
                    points.AddRange(flat.vertices);
                    colors.AddRange(flat.colors);
                }
            }
            convertionInfo = infos.ToArray();
            messages = texts.ToArray();
            if (points.Count == 0)
                return null;
            Mesh combined = Build(parent.name + "_Combined", points, Color.white);
            combined.colors = colors.ToArray();
            return combined;
        }

        static Mesh Flat(Renderer renderer, Vector3 offset, Quaternion rotation, FlatMeshOptions options, out CONVERTION_INFO info, MeshFilter filter = null)
        {
            if (filter == null && renderer == null)
            {
                info = CONVERTION_INFO.NO_RENDERER;
                return null;
            }
            GameObject owner = filter != null ? filter.gameObject : renderer.gameObject;
            MeshFilter meshFilter = owner.GetComponent<MeshFilter>();
            SkinnedMeshRenderer skinned = owner.GetComponent<SkinnedMeshRenderer>();
            Mesh source = meshFilter != null && meshFilter.sharedMesh != null ? meshFilter.sharedMesh : skinned != null ? skinned.sharedMesh : null;
            if (source == null)
            {
                info = CONVERTION_INFO.NO_MESH;
                return null;
            }
            Color color = options != null ? options.vertexColor : Color.white;
            if ((options == null || options.useMaterialColor) && renderer != null && renderer.sharedMaterial != null)
                color = renderer.sharedMaterial.color;
            var points = new List<Vector3>();
            foreach (int index in source.triangles)
                points.Add(rotation * source.vertices[index] + offset);
            info = CONVERTION_INFO.GET_FLAT;
            return Build(source.name + "_Flat", points, color);
        }

        static Vector3 Point(TerrainData data, float[,] h, int x, int z)
        {
            int last = data.heightmapResolution - 1;
            return new Vector3(data.size.x * x / last, data.size.y * h[z, x], data.size.z * z / last);
        }

        static Mesh Build(string name, List<Vector3> points, Color color)
        {
            var mesh = new Mesh(name);
            var triangles = new int[points.Count];
            var normals = new Vector3[points.Count];
            var colors = new Color[points.Count];
            for (int i = 0; i + 2 < points.Count; i += 3)
            {
                Vector3 normal = Vector3.Cross(points[i + 1] - points[i], points[i + 2] - points[i]).normalized;
                for (int k = 0; k < 3; k++)
                {
                    triangles[i + k] = i + k;
                    normals[i + k] = normal;
                    colors[i + k] = color;
                }
            }
            mesh.vertices = points.ToArray();
            mesh.triangles = triangles;
            mesh.normals = normals;
            mesh.colors = colors;
            return mesh;
        }

        static string Message(Object source, CONVERTION_INFO info)
        {
            return (source != null ? source.name : "null") + ": " + info;
        }
    }
}
