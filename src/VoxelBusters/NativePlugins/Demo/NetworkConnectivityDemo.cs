/*
 * Empty NPDisabledFeatureDemo subclass that adds no fields or methods.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NetworkConnectivityDemo : NPDisabledFeatureDemo
	{
	}
}
