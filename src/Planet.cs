/*
 * Randomizes a planet's look on Start and then lets other code dress it up. Start caches the base,
 * land, cloud, event and cosmetic children by index and name, plus three moons under moonParent.
 * GeneratePlanet then picks colors, sprites, a land rotation and mirror, and moon tints and
 * positions, and the event props copy that rotation and mirror. PlaceCosmetic sends a sprite to
 * the renderer chosen by CosmeticType and tints it through SetColor, while SetMoonActive shows
 * moons or desaturates the planet; both need Start to have run first.
 */
using UnityEngine;

public class Planet : MonoBehaviour {
	/// <summary>
	/// Needs at least one sprite: with an empty array Random.Range(0, 0) returns 0 and the lookup
	/// in GeneratePlanet throws.
	/// </summary>
	[Header("Possible Sprites")]
	public Sprite[] landSprites;

	public Sprite[] cloudSprites;

	/// <summary>
	/// Its first three children become the three moons, in sibling order.
	/// </summary>
	[Header("Moon Reference")]
	public GameObject moonParent;

	//Planet's child references
	private GameObject planetBase, planetLand, planetClouds;

	/// <summary>
	/// Land rotation in whole degrees, kept so Start can give the event props the same angle.
	/// </summary>
	private float _randomRotation;
	/// <summary>
	/// Land mirror, reused so the event props flip with the land.
	/// </summary>
	private Vector3 _randomScaleVector;

	//Prop's references
	private SpriteRenderer event1, event2, event3;
	private SpriteRenderer hat, hatAccessory, wings, acessory, secondAcessory, mouth;

	private GameObject firstMoon, secondMoon, thirdMoon;

	/*---------------------Planet's Props------------------------*/

	private void Start() {
		//Planet's base
		planetBase = transform.GetChild(0).gameObject;
		//Planet's land
		planetLand = transform.GetChild(1).gameObject;
		//Planet's clouds
		planetClouds = transform.GetChild(2).gameObject;

		//Planet's event props
		Transform eventsParent = transform.GetChild(3);
		//Planet's fixed props
		Transform cosmeticParent = transform.GetChild(4);

		//Get the event sprite renderers
		event1 = eventsParent.FindChild("Event 1").GetComponent<SpriteRenderer>();
		// FindChild looks up a direct child by exact name; if one is renamed it returns null and
		// GetComponent throws.
		event2 = eventsParent.FindChild("Event 2").GetComponent<SpriteRenderer>();
		event3 = eventsParent.FindChild("Event 3").GetComponent<SpriteRenderer>();
		
		//Get the cosmetic sprite renderers
		hat = cosmeticParent.FindChild("Hat").GetComponent<SpriteRenderer>();
		hatAccessory = cosmeticParent.FindChild("Hat Accessory").GetComponent<SpriteRenderer>();
		wings = cosmeticParent.FindChild("Wings").GetComponent<SpriteRenderer>();
		acessory = cosmeticParent.FindChild("Accessory").GetComponent<SpriteRenderer>();
		secondAcessory = cosmeticParent.FindChild("Second Accessory").GetComponent<SpriteRenderer>();
		mouth = cosmeticParent.FindChild("Mouth").GetComponent<SpriteRenderer>();

		//Get the moon reference from the Parent GameObject
		firstMoon = moonParent.transform.GetChild(0).gameObject;
		secondMoon = moonParent.transform.GetChild(1).gameObject;
		thirdMoon = moonParent.transform.GetChild(2).gameObject;

		//Set Planet Props Randomly
		GeneratePlanet();

		//Rotate the event props like the land
		eventsParent.rotation = Quaternion.Euler(0, 0, _randomRotation);
		// Must follow GeneratePlanet; before it _randomScaleVector is still zero and would
		// collapse the event props.
		eventsParent.localScale = _randomScaleVector;
	}

	private void GeneratePlanet() {
		//Planet's base color generation
		float hue = Random.Range(0, 360);
		// The integer hue 0 to 359 becomes 0 to 1; for example 180 gives 0.5, a cyan at 0.76
		// saturation.
		Color color = Color.HSVToRGB(hue / 360f, 0.76f, 1f);
		planetBase.GetComponent<SpriteRenderer>().color = color;

		//Planet's land sprite generation
		int land = Random.Range(0, landSprites.Length);
		planetLand.GetComponent<SpriteRenderer>().sprite = landSprites[land];
		hue = Random.Range(0, 360);
		color = Color.HSVToRGB(hue / 360f, 1f, 1f);
		planetLand.GetComponent<SpriteRenderer>().color = color;

		//Planet's land rotation generation
		_randomRotation = Random.Range(0, 360);
		planetLand.transform.rotation = Quaternion.Euler(0, 0, _randomRotation);

		//Planet's scale orientation
		int randomScale = Random.Range(0, 4);

		// randomScale 0 to 3 picks one of four mirrors; for example 3 flips both x and y, keeping
		// z at 1.
		if (randomScale == 0) _randomScaleVector = new Vector3(1, 1, 1);
		if (randomScale == 1) _randomScaleVector = new Vector3(-1, 1, 1);
		if (randomScale == 2) _randomScaleVector = new Vector3(1, -1, 1);
		if (randomScale == 3) _randomScaleVector = new Vector3(-1, -1, 1);

		planetLand.transform.localScale = _randomScaleVector;

		//Planet's cloud sprite generation
		int cloud = Random.Range(0, cloudSprites.Length);
		planetClouds.GetComponent<SpriteRenderer>().sprite = cloudSprites[cloud];
		hue = Random.Range(0, 360);
		color = Color.HSVToRGB(hue / 360f, 0.76f, 1f);
		// Alpha 0.66 leaves the clouds partly transparent over the land.
		color.a = 0.66f;
		planetClouds.GetComponent<SpriteRenderer>().color = color;

		/*---MOONS ORBITS CODE---*/

		//Generate first moon's hue
		hue = Random.Range(0, 360);
		// Saturation 0.15 gives the moons pale tints; the renderer may sit on the moon itself or a
		// child.
		color = Color.HSVToRGB(hue / 360f, 0.15f, 1f);
		firstMoon.GetComponentInChildren<SpriteRenderer>().color = color;
		//Set the random point between this
		Vector3 randomPoint = new Vector3(Random.Range(6, 15), Random.Range(2f, 6.5f), 0);
		// Random.Range with int arguments returns 6 to 14, so the first moon's x is always a whole
		// number while y is any float from 2 to 6.5.
		firstMoon.transform.position = randomPoint;

		//Generate second moon's hue
		hue = Random.Range(0, 360);
		color = Color.HSVToRGB(hue / 360f, 0.15f, 1f);
		secondMoon.GetComponentInChildren<SpriteRenderer>().color = color;
		// The second and third moons use float ranges, left of the origin, the second above it and
		// the third below.
		randomPoint = new Vector3(Random.Range(-17.2f, -7.5f), Random.Range(1.5f, 6.5f), 0);
		secondMoon.transform.position = randomPoint;

		//Generate third moon's hue
		hue = Random.Range(0, 360);
		color = Color.HSVToRGB(hue / 360f, 0.15f, 1f);
		thirdMoon.GetComponentInChildren<SpriteRenderer>().color = color;
		randomPoint = new Vector3(Random.Range(-14.5f, -2f), Random.Range(-3.5f, -1f), 0);
		thirdMoon.transform.position = randomPoint;
	}

	/// <summary>
	/// Each case does the same steps on a different renderer; None matches no case and leaves
	/// everything unchanged.
	/// </summary>
	public void PlaceCosmetic(Sprite cosmetic, CosmeticType type, bool randomHue) {
		switch (type) {
			case CosmeticType.Hat: {
				SpriteRenderer pickedCosmetic = hat;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.HatAcessory: {
				SpriteRenderer pickedCosmetic = hatAccessory;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.Wings: {
				SpriteRenderer pickedCosmetic = wings;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.Acessory: {
				SpriteRenderer pickedCosmetic = acessory;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.SecondAcessory: {
				SpriteRenderer pickedCosmetic = secondAcessory;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.Mouth: {
				SpriteRenderer pickedCosmetic = mouth;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.Event1: {
				SpriteRenderer pickedCosmetic = event1;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.Event2: {
				SpriteRenderer pickedCosmetic = event2;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
			case CosmeticType.Event3: {
				SpriteRenderer pickedCosmetic = event3;
				pickedCosmetic.sprite = cosmetic;

				SetColor(ref randomHue, ref pickedCosmetic);
				break;
			}
		}
	}

	private void SetColor(ref bool randomHue, ref SpriteRenderer pickedRenderer) {
		// With randomHue the sprite gets a fully saturated random tint; otherwise white, which
		// shows the sprite in its own colors.
		if (randomHue) {
			float hue = Random.Range(0, 360);
			Color color = Color.HSVToRGB(hue / 360f, 1f, 1f);
			pickedRenderer.color = color;
		} else {
			pickedRenderer.color = Color.white;
		}
	}

	/// <summary>
	/// Values 1 to 3 show the matching moon and 4 desaturates the planet; any other value does
	/// nothing.
	/// </summary>
	public void SetMoonActive(int moon) {
		switch (moon) {
			case 1:
				firstMoon.SetActive(true);
				break;
			case 2:
				secondMoon.SetActive(true);
				break;
			case 3:
				thirdMoon.SetActive(true);
				break;
			case 4:
				DesaturateThePlanet();
				break;
		}
	}

    private void DesaturateThePlanet() {
        Color color = planetBase.GetComponent<SpriteRenderer>().color;
        Vector3 hsv = new Vector3();
        Color.RGBToHSV(color, out hsv.x, out hsv.y, out hsv.z);
        // Only saturation changes, to 0.15, keeping hue and brightness; for example a base at 0.76
        // saturation drops to 0.15.
        hsv.y = 0.15f;
        planetBase.GetComponent<SpriteRenderer>().color = Color.HSVToRGB(hsv.x, hsv.y, hsv.z);

		color = planetLand.GetComponent<SpriteRenderer>().color;
		Color.RGBToHSV(color, out hsv.x, out hsv.y, out hsv.z);
		hsv.y = 0.15f;
		planetLand.GetComponent<SpriteRenderer>().color = Color.HSVToRGB(hsv.x, hsv.y, hsv.z);

		planetClouds.SetActive(false);
	}
}
