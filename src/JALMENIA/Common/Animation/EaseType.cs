/*
 * Names the easing curve a tween call passes; linear is the only member.
 */
namespace JALMENIA.Common.Animation
{
	public enum EaseType {
		linear
	}
}
