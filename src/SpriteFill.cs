/*
 * Flood-fills a region of a Texture2D with a color, one horizontal run at a time, using a queue of
 * seed points. FloodFillArea recolors the connected pixels that match the seed's color.
 * FloodFillBorder, an extension method, fills everything it can reach until it meets a border
 * color. Both read every pixel once, edit that array and write it back with SetPixels. Nothing
 * here calls Apply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class SpriteFill  {

	public struct Point
	{
		public Point (short aX, short aY)
		{
			x = aX;
			y = aY;
		}
		
		/// <summary>
		/// Coordinates are stored as shorts, so the int constructor truncates values above 32767.
		/// </summary>
		public Point (int aX, int aY) : this ((short)aX, (short)aY)	{}
		public short x, y;
	}
	
	public static void FloodFillArea (Texture2D aTex, int aX, int aY, Color aFillColor) 
	{
		int w = aTex.width;
		int h = aTex.height;
		Color[] colors = aTex.GetPixels ();
		// The seed pixel's color is the reference, so the seed must lie inside the texture or the
		// index is out of range.
		Color refCol = colors [aX + aY * w];
		Queue<Point> nodes = new Queue<Point> ();
		nodes.Enqueue (new Point (aX, aY));
		while (nodes.Count > 0)
		{
			Point current = nodes.Dequeue();
			// Walks right from the point and recolors until a pixel differs from the reference,
			// queueing matching pixels above and below. The second loop does the same leftward,
			// starting one pixel to the left.
			for (int i = current.x; i < w; i++)
			{
				Color C = colors [i + current.y * w];
				// If the seed already has the fill color, the very first check breaks, so the fill
				// changes nothing.
				if (C != refCol || C == aFillColor)
					break;
				colors [i + current.y * w] = aFillColor;
				if (current.y + 1 < h)
				{
					C = colors [i + current.y * w + w];
					if ( C == refCol && C != aFillColor )
					nodes.Enqueue (new Point (i, current.y + 1));
				}
				if (current.y - 1 >= 0)
				{
					C = colors [i + current.y * w - w];
					if ( C == refCol && C != aFillColor )
					nodes.Enqueue (new Point (i, current.y - 1));
				}
			}
			for (int i = current.x - 1; i >= 0; i--)
			{
				Color C = colors [i + current.y * w];
				if (C != refCol || C == aFillColor)
					break;
				colors [i + current.y * w] = aFillColor;
				if (current.y + 1 < h)
				{
					C = colors [i + current.y * w + w];
					if ( C == refCol && C != aFillColor )
					nodes.Enqueue (new Point (i, current.y + 1));
				}
				if (current.y - 1 >= 0)
				{
					C = colors [i + current.y * w - w];
					if ( C == refCol && C != aFillColor )
					nodes.Enqueue (new Point (i, current.y - 1));
				}
			}
		}
		aTex.SetPixels (colors);
	}
	
	public static void FloodFillBorder (this Texture2D aTex, int aX, int aY, Color aFillColor, Color aBorderColor)
	{
		int w = aTex.width;
		int h = aTex.height;
		Color[]  colors = aTex.GetPixels ();
		// Marks filled pixels, so a point queued more than once stops at once and a fill color
		// equal to other pixels cannot loop. Pixels of the border color are never entered.
		byte[] bitmap = new byte[colors.Length];
		Color refCol = aBorderColor;
		Queue<Point> nodes = new Queue<Point> ();
		nodes.Enqueue (new Point (aX, aY));
		while (nodes.Count > 0)
		{
			Point current = nodes.Dequeue();
			for (int i = current.x; i < w; i++)
			{
				if (bitmap[i + current.y * w] > 0 || colors [i + current.y * w] == refCol)
					break;
				colors [i + current.y * w] = aFillColor;
				bitmap [i + current.y * w] = 1;
				if (current.y + 1 < h && bitmap [i + current.y * w + w] == 0 && colors [i + current.y * w + w] != refCol)
					nodes.Enqueue (new Point (i, current.y + 1));
				
				if (current.y - 1 >= 0 && bitmap [i + current.y * w - w] == 0 && colors [i + current.y * w - w] != refCol)
					nodes.Enqueue (new Point (i, current.y - 1));
			}
			for (int i = current.x - 1; i >= 0; i--)
			{
				if (bitmap[i + current.y * w] > 0 || colors [i + current.y * w] == refCol)
					break;
				colors [i + current.y * w] = aFillColor;
				bitmap [i + current.y * w] = 1;
				
				if (current.y + 1 < h && bitmap [i + current.y * w + w] == 0 && colors [i + current.y * w + w] != refCol)
					nodes.Enqueue (new Point (i, current.y + 1));
				
				if (current.y - 1 >= 0 && bitmap [i + current.y * w - w] == 0 && colors [i + current.y * w - w] != refCol)
					nodes.Enqueue (new Point (i, current.y - 1));
			}
		}
		aTex.SetPixels (colors);
	}
}
