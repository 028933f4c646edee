using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The touches of this frame as a list, read by TouchScreen, TouchLevel and TouchItem.
/// </summary>
public static class InputHelper {

	public static List<Touch> GetTouches () {
		return new List<Touch> (Input.touches);
	}
}
