/*
 * Stores role favorite values in two parallel lists that share an index. PutData adds a new role
 * or overwrites the stored value of an existing one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoleFavorite
{
	private List<int> roleIds = new List<int>();

	private List<int> favoriteValue = new List<int>();

	public void PutData(int id, int value)
	{
		if (!roleIds.Contains(id))
		{
			roleIds.Add(id);
			favoriteValue.Add(value);
			return;
		}
		int index = roleIds.IndexOf(id);
		try
		{
			favoriteValue[index] = value;
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
		}
	}

	public int GetRoleFavorite(int id)
	{
		// For an unknown id, IndexOf gives -1, the indexer throws, and the catch returns 0.
		int index = roleIds.IndexOf(id);
		try
		{
			return favoriteValue[index];
		}
		catch (Exception)
		{
			Debug.Log("未找到role_" + id + "的好感度数据");
			return 0;
		}
	}
}
