/// <summary>
/// A tile of the battle field; creature is the stack standing on it, or none.
/// </summary>
public class FieldTile {
	public CreatureStack creature;
}
