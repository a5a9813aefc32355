using System.Collections;
using UnityEngine;

/// <summary>
/// Index ranges in spawnableObjects are fixed: 0 to 5 meteorites, 6 ship, 7 satellite. Indices 8
/// and above spawn nothing but still start the cooldown.
/// </summary>
public class SpawnObjects : MonoBehaviour {
	[Header("Spawnable Game Objects")]
	public GameObject[] spawnableObjects;
	public Sprite[] meteoriteSprites;

	/// <summary>
	/// x and y are the minimum and maximum seconds between spawns.
	/// </summary>
	public Vector2 intervalOfTime;

	/*----------------PRIVATE VARIABLES----------------*/
	private bool _isCoolDown;
	/*----------------UPDATE METHODS----------------*/

	private void Update() {
		if (_isCoolDown == false) {
			//What to spawn
			int spawn = Random.Range(0, spawnableObjects.Length);
			//Meteorites (0-5)
			if (spawn >= 0 && spawn <= 5) {
				//Spawn coordinates, spawn speed
				Vector2 spawnCoord = Vector2.zero, spawnSpeed = Vector2.zero;
				
				int isLeftSpawn = Random.Range(0, 2);
				if (isLeftSpawn == 0) {
					//Is spawning on the left side
					spawnCoord = new Vector2(-23, Random.Range(-11.5f, 11.5f));
					spawnSpeed = new Vector2(Random.Range(0.85f, 1.4f),Random.Range(-1.2f, 1.2f));
				} else {
					//Is spawning on the right side
					spawnCoord = new Vector2(23, Random.Range(-11.5f, 11.5f));
					// Mirrors the left-side range so right spawns drift leftwards.
					spawnSpeed = new Vector2(Random.Range(-0.85f, -1.4f), Random.Range(-1.2f, 1.2f));
				}

				GameObject meteorite = Instantiate(spawnableObjects[spawn], spawnCoord, Quaternion.identity);
				
				//Set the meteorite sprite randomly
				meteorite.GetComponentInChildren<SpriteRenderer>().sprite = meteoriteSprites[Random.Range(0, meteoriteSprites.Length)];
				//Set the movement of the object
				meteorite.GetComponent<PropMovement>().SetMovementOptions(ref spawnSpeed, 2f);
			}
			
			if (spawn == 6) {
				//Spawn coordinates, spawn speed
				Vector2 spawnCoord = new Vector2(-23, Random.Range(-11.5f, 11.5f));
				Vector2 spawnSpeed = new Vector2(Random.Range(0.85f, 1.4f),0);
				
				GameObject spaceShip = Instantiate(spawnableObjects[spawn], spawnCoord, Quaternion.identity);
				//Set the movement of the object
				spaceShip.GetComponent<PropMovement>().SetMovementOptions(ref spawnSpeed, 3.2f);
			}

			if (spawn == 7) {
				// Int overload: x is a whole number from -23 to 22.
				Vector2 spawnCoord = new Vector2(Random.Range(-23, 23), -11.5f);
				Vector2 spawnSpeed = new Vector2(Random.Range(0f, 0.55f), 1);
				GameObject sattelite = Instantiate(spawnableObjects[spawn], spawnCoord, Quaternion.identity);
				//Set the movement of the object
				sattelite.GetComponent<PropMovement>().SetMovementOptions(ref spawnSpeed, 3.2f);
			}

			// StartCoroutine runs WaitCourotine up to its first yield at once, so the cooldown
			// flag is set before the next Update.
			StartCoroutine(WaitCourotine());
		}
	}

	private IEnumerator WaitCourotine() {
		_isCoolDown = true;

		//How long to wait before the next spawn
		float randomWait = Random.Range(intervalOfTime.x, intervalOfTime.y);
		// Realtime wait, so Time.timeScale does not change spawn spacing.
		yield return new WaitForSecondsRealtime(randomWait);

		_isCoolDown = false;
	}
}
