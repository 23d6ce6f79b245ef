/*
 * Computes a matrix that maps this mesh's local positions to lightmap UVs and passes it to the
 * renderer's shader every frame, in edit mode too. CreateMatrix takes the first triangle and
 * converts its uv2 values into lightmap space with the renderer's lightmapScaleOffset. It then
 * adds a fourth point along the normal of both the position and UV triangles. TransformationMatrix
 * finds the matrix that carries those four vertices onto the four UV points. LateUpdate builds the
 * matrix on its first run and then sets it through a MaterialPropertyBlock as localToUV2.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LocalToUV2 : MonoBehaviour {
	public Matrix4x4 localToUV2;
	Material[] receiverMaterials;
	bool matrixCreated = false;

	void CreateMatrix() {
		MeshFilter lmFilter = gameObject.GetComponent<MeshFilter>();
		MeshRenderer lmRenderer = gameObject.GetComponent<MeshRenderer>();
		receiverMaterials = lmRenderer.sharedMaterials;

		Vector3[] lmMeshVertices = lmFilter.sharedMesh.vertices;
		int[] lmMeshIndices = lmFilter.sharedMesh.triangles;
		Vector2[] lmMeshUVs = lmFilter.sharedMesh.uv2;

		Vector3[] uv2 = new Vector3[4];
		Vector4 lightmapScaleOffset = lmRenderer.lightmapScaleOffset;
		// Example: uv (0.5, 0.5) with scale (0.25, 0.25) and offset (0.5, 0) gives (0.625, 0.125).
		uv2[0] = new Vector2(lmMeshUVs[lmMeshIndices[0]].x * lightmapScaleOffset.x + lightmapScaleOffset.z, lmMeshUVs[lmMeshIndices[0]].y * lightmapScaleOffset.y + lightmapScaleOffset.w);
		uv2[1] = new Vector2(lmMeshUVs[lmMeshIndices[1]].x * lightmapScaleOffset.x + lightmapScaleOffset.z, lmMeshUVs[lmMeshIndices[1]].y * lightmapScaleOffset.y + lightmapScaleOffset.w);
		uv2[2] = new Vector2(lmMeshUVs[lmMeshIndices[2]].x * lightmapScaleOffset.x + lightmapScaleOffset.z, lmMeshUVs[lmMeshIndices[2]].y * lightmapScaleOffset.y + lightmapScaleOffset.w);
		// The UVs have z 0, so the edge cross product points purely along z. This lifts the fourth
		// point off the plane; otherwise the four points would be coplanar and the matrix could
		// not be inverted.
		uv2[3] = uv2[0] + Vector3.Cross(uv2[1] - uv2[0], uv2[2] - uv2[0]);

		Vector3[] vertex = new Vector3[4];
		vertex[0] = lmMeshVertices[lmMeshIndices[0]];
		vertex[1] = lmMeshVertices[lmMeshIndices[1]];
		vertex[2] = lmMeshVertices[lmMeshIndices[2]];
		vertex[3] = vertex[0] + Vector3.Cross(vertex[1] - vertex[0], vertex[2] - vertex[0]);

		// Reads the first three triangle indices, so the mesh needs at least one triangle and a
		// uv2 channel.
		localToUV2 = TransformationMatrix(vertex, uv2);
	}

	void LateUpdate() {
		// Built only once; later changes to the mesh or lightmap keep the first matrix.
		if (!matrixCreated) {
			CreateMatrix();
			matrixCreated = true;
		}
		// The matrix is set per renderer, so objects sharing materials keep their own matrix.
		MeshRenderer lmRenderer = gameObject.GetComponent<MeshRenderer>();
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		// Reading the existing block first keeps any other per-renderer properties already set on
		// it.
		lmRenderer.GetPropertyBlock(block);
		block.SetMatrix("localToUV2", localToUV2);
		lmRenderer.SetPropertyBlock(block);
	}

	Matrix4x4 TransformationMatrix(Vector3[] coordsOne, Vector3[] coordsTwo) {
		// Multiply by the inverse!
		Matrix4x4 SourceMatrix = new Matrix4x4();
		Matrix4x4 TransMatrix = new Matrix4x4();
		// Each point becomes a column with w 1. Solving M × Source = Trans gives M = Trans ×
		// Source⁻¹, which sends each vertex column to its UV column.
		SourceMatrix[0,0] = coordsOne[0].x;
		SourceMatrix[1,0] = coordsOne[0].y;
		SourceMatrix[2,0] = coordsOne[0].z;
		SourceMatrix[3,0] = 1;

		SourceMatrix[0,1] = coordsOne[1].x;
		SourceMatrix[1,1] = coordsOne[1].y;
		SourceMatrix[2,1] = coordsOne[1].z;
		SourceMatrix[3,1] = 1;

		SourceMatrix[0,2] = coordsOne[2].x;
		SourceMatrix[1,2] = coordsOne[2].y;
		SourceMatrix[2,2] = coordsOne[2].z;
		SourceMatrix[3,2] = 1;

		SourceMatrix[0,3] = coordsOne[3].x;
		SourceMatrix[1,3] = coordsOne[3].y;
		SourceMatrix[2,3] = coordsOne[3].z;
		SourceMatrix[3,3] = 1;

		TransMatrix[0,0] = coordsTwo[0].x;
		TransMatrix[1,0] = coordsTwo[0].y;
		TransMatrix[2,0] = coordsTwo[0].z;
		TransMatrix[3,0] = 1;

		TransMatrix[0,1] = coordsTwo[1].x;
		TransMatrix[1,1] = coordsTwo[1].y;
		TransMatrix[2,1] = coordsTwo[1].z;
		TransMatrix[3,1] = 1;

		TransMatrix[0,2] = coordsTwo[2].x;
		TransMatrix[1,2] = coordsTwo[2].y;
		TransMatrix[2,2] = coordsTwo[2].z;
		TransMatrix[3,2] = 1;

		TransMatrix[0,3] = coordsTwo[3].x;
		TransMatrix[1,3] = coordsTwo[3].y;
		TransMatrix[2,3] = coordsTwo[3].z;
		TransMatrix[3,3] = 1;

		return (TransMatrix) * (SourceMatrix.inverse);
	}
}
