using UnityEngine;

/// <summary>
/// A creature's ranged shot, started by Shoot: it hits the tile's creature for the owner's damage.
/// </summary>
public class ActionRanged : MonoBehaviour {
	public CreatureStack owner;
	public AnimationSequence animationSequence = new();

	public void Shoot(FieldTile target) {
		Apply(target);
	}

	protected virtual void Apply(FieldTile target) {
		if (target != null && target.creature != null) {
			target.creature.health -= owner.damage;
		}
	}
}
