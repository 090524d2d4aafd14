/*
 * At start, merges the meshes of this object and its children into one mesh per material to cut
 * draw calls. Each enabled renderer with a mesh is recorded with a matrix placing it in this
 * object's local space, filed under each of its materials, then disabled. With one material the
 * result goes on this object; with several, each material gets a child holding its combined mesh.
 * Renderers added or enabled later are not combined.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 618

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
    public bool generateTriangleStrips = true;
	public bool castShadows = true;
	public bool receiveShadows = true;

    void Start()
    {
        Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
        Matrix4x4 myTransform = this.transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

        	for (int i = 0; i < filters.Length; i++)
        	{
	            MeshFilter filter = (MeshFilter)filters[i];
	            Renderer curRenderer = filters[i].GetComponent<Renderer>();
				MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
				instance.mesh = filter.sharedMesh;
	            if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
	            {
	                // Child local-to-world followed by this object's world-to-local puts the
	                // child's vertices in this object's space, which is why combined meshes sit at
	                // identity under it.
	                instance.transform = myTransform * filter.transform.localToWorldMatrix;				
					Material[] materials = curRenderer.sharedMaterials;
					for (int m=0;m<materials.Length;m++) {
						// Materials beyond the submesh count reuse the last submesh; two submeshes
						// and three materials give indices 0, 1, 1.
						instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
						
						ArrayList objects = (ArrayList)materialToMesh[materials[m]];
						if (objects != null) {
							objects.Add(instance);	
						}
						else
						{
							objects = new ArrayList ();
							objects.Add(instance);
							materialToMesh.Add(materials[m], objects);
						}						
					}
	   
	                // Only renderers whose meshes were gathered are hidden; already disabled ones
	                // are left out.
	                curRenderer.enabled = false;
	            }
	        }
	
		
			foreach (DictionaryEntry de in materialToMesh) {
				ArrayList elements = (ArrayList)de.Value;
				MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

				// We have a maximum of one material, so just attach the mesh to our own game object
				if (materialToMesh.Count == 1)
				{					
					// Make sure we have a mesh filter & renderer
					if (GetComponent(typeof(MeshFilter)) == null)
		        		gameObject.AddComponent(typeof(MeshFilter));
					
					if (!GetComponent("MeshRenderer"))
						gameObject.AddComponent<MeshRenderer>();
									
					MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));					
					meshFilter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
					GetComponent<Renderer>().material = (Material)de.Key;
					// Re-enables this renderer, which the loop disables if this object had its own
					// mesh.
					GetComponent<Renderer>().enabled = true;
					
					GetComponent<Renderer>().castShadows = castShadows;
					GetComponent<Renderer>().receiveShadows = receiveShadows;
				}
				// We have multiple materials to take care of, build one mesh / gameobject for each material 
				// and parent it to this object
      			else 
      			{
					GameObject go = new GameObject("Combined mesh");
					
					go.transform.parent = transform;
					// An identity local transform keeps the child aligned with the space the
					// matrices were built for.
					go.transform.localScale = Vector3.one;
					go.transform.localRotation = Quaternion.identity;
					go.transform.localPosition = Vector3.zero;
					go.AddComponent(typeof(MeshFilter));
					go.AddComponent<MeshRenderer>();
					go.GetComponent<Renderer>().material = (Material)de.Key;
					go.GetComponent<Renderer>().castShadows = castShadows;
					go.GetComponent<Renderer>().receiveShadows = receiveShadows;
					MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));					
					filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
      			}
			}
	}
}
