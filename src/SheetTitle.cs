/// <summary>
/// The translation sheets: the game's texts, and one for each quest NPC.
/// </summary>
public enum SheetTitle {
	UI,
	Smith
}
