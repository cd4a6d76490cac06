using UnityEngine;
using System;

/// <summary>
/// Array helpers never change the array they are given: each returns a new array, which the caller
/// assigns back.
/// </summary>
public static class Utils
{
	/// <summary>
	/// Last id handed out; 0 is never returned, so 0 can mean "no id yet".
	/// </summary>
	private static uint lastID;
	
	/// <summary>
	/// Inserts obj before the entry at index. For example, index 0 puts it first and
	/// array.Length puts it last.
	/// </summary>
	public static T[] AddObjectToArrayAtIndex<T>(T[] array, T obj, int index)
	{
		T[] result = new T[array.Length + 1];
		Array.Copy(array, 0, result, 0, index);
		result[index] = obj;
		Array.Copy(array, index, result, index + 1, array.Length - index);
		
		return result;
	}
	
	public static T[] AddObjectToArray<T>(T[] array, T obj)
	{
		return AddObjectToArrayAtIndex(array, obj, array.Length);
	}
	
	public static T[] RemoveObjectFromArrayAtIndex<T>(T[] array, int index)
	{
		T[] result = new T[array.Length - 1];
		Array.Copy(array, 0, result, 0, index);
		Array.Copy(array, index + 1, result, index, array.Length - index - 1);
		
		return result;
	}
	
	public static T[] RemoveLastObjectFromArray<T>(T[] array)
	{
		return RemoveObjectFromArrayAtIndex(array, array.Length - 1);
	}
	
	public static int SumIntArray(int[] array)
	{
		int sum = 0;
		for(int i = 0; i < array.Length; i++)
			sum += array[i];
		
		return sum;
	}
	
	/// <summary>
	/// Ids count up from 1, so each one is unique for the run and never 0.
	/// </summary>
	public static uint GenerateID()
	{
		lastID++;
		// Skips 0 should the counter ever wrap around.
		if(lastID == 0)
			lastID++;
		
		return lastID;
	}
	
	/// <summary>
	/// The slope angle in degrees of the line from a to b, measured from the x axis, in -180..180.
	/// For example, (0,0) to (1,1) gives 45.
	/// </summary>
	public static float Angle(Vector2 a, Vector2 b)
	{
		return Mathf.Atan2(b.y - a.y, b.x - a.x) * Mathf.Rad2Deg;
	}
}
