using UnityEngine;

/// <summary>
/// An animation on the battle field; GetAnimation gives an instance of a prefab to play, or none.
/// </summary>
public class AnimationBase : MonoBehaviour {
	public static AnimationBase GetAnimation(AnimationBase prefab) => prefab ? Instantiate(prefab) : null;
}
