/*
 * Beam source that retraces its whole beam every frame: it fires along its Forward angle in the XZ
 * plane, asks each cube it hits how to continue, and hands the collected segments to its
 * LineDrawer.
 */
using System;
using UnityEngine;

public class RayCube : BaseCube
{
	public RayMask raymask;
	[Range(0, 360)]
	public float Forward = 90;
	private Color StartColor = Color.white;
	private RaycastHit hit;
	private LineDrawer ld;
	public int BounceCount = 10;

	public static Color[] RAYColCFW = new[]
	{
		Color.white,
		Color.red,
		Color.blue
	};

	private void Start()
	{
		// The start colour is the table entry at the mask's integer value.
		StartColor = RAYColCFW[(int) raymask];
		ld = GetComponentInChildren<LineDrawer>();
	}

	private void Update()
	{
		BounceCount = 0;
		// Forward is degrees in the XZ plane: 0 fires along +x, 90 along +z.
		NewShot(transform.position, new Vector3(Mathf.Cos(Forward * Mathf.Deg2Rad), 0, Mathf.Sin(Forward * Mathf.Deg2Rad)), StartColor, raymask);
	}

	private void NewShot(Vector3 origin, Vector3 forward, Color RayColor, RayMask Raymask)
	{
		var tempRay = new Ray(origin, forward);
		// Only colliders on layer 9 are hit, up to 100 units away.
		var mask = 1 << 9;

		if (Physics.Raycast(tempRay, out hit, 100, mask))
		{
			// At 50 bounces the else branch ends the beam, stopping endless mirror loops.
			if (hit.transform.tag == "GameCube" && BounceCount < 50)
			{
				ld.AddLine(origin, hit.point, RayColor);
				BaseCube bc = hit.transform.GetComponentInParent<BaseCube>();
				RayLineInfo inLine = new RayLineInfo(hit.point, forward, RayColor, Raymask);
				RayLineInfo outLine;

				if (bc.AdjustRay(inLine, out outLine))
				{
					BounceCount++;
					NewShot(outLine.Point, outLine.Dir, outLine.Col, outLine.Mask);
				}
				else
				{
					ld.DrawLine();
				}
			}

			else
			{
				ld.AddLine(origin, hit.point, RayColor);
				ld.DrawLine();
			}
		}
		else
		{
			// A miss ends the beam: the segments added so far are drawn.
			ld.DrawLine();
		}
	}
}
