/*
 * Shared base of server models: error and maintenance string lists, and Serialize, which writes
 * the object through JSONSerializer.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseModel
{
	public List<string> error;
	public List<string> maintenance;

	public string Serialize()
	{
		return JSONSerializer.Serialize(this);
	}
}

[Serializable]
public class BaseModel<T> : BaseModel where T : BaseModel<T>
{
}
