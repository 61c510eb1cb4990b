/*
 * Keeps models in a string-keyed dictionary and copies single entries to and from PlayerPrefs on
 * request; nothing is saved or loaded unless Save or Load is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelCacheManager : Singleton<ModelCacheManager>
{
	Dictionary<string, BaseModel> mModels = new Dictionary<string, BaseModel>();
	
	public ModelCacheManager() : base () {}
	
	public bool Exists<T>(string key) where T : BaseModel<T>
	{
		// Because Get casts with as, a model of another type under the key counts as absent.
		return Get<T>(key) != null;
	}
	
	public T Get<T>(string key)where T : BaseModel<T>
	{
		BaseModel base_model = null;
		if(mModels.TryGetValue(key, out base_model))
		{
			return base_model as T;
		}
		return null;
	}
	
	public void Set(string key, BaseModel model)
	{
		if(mModels.ContainsKey(key))
		{
			mModels[key] = model;
		}
		else
		{
			mModels.Add(key, model);
		}
	}
	
	public void Remove(string key)
	{
		mModels.Remove(key);
		// Removal also clears the PlayerPrefs entry, even for keys that were never saved.
		PlayerPrefs.DeleteKey(key);
	}
	
	public void Save(string key)
	{
		BaseModel base_model = null;
		if(mModels.TryGetValue(key, out base_model))
		{
			PlayerPrefs.SetString(key, AES.EncryptSharedKey(base_model.Serialize()));
		}
	}
	
	public void Load<T>(string key) where T : BaseModel<T>, new() 
	{
		string serializeString = AES.DecryptSharedKey(PlayerPrefs.GetString(key, string.Empty), false);
		// An empty or missing stored value leaves the cache untouched, so Get still returns null
		// afterwards.
		if(string.IsNullOrEmpty(serializeString) == false)
		{
			T model = JSONSerializer.Deserialize<T>(serializeString);
			Set(key, model);
		}
	}
}
