/// <summary>
/// The three decisions of the enemy AI. The summon and ability parts share the combat forecast,
/// and the special summon of an ability uses the summon choice.
/// </summary>
public class AILibrary
{
	public AICombat aiCombat;
	public AISummon aiSummon;
	public AIAbility aiAbility;

	public AILibrary()
	{
		aiCombat = new AICombat();
		aiSummon = new AISummon(aiCombat);
		aiAbility = new AIAbility(aiSummon);
	}
}
