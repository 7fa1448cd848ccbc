/// <summary>
/// One character's purchases, kept in CharactersInfo.xml. Two entries are equal when they are for
/// the same character, so Contains(new Data { Char = c }) tells whether c has an entry.
/// </summary>
[System.Serializable]
public class Data
{
	private const int _INCREMENT_PER_UPGRADE = 10;

	public CharacterTypes Char;
	public int HealthBought;
	public int EnergyBought;
	public bool[] Feature = new bool[3];
	public int FeatureWearing = -1;

	public int GetHealthIncrement()
	{
		return HealthBought * _INCREMENT_PER_UPGRADE;
	}

	public int GetEnergyIncrement()
	{
		return EnergyBought * _INCREMENT_PER_UPGRADE;
	}

	/// <summary>
	/// Makes this character's bought health the player's current increment.
	/// </summary>
	public void HealthFromInc()
	{
		HyperConnector.PLC.PlayerInfo.HealthIncrement = GetHealthIncrement();
	}

	public void EnergyFromInc()
	{
		HyperConnector.PLC.PlayerInfo.EnergyIncrement = GetEnergyIncrement();
	}

	public override bool Equals(object obj)
	{
		Data other = obj as Data;
		return other != null && other.Char == Char;
	}

	public override int GetHashCode()
	{
		return Char.GetHashCode();
	}
}
