/*
 * Merges the meshes under this object into one mesh at start, one submesh per source, each with
 * that source's material. Each source's game object is deactivated.
 */
using UnityEngine;

public class combineMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];

		MeshRenderer[] meshRenderer = GetComponentsInChildren<MeshRenderer>();
		Material[] material = new Material[meshRenderer.Length];

		int i = 0;
		while (i < meshFilters.Length) {
			material[i] = meshRenderer[i].sharedMaterial;
			combine[i].mesh = meshFilters[i].sharedMesh;
			// Goes from child local to world to this object's local, so merged parts stay where
			// they were.
			combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
			meshFilters[i].gameObject.SetActive(false);
			i++;
		}

		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, false);
		transform.GetComponent<MeshRenderer>().sharedMaterials=material;
		// GetComponentsInChildren includes this object itself, so the loop deactivated it, and it
		// is switched back on here.
		transform.gameObject.SetActive(true);

		
	}
}
