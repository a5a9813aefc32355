/// <summary>
/// Chooses which renderer Planet.PlaceCosmetic updates; None matches no case there.
/// </summary>
public enum CosmeticType {
	None,
	Hat,
	HatAcessory,
	Wings,
	Acessory,
	SecondAcessory,
	Mouth,
	Event1,
	Event2,
	Event3
}
