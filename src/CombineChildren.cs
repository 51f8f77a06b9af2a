using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Mesh/Combine Children")]

public class CombineChildren : MonoBehaviour {
	// This option has a far longer preprocessing time at startup but leads to better runtime performance. 
	public bool generateTriangleStrips = true; 

	/// <summary>
	/// Merges every enabled child mesh into one mesh per shared material, which cuts draw calls.
	/// </summary>
	void Start () 
	{
		Component[] filters  = GetComponentsInChildren(typeof(MeshFilter));
		// Child matrices are taken into this object's local space so the combined mesh sits in
		// place under this transform.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++) 
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			// Children with no renderer, a disabled renderer or no mesh are skipped and keep
			// rendering as they are.
			if(curRenderer != null && curRenderer.enabled && instance.mesh != null) 
			{
				instance.transform = myTransform * filter.transform.localToWorldMatrix;

				Material[] materials = curRenderer.sharedMaterials;
				for (int m = 0; m < materials.Length; m++) 
				{
					// When a renderer has more materials than the mesh has submeshes, the extra
					// materials reuse the last submesh.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

					// Keyed by the material asset, so children that share a material end up in one
					// combined mesh.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) 
					{
						objects.Add(instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// The source renderer is hidden so the combined copy is not drawn on top of it.
				curRenderer.enabled = false;
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh) 
		{
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object
			if (materialToMesh.Count == 1) 
			{
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
	
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));	
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object
			else 
			{
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter)); 
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}	
	}
}
