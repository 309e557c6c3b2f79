public enum CreatureStackEffectType { Casted, NotCasted }
public enum CreatureStackEffectIndication { Positive, Negative }

/// <summary>
/// An effect on a creature stack.
/// </summary>
public class CreatureStackEffect {
	public string name;
	public CreatureStackEffectType type;
	public CreatureStackEffectIndication indication;

	public CreatureStackEffectIndication GetIndication() => indication;
}
