/*
 * Serializable pairing of a BuildPlatform value with an array of scene objects tied to it.
 */
using UnityEngine;
using System;

namespace Cars
{
	[Serializable]
	public class TargetPlatform
	{
		public BuildPlatform buildPlatform;
		public GameObject[] dependentObjects;
	}
}
