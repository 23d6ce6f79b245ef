// Stand-in for DOTween (DG.Tweening): the delegate types its tweens take, a callback with no
// arguments and the getter/setter pair a generic tween reads and writes its value through.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}
