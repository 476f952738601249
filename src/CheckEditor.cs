/*
 * Holds one static flag shared across scenes, starting out false.
 */
using UnityEngine;

public static class CheckEditor {
	public static bool fromstart;
}
