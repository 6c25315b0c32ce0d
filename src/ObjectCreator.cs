/*
 * Pools GameObjects tagged SimpleObject by name. Create reuses a queued, deactivated instance when
 * one exists and otherwise instantiates a copy named like the original. Delete parks pooled
 * objects in the static queues and destroys all others. The pool is shared by every caller and
 * outlives scene loads until Reset replaces it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ObjectCreator : MonoBehaviour{
	
	[System.NonSerialized]
	public static Dictionary<string, Queue> container = new Dictionary<string, Queue>();
	
	public static GameObject Create(GameObject original, Vector3 position, Quaternion rotation){
		
		if(original == null)
			return null;
		
		GameObject g = null;
		
		if(original.tag == "SimpleObject" && container.ContainsKey(original.name) && container[original.name].Count > 0)
		{
			g = (GameObject)container[original.name].Dequeue();
			g.SetActiveRecursively(true);
			g.transform.position = position;
			g.transform.rotation = rotation;
		}
		else
		{
			g = (GameObject)Instantiate(original, position, rotation);
			// Copying the name keeps the pool key equal to the prefab's name, so Container files
			// this instance under the same queue that Create later checks.
			g.name = original.name;
		}
		
		return g;
	}
	
	public static GameObject Create(GameObject original){
		
		if(original == null)
			return null;
		
		GameObject g = null;
		
		if(original.tag == "SimpleObject" && container.ContainsKey(original.name) && container[original.name].Count > 0)
		{
			g = (GameObject)container[original.name].Dequeue();
			g.SetActiveRecursively(true);
			g.transform.position = Vector3.zero;
			g.transform.rotation = Quaternion.identity;
		}
		else
		{
			g = (GameObject)Instantiate(original);
			g.name = original.name;
		}
		
		return g;
	}
	
	public static IEnumerator Delete(GameObject obj, float t){
		
		if(obj.tag == "SimpleObject"){
			yield return new WaitForSeconds(t);
			Container(obj);
		}
		else
			Destroy(obj ,t);
	}
	
	public static void Delete(GameObject obj){
		
		if(obj.tag == "SimpleObject")
			Container(obj);
		else	
			Destroy(obj);
	}
	
	public static void Container(GameObject obj){
		
		Queue q = null;
		
		if(container.ContainsKey(obj.name)){
			q = container[obj.name];
			
			// Guards against queuing the same object twice when it is deleted more than once.
			if(q.Contains(obj))
				return;
		}
		else
		{
			q = new Queue();
			container[obj.name] = q;
		}
		
		obj.transform.parent = null;
		obj.transform.position = new Vector3(0,50,0);
		obj.SetActive(false);
		q.Enqueue(obj);
	}
	
	public static void Reset()
	{
		container = new Dictionary<string, Queue>();
	}
}
