// Stands in for the UnityRandom library's shuffle bags: a plain stand-in written for this project,
// not the library's code. It draws from the engine's generator (UnityEngine.Random.generator), so
// runs repeat with the engine's seed.
// No type here is named Random: the game uses this namespace next to UnityEngine and calls Random.Range.
using System;

namespace URandom
{
	public class UnityRandom
	{
		readonly Func<System.Random> source;

		public UnityRandom()
		{
			// Read at every draw, so reseeding the engine's generator takes effect here too.
			source = () => UnityEngine.Random.generator;
		}

		public ShuffleBagCollection<T> ShuffleBag<T>(T[] values)
		{
			return new ShuffleBagCollection<T>(values, source);
		}
	}

	/// <summary>Every item comes out once per round, in random order; then the bag is reshuffled.</summary>
	public class ShuffleBagCollection<T>
	{
		readonly T[] items;
		readonly Func<System.Random> source;
		int left;

		internal ShuffleBagCollection(T[] values, Func<System.Random> source)
		{
			items = values == null ? new T[0] : (T[])values.Clone();
			this.source = source;
		}

		/// <summary>Draws from the items not yet out this round (a Fisher-Yates step); default(T) for an empty bag.</summary>
		public T Next()
		{
			if (items.Length == 0)
				return default(T);
			if (left == 0)
				left = items.Length;
			int i = source().Next(left);
			left--;
			T picked = items[i];
			items[i] = items[left];
			items[left] = picked;
			return picked;
		}
	}
}
