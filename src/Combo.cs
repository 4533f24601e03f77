/// <summary>
/// One entry of an enemy's combo table (ComboListInit): the card ids that make the combo, the
/// enemy that plays it (Owner is the EnumEnemies value, e.g. 4 for Fernando) and its Power, which
/// CombosFunctions.GetStrongestCombo uses to rank combos. Tag names the combo and is also the key
/// CheckCombosInHand uses to keep one combo per name.
/// </summary>
public class Combo
{
	public int Power;
	public int[] aCardIds;
	public int Owner;
	public string Tag;
}
