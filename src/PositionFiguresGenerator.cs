using UnityEngine;

/// <summary>
/// Builds spawn positions: first a regular figure, then positions spread along its outline.
/// </summary>
public static class PositionFiguresGenerator
{
	/// <summary>
	/// The corners of a regular figure with count corners on the unit circle, the first at angle 0
	/// and the rest counter-clockwise, each axis scaled by distortion and moved to point. For
	/// example, 4 corners with distortion (10,10) at (0,0) give (10,0), (0,10), (-10,0), (0,-10).
	/// A count below 1 gives a single corner.
	/// </summary>
	public static Vector2[] GenerateFigureForCountWithDistortionAtPoint(int count, Vector2 distortion, Vector2 point)
	{
		count = Mathf.Max(1, count);
		Vector2[] figure = new Vector2[count];
		
		for(int i = 0; i < count; i++)
		{
			float angle = 2f * Mathf.PI * i / count;
			figure[i] = new Vector2(point.x + Mathf.Cos(angle) * distortion.x, point.y + Mathf.Sin(angle) * distortion.y);
		}
		
		return figure;
	}
	
	/// <summary>
	/// count positions at equal distances along the closed outline (the last corner joins the first),
	/// starting at the first corner. For example, 8 positions on a 4-corner figure give the corners
	/// and the middle of each side.
	/// </summary>
	public static Vector2[] GeneratePositionArrayForPositionsInFigure(int count, Vector2[] figure)
	{
		Vector2[] positions = new Vector2[Mathf.Max(0, count)];
		int corners = figure.Length;
		
		if(corners == 0)
			return positions;
		
		float perimeter = 0f;
		for(int i = 0; i < corners; i++)
			perimeter += Vector2.Distance(figure[i], figure[(i + 1) % corners]);
		
		float step = positions.Length > 0 ? perimeter / positions.Length : 0f;
		int side = 0;
		// How far along the outline the current side starts.
		float sideStart = 0f;
		
		for(int k = 0; k < positions.Length; k++)
		{
			float distance = k * step;
			float sideLength = Vector2.Distance(figure[side], figure[(side + 1) % corners]);
			
			while(side < corners - 1 && distance > sideStart + sideLength)
			{
				sideStart += sideLength;
				side++;
				sideLength = Vector2.Distance(figure[side], figure[(side + 1) % corners]);
			}
			
			float along = sideLength > 0f ? (distance - sideStart) / sideLength : 0f;
			positions[k] = Vector2.Lerp(figure[side], figure[(side + 1) % corners], along);
		}
		
		return positions;
	}
}
