/*
 * Debug button that, per click, spawns ten gem clones under this object, each given a random
 * material from mat and dropped at height 4 with x between -2 and 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestMoney : MonoBehaviour
{
	public GameObject gem;
	public List<Material> mat;
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(200,0,100,40),"abc"))
		{
			for(int i=0;i <10; ++i)
			{
				int idx = (Random.Range(0, mat.Count)) % mat.Count;
				GameObject g = Instantiate(gem) as GameObject;
				g.transform.parent = transform;
				g.GetComponentInChildren<MeshRenderer>().sharedMaterial = mat[idx];
				g.transform.localPosition = new Vector3((Random.value - 0.5f) * 4.0f,4.0f,0);
			}
		}
	}
}
