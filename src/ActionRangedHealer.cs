/*
 * After the base ranged action resolves, randomly strips positive cast effects from a living
 * target creature and plays a dispel animation if any were removed.
 */
using UnityEngine;

public class ActionRangedHealer : ActionRanged {
	public AnimationBase dispelAnimation;
	public float dispelChance = 0.5f;

	protected override void Apply(FieldTile target) {
		base.Apply(target);

		// A roll above dispelChance skips the dispel, so raising dispelChance makes dispels more
		// frequent.
		if (target == null
			|| target.creature == null
			|| target.creature.isDead
			|| SingletonBehaviour<BattleScene>.current.random.value > dispelChance) {
			return;
		}

		bool dispelled = SingletonBehaviour<BattleScene>.current.RemoveEffects(target.creature, (CreatureStackEffect a) =>
		{
			// Only effects that are both positive and cast are removed.
			if (a.GetIndication() == CreatureStackEffectIndication.Positive && a.type == CreatureStackEffectType.Casted) {
				return true;
			}
			return false;
		});

		if (dispelled) {
			var fx = AnimationBase.GetAnimation(dispelAnimation);
			
			// The animation is skipped if the lookup returns nothing.
			if (fx) {
				animationSequence.Play(fx, owner, target);
			}
		}
	}
}
