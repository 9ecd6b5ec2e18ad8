// Stand-in for DOTween's DG.Tweening.Core and DG.Tweening.Plugins.Options types (getter/setter delegates, TweenerCore, plugin options).
using System;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, DG.Tweening.Plugins.Options.IPlugOptions
	{
		public T2 startValue, endValue;
		public TPlugOptions plugOptions;
		public DOGetter<T1> getter;
		public DOSetter<T1> setter;
	}
}

namespace DG.Tweening.Plugins.Options
{
	public interface IPlugOptions { }
	public struct NoOptions : IPlugOptions { }
	/// <summary>
	/// These carry no fields here; DOTween's float, vector and string options hold settings such as
	/// snapping.
	/// </summary>
	public struct FloatOptions : IPlugOptions { }
	public struct VectorOptions : IPlugOptions { }
	public struct StringOptions : IPlugOptions { }
}
