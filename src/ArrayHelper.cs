using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrayHelper : MonoBehaviour 
{
	// Sorts a list of transforms by name (alphabetical). arrayList = list[], returnList = SortTransformsList(list[])
	public static List<Transform> SortTransformsList(List<Transform> arrayList) 
	{
		// Not a copy: the list is sorted in place and the same reference is returned.
		// A selection-style sort with O(n^2) compares. Equal names are never swapped, and empty or
		// one-item lists come back unchanged.
		for( int i = 0; i < arrayList.Count - 1; i++ )
		{
			for( int j = i + 1; j < arrayList.Count; j++ )
			{
				if( string.Compare( arrayList[i].name, arrayList[j].name, true ) > 0 ) // bool ic = true ignores uppercase
				{		
					Transform temp = arrayList[j];
					arrayList[j] = arrayList[i];
					arrayList[i] = temp;

				}	
			}
		}
		return arrayList;
	}
	
	// Sorts a list of textures by name (alphabetical). arrayList = list[], returnList = SortTexturesList(list[])
	public static List<Texture2D> SortTexturesList(List<Texture2D> arrayList) 
	{
		for( int i = 0; i < arrayList.Count - 1; i++ )
		{
			for( int j = i + 1; j < arrayList.Count; j++ )
			{
				if( string.Compare( arrayList[i].name, arrayList[j].name, true ) > 0 ) // bool ic = true ignores uppercase
				{		
					Texture2D temp = arrayList[j];
					arrayList[j] = arrayList[i];
					arrayList[i] = temp;

				}	
			}
		}
		return arrayList;
	}	
	
	/// <summary>
	/// Every item must be a Transform or the casts throw; the list is sorted in place as above.
	/// </summary>
	public static ArrayList SortTransformsArrayList(ArrayList arrayList) 
	{
		for( int i = 0; i < arrayList.Count - 1; i++ )
		{
			for( int j = i + 1; j < arrayList.Count; j++ )
			{
				if( string.Compare( ((Transform)arrayList[i]).name, ((Transform)arrayList[j]).name, true ) > 0 ) // bool ic = true ignores uppercase
				{		
					Transform temp = (Transform)arrayList[j];
					arrayList[j] = arrayList[i];
					arrayList[i] = temp;

				}	
			}
		}
		return arrayList;	
	}
	
	public static T[] ShuffleArray<T>(T[] genericArray) 
	{
		int pickedIndex = 0;
   		for (int i=0; i < genericArray.Length; i++) 
		{         
			// The int overload excludes the maximum, so the index stays in 0..Length-1. Swapping
			// with any slot, not just i onwards, does not give every order the same chance.
			pickedIndex = Random.Range(0, genericArray.Length );
			T tmp = genericArray[pickedIndex];
			genericArray[pickedIndex] = genericArray[i];
			genericArray[i] = tmp;
		}
		return genericArray;
	}
	
	/// <summary>
	/// Returns the number of true entries; an empty array gives 0.
	/// </summary>
	public static int SumBoolArray(bool[] boolArray)
	{
		int numTrue = 0;
		for (int i=0; i < boolArray.Length; i++) 
		{
			if(boolArray[i] == true)
			{
				numTrue++;
			}
		}
		return numTrue;
	}
}
