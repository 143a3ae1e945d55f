/*
 * A UI graphic that builds an empty mesh, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyCanvasRenderer : Graphic
{
	private void Test()
	{ 
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
