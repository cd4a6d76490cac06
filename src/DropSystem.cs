using UnityEngine;
using URandom;

public class DropSystem : MonoBehaviour 
{
	public static DropSystem instance;

	public int dropRate;
	public int[] itemValues;
	public int[] qualityValues;
	public int[] attributeA;
	public int[] attributeB;
	public int maxLevel;

	private ShuffleBagCollection<float> thebag;
	private float[] shufflebag;
	private UnityRandom urand;

	void Awake () {
		instance 	= this;
	}

	void Start() 
	{
		urand = new UnityRandom();
		GenerateDropRateShuffleBag();
	}

	private void GenerateDropRateShuffleBag()
	{
		// dropRate is a percent; 0 divides by zero when sizing the bag.
		float droprate 	= (float)dropRate / 100;
		Debug.Log("Drop: " + droprate);
		// The bag holds itemValues.Length ids that name items plus empty ids, e.g. 10 items at 25%
		// gives 40 ids, so about one draw in four drops.
		int totalItems	= Mathf.RoundToInt((itemValues.Length/droprate));
		Debug.Log("Total items: " + totalItems);
		shufflebag 		= new float[totalItems];

		for (int i = 0; i < totalItems; i++)
			shufflebag [i] = i;

		thebag 			= urand.ShuffleBag<float>(shufflebag);
	}

	/* Decreasing values for corresponding item values 
		Example: 	enemies are 100 points
					boss 	  300 points
	*/

	private float GetDropValueFromValue(float enemyValue)
	{
		// Drop value is the enemy value plus or minus 20%, e.g. 100 gives 80 to 120.
		return Random.Range(enemyValue * .8f, enemyValue * 1.2f);
	}

	//Still thinking about having a max value for each, and a range of values. By now, success or failure with global range. 
	private int GenerateItemDroppedWithMaxValue(ref float maxValue)
	{
		float item	 			= thebag.Next();
		int parsedItem			= Mathf.RoundToInt(item);
		Debug.Log("Generated item id: " + parsedItem);

		// Ids at or past itemValues.Length are the empty slots and mean no drop.
		if(item < itemValues.Length)
			if(itemValues[parsedItem] <= maxValue)
			{
				maxValue 	-= itemValues[parsedItem];
				return Mathf.RoundToInt(item);
			}

		return -1;
	}

	private int GenerateItemUniquenessWithMaxValue(ref float maxValue)
	{
		// Int Range excludes 2, so this is a coin flip of 0 or 1.
		float quality 		= Random.Range(0, 2);
		int returnValue		= 0;
		
		if(quality == 1)
		{
			if(maxValue < qualityValues[0])
				return returnValue;
			
			returnValue++;
			maxValue 		-= qualityValues[0];
			Debug.Log("Quality 1! New value: " + maxValue);
			
			quality 		= Random.Range(0, 2);
			if((quality == 1)&&(maxValue > qualityValues[1]))
			{
				maxValue 	-= qualityValues[1];
				Debug.Log("Quality 2! New value: " + maxValue);
				returnValue++;
			}
		}
		
		return returnValue;
	}

	private int GeneratePrimaryAttributeWithMaxValue(ref float maxValue)
	{
		int attribute	 		= Random.Range(0, attributeA.Length);
		Debug.Log("Generated attribute id: " + attribute);
		
		if(attribute < attributeA.Length)
			if(attributeA[attribute] <= maxValue)
			{
				maxValue 	-= attributeA[attribute];
				return attribute;
			}
		
		return 0;
	}

	/* Maybe for setting attributes */
	private int GenerateSecondaryAttributeWithMaxValue(ref float maxValue)
	{
		int attribute	 		= Random.Range(0, attributeB.Length);
		Debug.Log("Generated attribute id: " + attribute);
		
		if(attribute < attributeB.Length)
			if(attributeB[attribute] <= maxValue)
			{
				maxValue 	-= attributeB[attribute];
				return attribute;
			}
		
		return 0;
	}

	private int GenerateItemLevelWithMaxValue(ref float maxValue, float generatedValue)
	{
		// Level is the leftover value divided by the value spent, capped at maxLevel; e.g. 60 left
		// after spending 40 gives level 1.
		int itemLevel		= Mathf.FloorToInt(maxValue / generatedValue);

		if(itemLevel >= maxLevel)
			itemLevel		= maxLevel;

		return itemLevel;
	}

	public string GenerateItemForValue(float enemyValue)
	{
		// Code is five two digit fields: item id, quality, primary and secondary attribute, level.
		string item = string.Empty;
		float dropValue 		= GetDropValueFromValue(enemyValue);
		float valueUsed			= dropValue;

		//Decides if enemy drops and which item
		int generatedValue		= GenerateItemDroppedWithMaxValue(ref dropValue);

		if(generatedValue == -1)
		{
			Debug.Log("No item generated, quitting");
			return string.Empty;
		}

		//Decides ID
		item += generatedValue.ToString("00");

		//Decides quality based on value provided, max 2 qualities (normal, more powerful)
		generatedValue			= GenerateItemUniquenessWithMaxValue(ref dropValue);
		item += generatedValue.ToString("00");

		//Decides if attributes apply, only gets attributes applyed if has enough value points
		generatedValue			= GeneratePrimaryAttributeWithMaxValue(ref dropValue);
		item += generatedValue.ToString("00");

		//Decides if second attribute applies
		generatedValue			= GenerateSecondaryAttributeWithMaxValue(ref dropValue);
		item += generatedValue.ToString("00");

		//Decides maximum level for the item, based on remaining points
		generatedValue			= GenerateItemLevelWithMaxValue(ref dropValue, valueUsed - dropValue);
		item += generatedValue.ToString("00");

		Debug.Log("Generated item code: " + item);

		return item;
	}
}
