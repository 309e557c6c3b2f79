using System.Collections.Generic;

/// <summary>
/// Animations queued in order for the renderer, which is not rebuilt.
/// </summary>
public class AnimationSequence {
	public readonly List<(AnimationBase animation, CreatureStack from, FieldTile to)> queue = new();

	public void Play(AnimationBase animation, CreatureStack from, FieldTile to) => queue.Add((animation, from, to));
}
