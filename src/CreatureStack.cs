using System.Collections.Generic;

/// <summary>
/// A stack of creatures in battle.
/// </summary>
public class CreatureStack {
	public int health;
	public int damage;
	public List<CreatureStackEffect> effects = new();

	public bool isDead => health <= 0;
}
