/*
 * Merges mesh instances into one mesh: each instance's vertices go through its matrix, its normals
 * are turned by it, its uvs are kept and the triangles of its submesh are offset to the merged
 * vertices. Meshes here are triangle lists, so generateStrips changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility {

	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) {
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines) {
			int offset = vertices.Count;
			Vector3[] meshNormals = combine.mesh.normals;
			Vector2[] meshUv = combine.mesh.uv;
			for (int i = 0; i < combine.mesh.vertices.Length; i++) {
				vertices.Add(combine.transform.MultiplyPoint(combine.mesh.vertices[i]));
				normals.Add(i < meshNormals.Length ? combine.transform.MultiplyVector(meshNormals[i]).normalized : Vector3.zero);
				uv.Add(i < meshUv.Length ? meshUv[i] : Vector2.zero);
			}
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex)) {
				triangles.Add(index + offset);
			}
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
