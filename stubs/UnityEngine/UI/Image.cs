// Stand-in for Unity UI: Image. Draws nothing; keeps its type and fill amount.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		public Type type = Type.Simple;

		private float fillAmountValue = 1f;

		/// <summary> Clamped to 0..1. </summary>
		public float fillAmount
		{
			get { return fillAmountValue; }
			set { fillAmountValue = Mathf.Clamp01(value); }
		}
	}
}
