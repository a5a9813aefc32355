/*
 * Picks a GameObject from a PoolTable by weight, using running totals of each entry's chance.
 */
using UnityEngine;

public class Pool : MonoBehaviour {
	public static GameObject Fetch(PoolTable poolTable) {
		int poolChance = 0;
		int[] arrayPool = new int[poolTable.poolVariables.Count + 1];

		for (int i = 0; i < poolTable.poolVariables.Count; i++) {
			poolChance += poolTable.poolVariables[i].chance;
			arrayPool[i] = poolChance;
		}

		// Chances 2 and 3 give totals 2 and 5; a draw of 0 to 2 picks the first entry, 3 to 5 the
		// second.
		int decidePool = Random.Range(0, poolChance + 1);
		
		//Loop through the array of pool variables
		for (int i = 0; i < arrayPool.Length - 1; i++) {
			int minVariableChance = 0, maxVariableChance = 0;
			if (i == 0) {
				minVariableChance = 0;
			} else {
				minVariableChance = arrayPool[i - 1];
			}

			maxVariableChance = arrayPool[i];
			//The random variable chance is found
			if (decidePool >= minVariableChance && decidePool <= maxVariableChance) {
				return poolTable.poolVariables[i].variable;
			}
		}
		
		Debug.Log("Pool didn't find a variable!");
		return null;
	}
}
