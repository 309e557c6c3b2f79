using System;

/// <summary>
/// The battle: its seeded random numbers and the creatures' effects.
/// </summary>
public class BattleScene : SingletonBehaviour<BattleScene> {
	public BattleRandom random = new(0);

	public bool RemoveEffects(CreatureStack creature, Predicate<CreatureStackEffect> match) {
		return creature.effects.RemoveAll(match) > 0;
	}
}

public class BattleRandom : Random {
	public BattleRandom(int seed) : base(seed) {}

	public float value => (float)NextDouble();
}
