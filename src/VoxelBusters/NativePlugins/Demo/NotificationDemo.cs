/*
 * Keeps a notification type, edited in the inspector as a flag mask through EnumMaskField, and a
 * list for scheduled notification IDs that starts out empty.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NotificationDemo : NPDisabledFeatureDemo
	{
		#region Properties
		
		[SerializeField, EnumMaskField(typeof(NotificationType))]
		private 	NotificationType 	m_notificationType;
		
		private ArrayList m_scheduledNotificationIDList = new ArrayList();
		
		#endregion
	}
}
