/*
 * Keeps only a notification type, set in the inspector as a flag mask.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
	public class RemoteNotificationTest : NPDisabledFeatureDemo
	{
		#region Properties
		
		[SerializeField, EnumMaskField(typeof(NotificationType))]
		private NotificationType 	m_notificationType;

		#endregion

	}
}
